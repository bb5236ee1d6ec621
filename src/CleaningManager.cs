/*
 * Runs a two-phase mini-game: the player first drags items onto matching targets, then rubs
 * cleaning objects over water and dust sprites in a set order until a progress bar fills. Start
 * groups the drag objects from the digit string dragItemsSeperator and starts play when
 * isSelfStart is set; otherwise InitGame must be called from outside. The drag callbacks
 * beginDragItems, onDragItems and EndDragItems share curObj, curDragID and Pos, and a finished
 * drag phase can move straight into startCleaningProcess. BeginClean, onDrag and EndClean then use
 * curID, rub and scaleVal, and checkCleaningEnd enables the next step from tempArr2 until
 * cleaningOrder is used up.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class CleaningManager : MonoBehaviour {

	public GameObject[] CleanObjects, CleanHit, DragObjects, DragHit, DragEndObjs, Arrows, CleanPopup, cleanIconBtn, waters, dusts;
	public GameObject loader, bar, handArrow, dragItemPopup, cleanObjPanel, statue, statueP, arrow, cleanSystem, wastObj, dustbinPos, countBar, curObj, curarrow;
	public Animator scissorAC;
	public string dragItemsSeperator = "";
	public int showerMode = 0, soundStartIndex;
	public bool[] rub;
	public bool isDragObjAtStart = true, isSelfStart = true, isEyeMode, isPopupAvailable, proceedToClean = true, TestingMode, isIconClean;
	public float DragHitValue = 1, CleanHitValue = 2, fadeSpeed = 0.005f, dist;
	private Vector3 Pos;
	public ParticleSystem StarParticle;
	public ParticleSystem[] CleanParticle;
	private float[] time;
	private float scaleVal;
	private bool isActive = false;
	public UnityEvent onCompleteDragItem, onCompleteCleaning;
	public string cleaningOrder;
	public int curID, curItem, dragCount, curDragID, curBtn, prevStep;
	public int[] tempArr,tempArr2;
	public int curStep=0;
	public Text countTxt;
	private SettingsManager settingMngr;

	void Start () {
        settingMngr = GameObject.Find("SettingPanel").GetComponent<SettingsManager>();
        for (int i = 0; i < DragObjects.Length; i++)
        {
            // A CanvasGroup is added to each drag object before EnableDrag is called on it.
            checkCanvasGroup(DragObjects[i]);
            DragObjects[i].EnableDrag(false);
        }

        if (cleanObjPanel != null)
        {
            cleanObjPanel.SetActive(false);
        }
        else
        {
            LogMessage("Cleaning Object Panel not set");
        }

        for (int i = 0; i < CleanObjects.Length; i++)
        {
            
                checkCanvasGroup(CleanObjects[i]);
                CleanObjects[i].EnableDrag(false);
                CleanObjects[i].SetActive(false);
            

        }
        for (int i = 0; i < DragEndObjs.Length; i++)
        {
            DragEndObjs[i].SetActive(false);
        }
        for (int i = 0; i < CleanPopup.Length; i++)
        {
            CleanPopup[i].SetActive(false);
        }

		tempArr = new int[DragHit.Length];
		for(int i=0; i<tempArr.Length; i++){
			// Each character of dragItemsSeperator must be a digit, one per DragHit entry; a
			// string shorter than DragHit, or a non-digit character, throws here.
			tempArr[i] = System.Int32.Parse(dragItemsSeperator[i].ToString());
		}

		// Names each drag object after its group so that EndDragItems can match it to a target.
		// With the string "23", objects 0–1 become DragObjects-0; at object 2, 2 < 2 fails, so
		// curStep goes to 1, and objects 2–4 become DragObjects-1 because prevStep is 2 and 4 <
		// 3+2. curStep keeps its last value afterwards.
		for(int i=0; i<DragObjects.Length; i++){				
			if(curStep-1>=0){
				prevStep = 0;
				for(int j=0; j<curStep; j++){
					prevStep += tempArr[j];
				}
			}
			if(i<tempArr[curStep]+prevStep){
				DragObjects[i].name="DragObjects-"+curStep;
			}else{
				curStep ++;
				DragObjects[i].name="DragObjects-"+curStep;
			}
		}

		for(int i=0; i<DragHit.Length; i++){
			// A target's name is its index, which is the group id that EndDragItems compares
			// against.
			DragHit[i].name=i.ToString();
		}

		if(isSelfStart){
			InitGame();
		}
		
	}

	public void InitGame(){
		// The counter text always uses a total of 5, whatever the number of drag objects.
		countTxt.text = "0 / 5";

		cleanSystem.VisibleObj(true);
        wastObj.VisibleObj(true);
        
		if(isDragObjAtStart){
			LogMessage("DRAG AND DROP STARTED");
					if(isPopupAvailable){
						if(dragItemPopup != null){

							dragItemPopup.SetActive(true);
						}else{
							LogMessage("Drag Item Popup Not Set");
						}
					}
					if(DragObjects.Length>0){
						for (int i = 0; i < DragObjects.Length; i++)
						{
							
							DragObjects[i].EnableDrag(true);
						}
					}else{
						LogMessage("Drag Objects Not Set");
					}
						if(handArrow != null){
							if(DragObjects[0] != null){
								handArrow.arrowhandAnim(DragObjects[0],DragEndObjs[0],1.5f);
							}else{
								LogMessage("Drag Objects Not Set");
							}
						}else{
							LogMessage("Arrow Hand Item Not Set");
						}
		}else{
			startCleaningProcess();
		}
	}

	public void beginDragItems(GameObject obj){
		handArrow.HideHand();
		if(DragObjects.Length>0){		
			curObj = obj;
			string[] objName = obj.name.Split(new char[] { '-' });
			// Takes the group number that follows the dash in the name given in Start. Pos keeps
			// the starting point so EndDragItems can put the object back.
			curDragID = System.Int32.Parse(objName[1]); 
			Pos = curObj.GetPosition();
		}else{
			LogMessage("Drag Object Not Set");
		}
	}

	public void onDragItems(){
		if(DragObjects.Length>0){
			curObj.getMousePosition();
		}
	}

	public void EndDragItems(){
		
		if(DragHit.Length>0){
			for(int i = 0; i < DragHit.Length; i++){
				
				float dist = curObj.getDistance(DragHit[i]);
				// An object counts as placed only when it is closer than 2 units and its group
				// equals the target's index. The first match ends the loop, so each release counts
				// once.
				if(dist<2 && curDragID == System.Int32.Parse(DragHit[i].name)){
					if(StarParticle != null){
						StarParticle.gameObject.SetPosition(DragEndObjs[i]);
						StarParticle.Play();
					}else{
						LogMessage("Star Particle Not Set");
					}
					
					curObj.SetActive(false);
					if(DragEndObjs.Length>i){
					}else{
						LogMessage("Drag End Item Not Set");
					}
					dragCount ++;
					countTxt.text = dragCount+" / 5";
					settingMngr.RevealSnd();
					break;
				}
				
			}
			checkDragItemEnd();
		}else{
			LogMessage("Drag Hit Object Not Set");
		}
		if(DragObjects.Length>0){
			// The position is reset after every release. A placed object is reset as well, even
			// though it has already been hidden.
			curObj.SetPosition(Pos);			
		}
	}

	private void checkDragItemEnd(){
		// The phase ends once the number of placed objects reaches the number of drag objects.
		if(DragObjects.Length>0 && dragCount >= DragObjects.Length){
				
			LogMessage("DRAG AND DROP FINISHED");
            DragHit[0].moveTo(DragHit[0],dustbinPos,1);
	
				// The event fires only when listeners were set up in the editor. Listeners added
				// at run time do not count here.
				if(onCompleteDragItem.GetPersistentEventCount()>0){
					onCompleteDragItem.Invoke();
				}

				if(proceedToClean){
					startCleaningProcess();
				}
		}
	}

	public void startCleaningProcess(){
		LogMessage("CLEANING PROCESS STARTED");

		for(int i=0; i<cleanIconBtn.Length; i++){
			checkCanvasGroup(cleanIconBtn[i]);
		}

		for(int i=0; i<CleanObjects.Length; i++){
			// BeginClean parses these names back into curID, so this step must run before any
			// clean drag starts.
			CleanObjects[i].name = i.ToString();
		}

		if(cleaningOrder.Length > 0){
			tempArr2 = new int[cleaningOrder.Length];
			for(int i=0; i<cleaningOrder.Length; i++){
				// cleaningOrder holds one digit per step. For example, "10" gives tempArr2 {1,0}.
				// rub is sized to the order length and indexed by object id, so every id must be
				// below that length.
				tempArr2[i] = System.Int32.Parse(cleaningOrder[i].ToString());
			}
			rub = new bool[tempArr2.Length];
			curID = tempArr2[curBtn];
		}


		if(isIconClean){
			EnableBtn();
			cleanObjPanel.SetActive(true);
		}else{
			EnableObj(tempArr2[curBtn]);
			// In object mode curBtn already points past the step just enabled. For "10", object 1
			// is shown and curBtn becomes 1.
			curBtn++;
		}
	}

	private void EnableBtn(){
		int btnId = tempArr2[curBtn];
		for(int i=0; i<cleanIconBtn.Length; i++){
			// In icon mode only the button for the current step stays enabled.
			cleanIconBtn[i].EnableDrag(false);
		}
		cleanIconBtn[btnId].EnableDrag(true);
		curBtn++;
	}

	public void EnableObj(int n){
		CleanObjects[n].SetActive(true);
		CleanObjects[n].EnableDrag(true);
		if(isPopupAvailable){
			if(CleanPopup.Length>0){
				if(CleanPopup[n] != null){
					CleanPopup[n].SetActive(true);
				}else{
					LogMessage("Clean Popup Not Set");
				}
			}else{
				LogMessage("Clean Popup Not Set");
			}
		}
		
		// rub[n] gates onDrag. ProgressEndCheck clears it again once this object's cleaning is
		// done.
		rub[n] = true;
	}

	public void BeginClean(GameObject obj){
		curID = System.Int32.Parse(obj.name);
		curObj = obj; 
		Pos = curObj.transform.position;
		if(loader != null){
			loader.SetActive(true);
		}else{
			LogMessage("Progress Loader Not Set");
		}
		setSounds(curID);

	}

	public void onDrag(){
		// Only objects 0 and 1 have cleaning behaviour. Object 0 fades the water sprites by 0.005
		// per frame and emits 3 particles; object 1 fades the dust sprites by 0.02 and emits 2.
		if(rub[curID]){
		curObj.getMousePosition();
			if(curID == 0){
				for(int i = 0; i < waters.Length; i++){
					if(waters[i].getAlpha()>0){
						dist = curObj.getDistance(waters[i]);
						if(dist<2.5f){
							CleanParticle[curID].Emit(3);
							waters[i].setAlpha(waters[i].getAlpha()-0.005f);
							// The bar fills as 1 minus the array-level alpha divided by the item
							// count. A value of 1.5 over 3 waters gives a scale of 0.5.
							scaleVal = waters.getAlpha()/waters.Length;
							scaleVal = 1-scaleVal;
							bar.transform.localScale = new Vector3(scaleVal,1,1);
						}
						// The check runs for every item that is still visible, even when it is out
						// of reach, and it uses the last scaleVal that was computed.
						ProgressEndCheck();
					}
				
				}
			}

			if(curID == 1){
				for(int i = 0; i < dusts.Length; i++){
					if(dusts[i].getAlpha()>0){
						dist = curObj.getDistance(dusts[i]);
						if(dist<2.5f){
							CleanParticle[curID].Emit(2);
							dusts[i].setAlpha(dusts[i].getAlpha()-0.02f);
							scaleVal = dusts.getAlpha()/dusts.Length;
							scaleVal = 1-scaleVal;
							bar.transform.localScale = new Vector3(scaleVal,1,1);
						}
						ProgressEndCheck();
					}
				
				}
			}
		}
	}


	public void EndClean(){
		StopParticle();
		settingMngr.StopSounds();
		curObj.transform.position = Pos;
	}

	private void StopParticle(){
		if(CleanParticle.Length > 0 && curID == 0){
			// Only object 0's particle system is stopped here. Dust particles come from single
			// Emit bursts.
			CleanParticle[curID].Stop(); 
		}
	}

	private void ProgressEndCheck(){
			// The step completes at 98% fill. It then resets the bar, hides the object and clears
			// its rub flag so that further drags do nothing.
			if(scaleVal>=0.98f){
				scaleVal = 0f;
				rub[curID] = false;
				loader.SetActive(false);
				settingMngr.StopSounds();
				bar.transform.localScale = new Vector3(0.01f,1,1);
				curObj.transform.position = Pos;
				curObj.SetActive(false);
				checkCleaningEnd();
			}
	}

	private void checkCleaningEnd(){
		
			// Finishing is judged by curBtn, which each enable step advances, against the length
			// of the order string.
			if(curBtn >= cleaningOrder.Length){ 
				LogMessage("CLEANING LEVEL FINSIHED");
				if(isIconClean){
					cleanObjPanel.SetActive(false);
				}

			 	if(onCompleteCleaning.GetPersistentEventCount()>0){
			 		// The menu step is marked complete only when the event has editor-set
			 		// listeners.
			 		CommonManager.isMenuStepComplete[0] = true;
			 		onCompleteCleaning.Invoke();
			 	}
			}else{				
				if(isIconClean){
					EnableBtn();
				}else{
					print(tempArr2[curBtn]);
					EnableObj(tempArr2[curBtn]);
					curBtn++;
				}
			}
	}

	private void setSounds(int n){
		// Sound clips are picked by offsetting the object id from soundStartIndex.
		settingMngr.PlayParticleSnd(soundStartIndex+n);
	}

	void checkCanvasGroup(GameObject obj){
		if(obj.GetComponent<CanvasGroup>() == null){
			obj.AddComponent<CanvasGroup>();
		}
	}

	/// <summary>
	/// Only logs, so execution goes on after a missing-field message.
	/// </summary>
	void LogMessage(string str){
		Debug.Log(str);
	}
}
