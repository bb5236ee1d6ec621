/*
 * Runs a jam-making scene in which table items are dragged into a bowl one at a time, in index
 * order. Items are shown in sets whose sizes come from ItemSeperator. ShowNextItem asks for the
 * next index, DropItems accepts only that item near the bowl, and DoRequiredAnim plays its bowl
 * animation. After AnimTime seconds it resets the tool and asks for the next item. When a set runs
 * out, checkLevelEnd swaps in the next set or, after the last one, records the jar for the saved
 * fruit and shows the end buttons.
 */
using UnityEngine;
using UnityEngine.Events;

public class JamMix : MonoBehaviour {

	public GameObject[]TableItems, BowlItems, BowlItemsAnim, DragItems, Arrow,fruitSlice;
	public GameObject AD,nextBtn,moreBtn,MixPart,Jam,startPos;
	public GameObject Bowl,HandArrow,curObj,Panel;
	[HideInInspector]
	public int curDragID,askID,endIndx,setCount,startIndx;
	float dist;
	private int curCount,fruitNo;
	public int MixingToolID=5;
	public Sprite[]whiskSpr;
	public bool isOnStart = true;
	private Vector3 Pos;
	private SettingsManager settingMngr;	
	public bool isWorking;
	public string skipObjects;
	public bool isSkipped;
	public float[]AnimTime;
	public Sprite[]JamSprite;
	public int[]ItemSeperator;
	//Custom mode
	public UnityEvent CustomEvent;
	public bool isCustomMode;
	float popSpeed=1f;

	// Use this for initialization
	void Start(){
		settingMngr = GameObject.Find("SettingPanel").GetComponent<SettingsManager>();
		fruitNo = PlayerPrefs.GetInt("FruitId", 1);
		for (int a = 0; a < TableItems.Length; a++) {
			// Each item is renamed to its index so BeginDragItems can parse the name back into
			// curDragID.
			TableItems [a].name = a.ToString ();
			TableItems [a].SetScale (0);
			TableItems [a].EnableDrag (false);
			BowlItems [a].SetActive (false);
			BowlItemsAnim [a].SetActive (false);
		}
		if (isOnStart) {
			// When isOnStart is false, nothing in this class starts InitLevel.
			Invoke ("InitLevel", 1);
		}
	}

	void InitLevel(){
		Jam.SetSprite (JamSprite[fruitNo],100,false);
		endIndx = TableItems.Length;
		if (ItemSeperator.Length > 0) {
			// ItemSeperator holds set sizes, so the first set ends at its first entry; an empty
			// array makes all items one set.
			endIndx = ItemSeperator [setCount];
		}
		for (int a = 0; a < endIndx; a++) {
			TableItems [a].popUp (0, 1, popSpeed);

		}
		ShowNextItem ();
	}
	void ShowNextItem(){
		isSkipped = false;
		if (curCount < endIndx) {
			TableItems [curCount].EnableDrag (true);
			HandArrow.arrowhandAnim (TableItems [curCount], Bowl);

			askID = curCount;
			// skipObjects is read one character at a time as single-digit indexes, so it can only
			// name items 0 to 9; a match stops the bowl fade-in in DoRequiredAnim.
			for (int a = 0; a < skipObjects.Length; a++) {
				if (askID == int.Parse (skipObjects [a].ToString ())) {
					isSkipped = true;
				}
			}


		} else {

			checkLevelEnd ();

		}
	}
	public void BeginDragItems(GameObject obj){
		HandArrow.HideHand ();
		// The name must parse as an integer, as set in Start; when DragItems has an entry for that
		// index, that entry is moved instead of the table item.
		curDragID = int.Parse (obj.name);
		if (DragItems [curDragID] != null) {
			curObj = DragItems [curDragID];
		} else {
			curObj = obj;
		}
		curObj.transform.SetAsLastSibling();
		Pos = curObj.GetPosition ();
	}
	public void onDragItems(){
		curObj.getMousePosition ();
	}
	public void DropItems(){
		dist = curObj.getDistance (Bowl);
		// Both the distance and the index must match; a wrong item dropped on the bowl just snaps
		// back to its start position.
		if (dist < 2 && askID == curDragID) {
			curCount++;
			curObj.EnableDrag (false);
			curObj.SetActive (false);

			DoRequiredAnim (curDragID);
		}
		curObj.SetPosition (Pos);
	}
	void DoRequiredAnim(int n){
		if (!isSkipped) {
			BowlItems [n].SetActive (true);
			BowlItems [n].FadeTo (0, 1, AnimTime[n]);
		}
		BowlItemsAnim [n].SetActive (true);
		// resetTool reads curDragID when it fires, so it acts on whichever item was dragged last.
		Invoke ("resetTool", AnimTime[n]);
		Invoke ("ShowNextItem", AnimTime[n]);
		// Dropping the item whose index equals MixingToolID, 5 by default, fades out all earlier
		// bowl items and the fruit slices.
		if (MixingToolID == n) {
			StartMixing ();
		}

		if (n == 0 || n == 1) {
			settingMngr.PlayParticleSnd (3);
		} else if (n == 2) {
			settingMngr.PlayParticleSnd (10);
		}
	}
	void resetTool(){
		settingMngr.StopSounds ();
		BowlItems [curDragID].SetActive (true);
		TableItems [curDragID].SetActive (true);
		BowlItemsAnim [curDragID].SetActive (false);
	}
	void checkLevelEnd(){
		setCount++;
		if (setCount < ItemSeperator.Length) {
			if (isCustomMode) {
				CustomEvent.Invoke ();
			}
			// With ItemSeperator {3,2}, the first call sets setCount to 1, hides items 0 to 2,
			// shows 3 and 4, and sets startIndx to 3 and endIndx to 5; the second call finds
			// setCount at 2, hides 3 and 4 and ends the level.
			for (int a = (endIndx-ItemSeperator[setCount-1]); a < endIndx; a++) {
				print ("For" + a);
				TableItems [a].popUp (1, 0, popSpeed);


			}


			for (int a = endIndx; a < endIndx+ItemSeperator[setCount] ; a++) {
				if (isCustomMode) {
					TableItems [a].SetActive (false);
				}
				TableItems [a].popUp (0, 1, popSpeed);

			}
			startIndx = endIndx;
			endIndx += ItemSeperator [setCount];

		} else {
			for (int a = startIndx; a < endIndx; a++) {
				TableItems [a].popUp (1, 0, popSpeed);

			}

			LevelEnd ();
		}
	}
	public void hideObjAndShowPanel(){
		fruitSlice [fruitNo].SetActive (true);
		for (int a = 0; a < fruitSlice [fruitNo].Length (); a++) {
			
			Vector3 sPos=	fruitSlice [fruitNo].transform.GetChild (a).gameObject.GetPosition ();

			// A new empty object marks each slice's resting spot, because each slice is moved from
			// startPos back to where it already sits.
			GameObject pos = new GameObject ();
			pos.SetPosition (sPos);
			fruitSlice [fruitNo].transform.GetChild (a).gameObject.moveTo (startPos,pos,Random.Range(0.3f,2f));

		}
		// Two seconds is the longest possible random slice move, so the panel appears after every
		// slice has landed.
		Invoke ("showPanel", 2);
	}
	void showPanel(){
		
		Panel.SetActive (true);
	}
	public void selectWhisk(int n){
		TableItems [3].SetSprite (whiskSpr [n],100,true);
		BowlItemsAnim [3].SetSprite (whiskSpr [n],100,false);
		Panel.Play ("PanelOut");
		ShowNextItem ();
	}
	void StartMixing(){
		for (int a = 0; a < MixingToolID; a++) {
			BowlItems [a].FadeTo (1, 0, 3);

		}
		for (int a = 0; a < fruitSlice[fruitNo].Length (); a++) {
			fruitSlice [fruitNo].transform.GetChild (a).gameObject.FadeTo (1, 0, 3);
		}
		MixPart.SetActive (true);
		settingMngr.PlayParticleSnd (11);
	}
	void LevelEnd(){
		// Marks the jar for the saved fruit as made, in the state shared through CommonManager.
		CommonManager.jars [fruitNo] = 1;
		if (AD != null) {
			AD.SetActive (true);
		}
		if (moreBtn != null) {
		moreBtn.SetActive (true);
		}
		nextBtn.SetActive (true);
		settingMngr.LevelFinishSnd ();
	}
}
