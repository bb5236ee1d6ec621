/*
 * Shows the saved donut, turns on the jar fill for each jar whose CommonManager.jars entry is
 * nonzero, and handles jar taps. Tapping a locked jar opens a popup; tapping an unlocked one
 * applies the matching cream and plays a jar animation, after which LevelEnd shows the next and
 * more buttons. The tapped jar index is written to the FruitId preference in both cases.
 */
using UnityEngine;

using UnityEngine.UI;
using UnityEngine.SceneManagement;




public class CreamManager : MonoBehaviour {

	public SettingsManager settingsMngr;
	public GameObject nextBtn, moreBtn, hand, arrow, hAd;
	public GameObject donut, cream, popup;
	public GameObject animJar, animJarGlass, animJarFill, jarBtn;
	public ParticleSystem animJarParticle;
	public int donetId, creamId;
	public GameObject[] jarFills, jarBtns;
	//Sprite
	public Sprite[] donetSprs, creamSprs, jarSprs, fillSprs;

	public Color[] jarPartileClrs;

	int startIndex;

	// Use this for initialization
	void Start ()
    {
		donetId = PlayerPrefs.GetInt ("DonetId",3);
		donut.SetSprite (donetSprs [donetId],100);
		// Each donut has six cream sprites: donut 3 with jar 2 uses creamSprs[3*6+2], which is
		// creamSprs[20].
		startIndex = donetId * 6;
		for (int i = 0; i < jarFills.Length; i++) {
			if (CommonManager.jars [i] == 0) {
				jarFills [i].SetActive (false);
			} else {
				jarFills [i].SetActive (true);
			}
		}
    }

	// Update is called once per frame
	void Update ()
    {

	}

	public void SetFridge ()
	{
		PlayerPrefs.SetInt ("fridgeMode", 1);
	}

	public void JarControl (int n)
	{
		if (CommonManager.jars [n] == 0)
		{
			popup.SetActive (true);
			PlayerPrefs.SetInt ("FruitId", n);
		} else 
		{
			creamId = n;
			cream.SetSprite (creamSprs [startIndex + creamId],100,false);
			PlayerPrefs.SetInt ("FruitId", creamId);
			var mainModule = animJarParticle.main;
			mainModule.startColor = jarPartileClrs[creamId];
			settingsMngr.PlayParticleSnd (3);
			animJar.SetActive (true);
			animJarGlass.SetSprite (jarSprs [creamId],100);
			animJarFill.SetSprite (fillSprs [creamId],100);
			animJarFill.FadeTo (1f, 0f, 3f);
			cream.SetActive (true);
			cream.FadeTo (0f, 1f, 3f);
			jarBtn.EnableDrag (false);
			// The 3-second delay matches the 3-second fade durations above, so the end buttons
			// appear once both fades have run.
			Invoke ("LevelEnd", 3f);
		}
	}

	void LevelEnd ()
	{
		settingsMngr.StopSounds ();
		animJar.SetActive (false);
		nextBtn.SetActive (true);
		settingsMngr.LevelFinishSnd ();
		hAd.SetActive (true);
		moreBtn.SetActive (true);
	}
}
