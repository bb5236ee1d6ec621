/*
 * Shows one fruit, chosen by the stored "FruitId", and lets the player make two knife cuts on it.
 * Start picks that fruit's two cut lines, two knife animations and three slice bodies from flat
 * arrays at offsets fruitNo*2 and fruitNo*3. Dropping the knife within 4 units of the fruit plays
 * the current cut's animation, and StopCut, one second later, turns on physics for the slices and
 * either readies the second cut or ends the level.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class FruitCut : MonoBehaviour 
{
	SettingsManager settingMngr;

	public GameObject knifeTool, HandArrow, OuterParent, InnerParent;
	public GameObject[] Fruits, Knife, line;
	public GameObject[] knifeAnim = new GameObject[2];
	public Rigidbody2D[] sliceFruit = new Rigidbody2D[3];
	public GameObject AD, nextBtn, moreBtn;
	public GameObject[] lines = new GameObject[2];

	public Rigidbody2D[] fruitsRBD;

	int fruitNo, maxCut = 2, cutCount;
	Vector3 Pos;

	void Start () 
	{
		settingMngr = GameObject.Find("SettingPanel").GetComponent<SettingsManager>();
		fruitNo = PlayerPrefs.GetInt("FruitId",0);
		for (int i = 0; i < Fruits.Length; i++)
		{
			Fruits[i].SetActive (false);
		}
		Fruits [fruitNo].SetActive (true);

		for (int i = 0; i < knifeAnim.Length; i++) 
		{
			// For example, fruitNo 1 takes line[2] and line[3], and fruitsRBD[3] to fruitsRBD[5].
			lines[i] = line[(fruitNo*2) + i];
		}
		for (int i = 0; i < lines.Length; i++) 
		{
			knifeAnim[i] = Knife[(fruitNo*2) + i];
		}
		for (int i = 0; i < sliceFruit.Length; i++) 
		{
			sliceFruit[i] = fruitsRBD[(fruitNo*3) + i];
		}
		knifeTool.EnableDrag (true);
		HandArrow.arrowhandAnim (knifeTool, lines [0], 1f);
		lines [0].SetActive (true);
	}

	void cutFruit()
	{
		settingMngr.PlayAtOnce(11);
		lines[cutCount].SetActive(false);
		// The animation state is named by the cut number, "0" or "1".
		knifeAnim [cutCount].Play (cutCount.ToString (), true);
		Invoke("StopCut", 1f);
	}

	void StopCut()
	{
		if (cutCount < maxCut)
		{
			if(cutCount == 0)
			{
				sliceFruit [0].simulated = true;
			} 
			else
			{
				// On the second cut, fruit 2 leaves sliceFruit[1] without physics.
				if(fruitNo != 2)
				{
					sliceFruit[1].simulated = true;
				}
				sliceFruit[2].simulated = true;
			}
			knifeAnim [cutCount].SetActive (false);
			knifeTool.SetActive (true);
			knifeTool.EnableDrag (true);
				if (cutCount == 0) 
				{
					lines [1].SetActive (true);
				}
			cutCount++;
		}
		// Reached after the second cut, because cutCount has just been raised to maxCut.
		if (cutCount >= maxCut)
		{
			knifeTool.EnableDrag (false);
			LevelEnd();
		}
	}

	public void beginDrag()
	{
        HandArrow.HideHand();
        Pos = knifeTool.GetPosition ();
		// The knife is moved under OuterParent while dragged and returned to InnerParent in
		// EndDrag.
		knifeTool.transform.SetParent (OuterParent.transform);
	}

	public void onDrag()
	{
		knifeTool.getMousePosition ();
	}

	public void EndDrag()
	{
		float dist = knifeTool.getDistance (Fruits[fruitNo]);
		if (dist < 4) {
			knifeTool.EnableDrag (false);
			knifeTool.SetActive (false);
			cutFruit ();
		}
		knifeTool.transform.SetParent (InnerParent.transform);
		// The knife always goes back to its pre-drag position; after a hit it is also hidden until
		// StopCut shows it again.
		knifeTool.SetPosition (Pos);
	}

    void LevelEnd()
    {
        if (AD != null)
        {
            AD.SetActive(true);
        }
        if (moreBtn != null)
        {
            moreBtn.SetActive(true);
        }
        nextBtn.SetActive(true);
        settingMngr.LevelFinishSnd();
    }

}
