/*
 * Runs a frying scene as a chain of drag-and-drop steps, with a machine button that toggles on and
 * off between them. BeginDrag, Drag and EndDrag move a copy, runObj, while the grabbed object goes
 * transparent. A drop within 2 units of the current hitObj counts, and VisibleEndObj then advances
 * curStep. Step 1 takes the cable, after which the machine button slides the plate in and frees
 * donet1. Step 2 crossfades donet2 into donet3 while a bar fills, and switching the machine off
 * frees donet3 for step 3, which slides the plate out and shows the end buttons.
 */
using UnityEngine;

public class FryManager : MonoBehaviour {
	public GameObject arrow, hand, loadbar, bar, runObj, nextBtn, moreBtn, hAd, bluckHit, machineBtn, plate, donet1 , donet2, donet3, donet4, cable, particle, cableEnd,platePos1, platePos2, hitObj;
	public Animator pinAC;
	private int curId, donetId;
	public int curStep;
	private float dist;
	private bool isOn;
	public Sprite[]	machineBtnSprs, donet1Sprs, donet2Sprs;
	private Vector3 startPos;
	private Sprite curSpr;
	private GameObject curObj,curAnimal;
	private SettingsManager settingMngr;
	void Start () {
		settingMngr = GameObject.Find("SettingPanel").GetComponent<SettingsManager>();
		// The first drag target is bluckHit, paired with the cable in the hand hint; later steps
		// repoint hitObj before each new drag.
		hitObj = bluckHit;
		hand.arrowhandAnim(cable,hitObj);
		// The saved DonetId, 2 when unset, indexes both donut sprite arrays, so each needs at
		// least donetId+1 entries.
		donetId = PlayerPrefs.GetInt("DonetId", 2);
		donet1.SetSprite(donet1Sprs[donetId], 100f, true);
		donet2.SetSprite(donet1Sprs[donetId], 100f);
		donet3.SetSprite(donet2Sprs[donetId], 100f);
		donet4.SetSprite(donet2Sprs[donetId], 100f);
	}	
	void Update () {}
	public void ShowPlate(){
		// isOn flips on each press; the press turns button dragging off below, and
		// EnableMachineBtn turns it back on between presses.
		if(!isOn){
			isOn = true;
			machineBtn.SetSprite(machineBtnSprs[1], 100f, true);
			pinAC.enabled = true;
			Invoke("AnimPlate", 3f);
		}else{
			particle.SetActive(false);
			settingMngr.StopSounds();
			isOn = false;
			machineBtn.SetSprite(machineBtnSprs[0], 100f, true);
			pinAC.gameObject.Play("PinAnimR");
			EnableDonet3();
		}
		arrow.SetActive(false);
		machineBtn.EnableDrag(false);
	}
	void AnimPlate (){
		plate.SetActive(true);
		// The plate slides from platePos1 to platePos2 in one second; the name EnableDonet1 is
		// passed along, and nothing else in this class calls that method.
		plate.moveTo(platePos1, platePos2, 1f, gameObject,"EnableDonet1");
	}
	void EnableDonet1(){
		donet1.EnableDrag(true);
		hitObj = donet2;
		hand.arrowhandAnim(donet1,hitObj);
	}
	public void BeginDrag(GameObject obj){
		hand.HideHand();
		curObj = obj;
		curObj.setAlpha(0f);
		curSpr = obj.GetSprite();
		startPos = obj.transform.position;
		runObj.transform.rotation = obj.transform.rotation;
		runObj.SetSprite(curSpr, 100f, true);
		runObj.SetPivot(obj);
		runObj.SetActive(true);
	}
	public void Drag(){
		runObj.getMousePosition();
	}
	public void EndDrag(){
		// Distance is measured from the moving copy rather than the hidden original, so the drop
		// point decides the result.
		dist = runObj.getDistance(hitObj);
		if(dist<2f){
			VisibleEndObj();
		}else{
			curObj.setAlpha(1f);
		}
		runObj.SetActive(false);
	}
	void EnableMachineBtn(){
		loadbar.SetActive(false);
		arrow.SetPositionAndVisible(machineBtn);
		machineBtn.EnableDrag(true);
	}
	void VisibleEndObj(){
		curObj.setAlpha(1f);
		curObj.SetActive(false);
		settingMngr.DropSnd();
		curStep++;
		if(curStep == 1){
			cableEnd.SetActive(true);
			EnableMachineBtn();
		}else if(curStep == 2){
			donet2.SetActive(true);
			donet3.SetActive(true);
			donet2.FadeTo(1f, 0f, 6f);
			donet3.FadeTo(0f, 1f, 6f);
			loadbar.SetActive(true);
			// The bar starts at 0.005 width and grows to 1 over 6 seconds, matching the 6-second
			// crossfade and the delay before the machine button returns.
			bar.SetScale(0.005f, 1f, 1f);
			bar.scaleTo(1f, 1f, 1f, 6f);
			Invoke("EnableMachineBtn", 6f);
			particle.SetActive(true);
			settingMngr.PlayParticleSnd(12);
		}else if(curStep == 3){
			donet4.SetActive(true);
			plate.moveTo(platePos2, platePos1, 1f, gameObject,"levelEnd");
		}
	}
	void EnableDonet3(){
		loadbar.SetActive(false);
		donet2.SetActive(false);
		donet3.SetActive(true);
		donet3.EnableDrag(true);
		hitObj = donet1;
		hand.arrowhandAnim(donet3,hitObj);
	}
	void levelEnd(){
		nextBtn.SetActive(true);
		moreBtn.SetActive(true);
		hAd.SetActive(true);
		settingMngr.LevelFinishSnd();
	}
}
