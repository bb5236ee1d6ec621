/*
 * Drives the menu scene from flags shared in CommonManager. GotoNextStep counts finished menu
 * steps and acts on the count. At zero it starts the first step; below btns.Length it unlocks the
 * next button with an arrow. Beyond that it shows the door button, or, once the door is open,
 * rebuilds the customers from saved ids. Opening the door picks random characters and donut
 * orders, saves them and walks two characters in. SetFridge records the chosen slot, and a later
 * visit with isDonutReady set sends that character away and brings the waiting one in.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;
using UnityEngine.UI;

public class MenuCleanManager : MonoBehaviour {
	public GameObject nextBtn,moreBtn,hand,hAd,arrow,door,openBtn,compBtn,endPos;
	public GameObject[] btns, moveChars, movePos1s, popups,popupImgs, charEyes;
	public Image[] modelPartImgs;
	public Sprite[] doorSprs,charSprs;
	public UnityEvent[] Steps;
	public Sprite[] popupDonutSprs;
	public int[] randAry,randCharAry;
	private SettingsManager settingMngr;
	void Start () {
		settingMngr = GameObject.Find("SettingPanel").GetComponent<SettingsManager>();
		// GotoNextStep runs before randAry and randCharAry are built; its door-opened branch reads
		// the saved CommonManager ids instead.
		GotoNextStep();
		SetModelSprites ();
		randAry = new int[popupDonutSprs.Length];
		randCharAry = new int[3];
		// MoveCharacter reads the first two entries of randAry and all three of randCharAry.
		randAry.GenerateRandArray(randAry.Length);
		randCharAry.GenerateRandArray(randCharAry.Length);
	}
	void Update () {}
	void SetModelSprites(){
		for (int a = 0; a < modelPartImgs.Length; a++) {
			// Only parts with a saved dress sprite are shown, and modelPartImgs must not be longer
			// than CommonManager.dress.
			if (CommonManager.dress [a] != null) {
				modelPartImgs [a].sprite = CommonManager.dress [a];
				modelPartImgs [a].gameObject.SetActive (true);
			}
		}
	}
	public void GotoNextStep(){
		int n = 0;
		// n is how many flags are done, not which ones.
		for (int a = 0; a < CommonManager.isMenuStepComplete.Length; a++) {
			if (CommonManager.isMenuStepComplete [a] == true) {
				n++;
			}
		}
		if (n == 0) {
			Steps [n].Invoke ();
		} else if (n < btns.Length) {
			btns [n].EnableDrag (true);
			arrow.SetPositionAndVisible (btns [n]);
		} else if (!CommonManager.isDoorOpened) {
			print ("Open");
			openBtn.SetActive (true);
			// In this branch every button after the first is enabled again along with compBtn, so
			// they stay usable until the door is opened.
			btns [1].EnableDrag (true);
			btns [2].EnableDrag (true);
			btns [3].EnableDrag (true);
			compBtn.EnableDrag (true);
		} else {
			SetRandChar ();
		}
	}
	public void OpenDoor(){
		CommonManager.isDoorOpened = true;
		openBtn.SetActive (false);
		door.SetSprite (doorSprs [1], 100f, true);
		StartCoroutine (MoveCharacter());
	}	
	void levelEnd(){
		nextBtn.SetActive (true);
		moreBtn.SetActive (true);
		hAd.SetActive (true);
		settingMngr.LevelFinishSnd ();
	}
	IEnumerator MoveCharacter(){
		// Saving the choices lets SetRandChar rebuild the same customers when this scene starts
		// again after the door is open.
		CommonManager.charSprIds [0] = randCharAry [0];
		CommonManager.charSprIds [1]= randCharAry [1];
		CommonManager.charSprIds [2] = randCharAry [2];

		CommonManager.popupImgSprIds [0] = randAry [0];
		CommonManager.popupImgSprIds [1] = randAry [1];
	
		// charEyes holds three eye objects per slot, at slot*3 + character id; slot 1 showing
		// character 2 uses index 5.
		charEyes [randCharAry [0]].SetActive (true);
		charEyes [3+randCharAry [1]].SetActive (true);
		moveChars [0].SetSprite (charSprs [randCharAry [0]], 100, true);
		// The final argument matches the slot index that ShowPopup takes.
		moveChars [0].moveTo (moveChars [0], movePos1s [0], 2f, gameObject, "ShowPopup",0);

		// The second customer starts two seconds later, once the first one's two-second walk is
		// over.
		yield return new WaitForSeconds (2);
		moveChars [1].SetSprite (charSprs [randCharAry [1]], 100, true);
		moveChars [1].moveTo (moveChars [1], movePos1s [1], 3f, gameObject, "ShowPopup",1);

	}
	void ShowPopup(int i){
		popupImgs[i].SetSprite (popupDonutSprs[randAry[i]], 100, true);
		popups [i].SetActive (true);
		moveChars [i].EnableDrag (true);
	}
	public void SetFridge(int n){
		PlayerPrefs.SetInt ("fridgeMode", 0);
		// SetRandChar later reads this slot to send that customer away once a donut is ready.
		CommonManager.curCharId = n;
	}

	void SetRandChar(){
		door.SetSprite (doorSprs[1], 100, true);
		moveChars[0].SetSprite(charSprs[CommonManager.charSprIds[0]], 100,true);
		moveChars[1].SetSprite(charSprs[CommonManager.charSprIds[1]],100, true);
		moveChars [0].SetPosition (movePos1s [0]);
		moveChars [1].SetPosition (movePos1s [1]);

		popupImgs[0].SetSprite(popupDonutSprs[CommonManager.popupImgSprIds[0]],100, true);
		popups [0].SetActive (true);
		popupImgs[1].SetSprite(popupDonutSprs[CommonManager.popupImgSprIds[1]],100, true);
		popups [1].SetActive (true);
		moveChars[0].EnableDrag(true);
		moveChars[1].EnableDrag(true);
		charEyes [CommonManager.charSprIds [0]].SetActive (true);
		charEyes [3+CommonManager.charSprIds [1]].SetActive (true);

		// isDonutReady is cleared here, so each ready donut sends only one customer away.
		if (CommonManager.isDonutReady) {
			CommonManager.isDonutReady = false;
			moveChars [CommonManager.curCharId].EnableDrag (false);
			popups [CommonManager.curCharId].SetActive (false);
			moveChars [CommonManager.curCharId].moveTo (moveChars [CommonManager.curCharId], endPos, 2f, gameObject, "ReEnter");
		}
	}

	void ReEnter(){
		
		// With charSprIds {0,2,1} and curCharId 1, eyes 5 go off and eyes 4 go on, slot 1 shows
		// character 1, and the swap below leaves {0,1,2}.
		charEyes [CommonManager.curCharId*3+CommonManager.charSprIds [CommonManager.curCharId]].SetActive (false);
		charEyes [CommonManager.curCharId*3+CommonManager.charSprIds [2]].SetActive (true);
		moveChars [CommonManager.curCharId].SetSprite (charSprs [CommonManager.charSprIds [2]], 100, true);
		moveChars [CommonManager.curCharId].moveTo (moveChars [CommonManager.curCharId], movePos1s [CommonManager.curCharId], 2f, gameObject, "ShowPopup",CommonManager.curCharId);
		// The returned character keeps the slot, and the one who left waits as charSprIds[2].
		int leftChar = CommonManager.charSprIds [CommonManager.curCharId];
		CommonManager.charSprIds [CommonManager.curCharId] = CommonManager.charSprIds [2];
		CommonManager.charSprIds [2] = leftChar;
	}
}
