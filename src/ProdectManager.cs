/*
 * Runs the current step's event at start. Each GotoNextStep reopens the drag panel until curStep
 * passes the last event, then marks menu step 2 done in CommonManager and shows the end buttons.
 */
using UnityEngine;
using UnityEngine.Events;
public class ProdectManager : MonoBehaviour {
	public GameObject nextBtn,moreBtn,hand,hAd,panel3Drag,dragObjs;
	public int curStep;
	public UnityEvent[] Steps;
	private SettingsManager settingMngr;
	void Start () {
		settingMngr = GameObject.Find("SettingPanel").GetComponent<SettingsManager>();
		Steps [curStep].Invoke ();
	}
	void Update () {}
	
	public void GotoNextStep(){
		curStep++;
		if (curStep >= Steps.Length) {
			levelEnd ();
		} else {
			dragObjs.SetActive (true);
			panel3Drag.SetActive (true);
			panel3Drag.GetComponent<Animator> ().Play ("Pane3Anim");

		}
	}
	void levelEnd(){
		CommonManager.isMenuStepComplete [2] = true;
		nextBtn.SetActive (true);
		moreBtn.SetActive (true);
		hAd.SetActive (true);
			settingMngr.LevelFinishSnd();
	}
}
