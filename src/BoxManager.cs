/*
 * Runs a drag-and-drop decorating level. A sliding panel shows prop buttons for the current model
 * part, and dropping one within hitValue of that part applies its sprite and marks the part
 * complete. StartDressup, through LevelInitiate, must run before ShowPanel3Props, because it
 * builds the slot and reward-button arrays that every panel refresh walks. Some props are covered
 * by pooled reward buttons, whose unlocked state is saved in PlayerPrefs and is cleared through a
 * rewarded video or a fallback popup. ChangePart and SideControl then step through the box, sides,
 * top and ribbon until LevelFinished1 shows the end buttons.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class BoxManager : MonoBehaviour {

	public GameObject nextBtn;
	public GameObject moreBtn;
	public GameObject hand;
	public GameObject arrow;
	public GameObject hAd;
	public GameObject center;
	public GameObject top;
	public GameObject left;
	public GameObject right;
	public GameObject ribben;
	public GameObject ribben1;
	public GameObject donet;
	public GameObject[] sideBtns;
	public Sprite[] topSprs;
	public Sprite[] leftSprs;
	public Sprite[] leftHSprs;
	public Sprite[] rightSprs;
	public Sprite[] rightHSprs;
	public Sprite[] ribben2Sprs;
	public int boxId;
	public int ribbenId;
	public GameObject model;
	public GameObject doneBtn;
	public GameObject Panel3PropsParent;
	public GameObject rewardBtnsParent;
	public GameObject panel3;
	public GameObject p3BtnUp;
	public GameObject p3BtnDown;
	public GameObject videoAdObj;
	/// <summary>
	/// Stride between parts in panel3PropsSpr: part p's props start at index p*panel3PropsCount.
	/// </summary>
	public int panel3PropsCount;
	public int tempIndx;
	/// <summary>
	/// Greatest distance, in world units, between a dropped prop and the model part that still
	/// counts as a hit in EndDrag.
	/// </summary>
	public float hitValue;
	public bool isSpriteSavailable;
	public bool defaultStart;
	public bool isRewardAvailable;
	public string levelMode;
	public GameObject[] modelParts;
	public GameObject[] popups; //0= vedio Ad    1=default donate
    public Image[] modelPartImgs;
	public ParticleSystem[] particles;
	public Sprite[] modelPropsSpr;
	public Sprite[] panel3PropsSpr;
	public float[] propsGaps;
    public int[] rewardIds;
	public int[] rewardChecks;
	public int[] nonDragableIds;
	/// <summary>
	/// One string per part; each character is a digit giving the item count of one page of props.
	/// For example, "34" means page 0 holds 3 items and page 1 holds 4.
	/// </summary>
	public string[] p3Groups;
	bool isVideoAdAvailable;
	bool isRibbenSet;
	public int noOfPartCompleted;
	Vector3 startPos;
	GameObject curObj;
	public int P3PropsCount;
	public int p3ContentPropsCount;
	GameObject curRewardBtn;
	public int curP3GID;
	public int curPartID;
	public int curItemCount;
	public int rewardBtnCount;
	GameObject[] rewardBtns;
	Image[] panel3PropsImg;
	bool[] isPartsCompleted;
	ObjManager objMngr;
	ObjManager curObjMngr;
	VideoAdsManager videoAdsMngr;
	public UnityEvent OnComplete;
	SettingsManager settingMngr;


	// Use this for initialization
	void Start () {
		// Needs an object named SettingPanel in the scene; every sound call below goes through
		// this reference.
		settingMngr = GameObject.Find ("SettingPanel").GetComponent<SettingsManager> ();
		isPartsCompleted = new bool[modelParts.Length];
		P3PropsCount = Panel3PropsParent.transform.childCount;
		panel3.SetActive (false);
		// Without defaultStart, StartDressup must be called from outside before the panel is first
		// shown.
		if (defaultStart) {
			StartDressup ();
			ShowPanel3Props (0);
		} 
		SetModelSprites ();
	}

	void Show(){
		ShowPanel3Props (0);
	}

	// Update is called once per frame
	void Update () {

	}

	public void StartDressup(){
		LevelInitiate ();
		if (isRewardAvailable) {
			InitiateVideoAds ();
			RewardSetup();
		}
	}

	void SetModelSprites(){
		for (int i = 0; i < modelPartImgs.Length; i++) {
			// Reads saved sprites by part index, so CommonManager.donut must be at least as long
			// as modelPartImgs.
			if (CommonManager.donut [i] != null) {
				modelPartImgs [i].sprite = CommonManager.donut [i];
			}
		}
	}
		
	public void InitiateVideoAds(){
		if (videoAdObj != null) {
			videoAdsMngr = videoAdObj.GetComponent<VideoAdsManager>();
			// Turning the object off and on again makes Unity rerun its disable and enable
			// callbacks.
			videoAdObj.SetActive(false);
			videoAdObj.SetActive(true);
		}
	}
		
	public void VideoAdAvailable(){
		isVideoAdAvailable = true;
		print ("Video Available");
	}

	void RewardSetup(){
		if (isRewardAvailable) {
			rewardChecks = new int[rewardIds.Length];
			for (int i = 0; i < rewardChecks.Length; i++) {
				// The key is the mode plus the reward index, so mode "Box" and reward 2 read
				// "Box2". A missing key means the reward is still locked.
				rewardChecks[i] = PlayerPrefs.GetInt(levelMode+i,0);
			}
		}
	}

	public void UnlockReward(GameObject obj){
		curRewardBtn = obj;
		// Popup 0 offers the video once VideoAdAvailable has been called; otherwise popup 1 is
		// shown.
		popups[isVideoAdAvailable ? 0 : 1].SetActive(true);
	}
	public void PlayVideoAds(){
		popups[0].SetActive(false);

		if (videoAdsMngr != null) {
			videoAdsMngr.ShowRewardedAd();
		} else {
			// With no ad manager, the reward unlocks at once.
			VideoAdComplete();
		}
	}

	public void VideoAdComplete(){
		RewardUnlock (curRewardBtn);
	}

	void RewardUnlock(GameObject rewdBtn){
		objMngr = rewdBtn.GetComponent<ObjManager>();

		for (int i = 0; i < rewardIds.Length; i++) {
			if(objMngr.myID == rewardIds[i]){
				// Marks the unlock both in memory and in PlayerPrefs, so RewardCheck skips this
				// prop from now on, including after a restart.
				rewardChecks[i] = 1;
				PlayerPrefs.SetInt(levelMode+i,1);
				break;
			}
		}

		particles [1].transform.position = objMngr.myParts [0].transform.position;
		particles [1].gameObject.SetActive (false);
		particles [1].gameObject.SetActive (true);
		particles [1].Play ();

		// Returns the reward button to the pool with its links cleared, and makes the prop under
		// it draggable again.
		objMngr.btn.name = "Reward-1";
		objMngr.btn.SetActive(false);
		objMngr.btn.transform.SetParent (rewardBtnsParent.transform);

		objMngr.myParts[0].EnableDrag(true);
		objMngr.myParts[0].GetComponent<ObjManager>().myParts[0]=null;
		objMngr.myParts [0] = null;
		objMngr.myID = -1;

		settingMngr.RevealSnd ();
	}

	public void ShowPanel3Props(int partID)
    {
		// A value of 0 or more picks a part and goes back to its first page; -1 and -2 page
		// forward and back within the current part.
		if (partID >= 0) {
			curP3GID = 0;
			curPartID = partID;
		} else if (partID == -1) {
			curP3GID++;
		} else if (partID == -2) {
			curP3GID--;
		}

        // Resets every slot and pooled reward button before the new page is filled, so nothing is
        // left over from the previous page.
        for (int i = 0; i < panel3PropsImg.Length; i++)
        {
			objMngr = panel3PropsImg [i].gameObject.GetComponent<ObjManager> ();
			if (i < rewardBtns.Length) {
				rewardBtns [i].SetActive (false);
				rewardBtns [i].transform.SetParent (rewardBtnsParent.transform);
				rewardBtns [i].GetComponent<ObjManager>().myParts [0] = null;
			}
			objMngr.isDragable = true;
			objMngr.btn.EnableDrag (true);
			objMngr.btn.SetActive (false);
        }
        /****************Set Sprites **********************/
		SetPanel3PropsSprites (partID);
		/***********************************/
		RewardCheck ();
		DragCheck ();

		// Page 0 shows only the down button and the last page shows only the up button. A one-page
		// part takes the first branch.
		if (curP3GID == 0) {
			p3BtnDown.SetActive (true);
			p3BtnUp.SetActive (false);
		} else if(curP3GID == p3Groups[curPartID].Length-1){
			p3BtnDown.SetActive (false);
			p3BtnUp.SetActive (true);
		} else {
			p3BtnDown.SetActive (true);
			p3BtnUp.SetActive (true);
		}

		panel3.SetActive (true);
		panel3.GetComponent<Animator> ().Play ("Pane3Anim");
		settingMngr.BtnClickSnd ();
    }

	void SetPanel3PropsSprites(int partID){
		int indx = 0;
		// Sums the digit counts of earlier pages to find the first sprite. With panel3PropsCount
		// 12, part 1 and groups "34", page 1 gives 3 items from 12+3=15, which are sprites 15 to
		// 18.
		curItemCount = int.Parse(p3Groups[curPartID][curP3GID].ToString());
		int tempCount = 0;
		for (int i = 0; i < curP3GID; i++) {
			tempCount +=  int.Parse(p3Groups[curPartID][i].ToString());
		}
		indx = curPartID*panel3PropsCount+tempCount;

		GameObject[] tempObjs = new GameObject[curItemCount];
		for(int i=0;i<tempObjs.Length;i++){
			tempObjs [i] = panel3PropsImg [i].gameObject;
		}
		tempIndx = 0;
		// In Dress mode, page 1 fills slots starting at index 3 instead of 0; RewardCheck and
		// DragCheck use the same offset.
		if (levelMode == "Dress") {
			if(curP3GID == 1){
				tempIndx = 3;
			}
		}
		float tempPos = -propsGaps[curPartID];
		for (int i = 0; i < curItemCount; i++) {
			if(panel3PropsSpr[indx+i] != null){
				objMngr = panel3PropsImg [tempIndx+i].gameObject.GetComponent<ObjManager> ();
				if(levelMode =="Box"){
					if(curPartID ==0){
						CommonManager.SetSprite (objMngr.btn, panel3PropsSpr[indx+i],40);
					}else if(curPartID ==1){
						CommonManager.SetSprite (objMngr.btn, panel3PropsSpr[indx+i],60);
					}else{
						CommonManager.SetSprite (objMngr.btn, panel3PropsSpr[indx+i],60);
					}
				}else{
					CommonManager.SetSpriteG (objMngr.btn, panel3PropsSpr[indx+i],panel3,Panel3PropsParent,tempObjs);
				}
				objMngr.myID = indx+i;
				// EndDrag parses this name back into the index into modelPropsSpr, so it must stay
				// a plain number.
				objMngr.btn.name = (indx+i).ToString ();
				RectTransform tempRect = objMngr.GetComponent<RectTransform> ();
				tempPos += tempRect.sizeDelta.y + propsGaps[curPartID];
				objMngr.btn.SetActive (true);
			}
		}
		if (levelMode != "Box") {
			CommonManager.checkHeight ();
		}
	}


	void RewardCheck(){
		if (isRewardAvailable) {
			rewardBtnCount = 0;
			// Each locked prop on the page takes the next pooled reward button in order, so the
			// pool needs as many buttons as locked props can appear on one page.
			for (int i = 0; i < curItemCount; i++) {
				objMngr = panel3PropsImg [tempIndx+i].gameObject.GetComponent<ObjManager> ();
				for (int j = 0; j < rewardIds.Length; j++) {
					if (objMngr.myID == rewardIds [j]) {
						if (rewardChecks [j] == 0) {
							GameObject rewdBtn = rewardBtns [rewardBtnCount];
							rewdBtn.transform.SetParent (Panel3PropsParent.transform);
							rewdBtn.name = "Reward" + objMngr.myID;
							rewdBtn.GetComponent<ObjManager> ().myID = objMngr.myID;
							// Links both ways: the reward button points to the prop, and the prop
							// points to its reward button; RewardUnlock clears both links.
							rewdBtn.GetComponent<ObjManager> ().myParts [0] = objMngr.btn;
							rewdBtn.SetActive (true);
							rewdBtn.transform.SetAsLastSibling ();
							/*************Set Postion***********/
							rewdBtn.transform.position = objMngr.btn.transform.position;
							/***********************************/
							objMngr.btn.EnableDrag (false);
							objMngr.myParts [0] = rewardBtns [rewardBtnCount];
							rewardBtnCount++;
						}
						break;
					}
				}
			}
		}
	}

	void DragCheck(){
		// Props listed here still appear on the page, but BeginDrag will not move them.
		for(int i=0;i<nonDragableIds.Length;i++){
			for (int j = 0; j < curItemCount; j++) {
				objMngr = panel3PropsImg [tempIndx+j].gameObject.GetComponent<ObjManager> ();
				if(objMngr.myID == nonDragableIds[i]){
					objMngr.isDragable = false;
					break;
				}
			}
		}
	}
	/**************************************************/
	public void BeginDrag(GameObject obj){
		curObj = obj;
		curObjMngr = obj.GetComponent<ObjManager> ();
		// Undraggable props keep their parent and position; OnDrag and EndDrag check the same flag
		// through curObjMngr, which only BeginDrag sets.
		if (curObjMngr.isDragable) {
			startPos = obj.transform.position;
			curObj.transform.SetParent (model.transform);	
		}
	}

	public void OnDrag(){
		if (curObjMngr.isDragable) {
			curObj.getMousePosition ();
		}
	}
	public void EndDrag(){
		if (curObjMngr.isDragable) {
			curObj.transform.SetParent (Panel3PropsParent.transform);	
			settingMngr.StopSounds ();
			// The object name holds the global prop index written by SetPanel3PropsSprites.
			int curIndx = int.Parse (curObj.name);
			float dist = Vector3.Distance (modelParts [curPartID].transform.position, curObj.transform.position);
			if (dist < hitValue) {
				modelParts [curPartID].GetComponent<Image> ().sprite = modelPropsSpr [curIndx];
				modelParts [curPartID].SetActive (true);
				particles [0].transform.position = modelParts [curPartID].transform.position;
				particles [0].gameObject.SetActive (false);
				particles [0].gameObject.SetActive (true);

				// Part 0 picks the box; its index chooses the side and top sprites for all later
				// steps.
				if (curPartID == 0) {
					boxId = curIndx;
					left.SetSprite (leftSprs[boxId], 100, true);
					right.SetSprite (rightSprs[boxId], 100, true);
					top.SetSprite (topSprs [boxId], 100, false);
					doneBtn.SetActive (true);
					donet.SetActive (true);
				} else if (curPartID == 1 || curPartID == 2) {
					doneBtn.SetActive (true);
					if (curPartID == 2) {
						// Ribbon props sit after the first twelve indices, so a prop index of 14
						// gives ribbenId 2, which SideControl(2) later uses in ribben2Sprs.
						ribbenId = curIndx - 12;
					}
				}

				particles[0].Play();

				if (isSpriteSavailable) {
					// Start copies these saved sprites back onto the model through
					// SetModelSprites.
					CommonManager.donut [curPartID] = modelParts [curPartID].GetComponent<Image> ().sprite;
				}
				settingMngr.RevealSnd ();
				LevelDoneCheck ();
			}
			// Runs on both a hit and a miss, so the prop button always goes back to its slot.
			curObj.transform.position = startPos;
		}
	}
	/**************************************************/
	public void ChangePart(){
		if (isRibbenSet) {
			LevelFinished1 ();
		} else {
			// Checks the most advanced state first, so each branch matches only the next step:
			// after part 0 the arrow goes to the left side, after parts 0 and 1 part 2's props
			// open, and after all three the ribbon becomes draggable.
			if (isPartsCompleted [0] && isPartsCompleted [1] && isPartsCompleted [2]) {
				panel3.GetComponent<Animator> ().Play ("Pane3AnimR");
				arrow.SetPositionAndVisible(ribben1,true);
				ribben1.EnableDrag(true);
			} else if (isPartsCompleted [0] && isPartsCompleted [1]) {
				ShowPanel3Props (2);
				left.EnableDrag(true);				
			} else if (isPartsCompleted [0]) {
				panel3.GetComponent<Animator> ().Play ("Pane3AnimR");
				arrow.SetPositionAndVisible(left,true);
				left.EnableDrag(true);				
			}
		}
		doneBtn.SetActive (false);
	}

	/// <summary>
	/// Steps through the sides in order. 0 switches the left side sprite and points to the right
	/// side, 1 switches the right side sprite, shows the top and opens part 1's props, and 2 puts
	/// the ribbon on and finishes the level.
	/// </summary>
	public void SideControl(int n){
		arrow.SetActive (false);
		if (n == 0) {
			left.SetSprite (leftHSprs[boxId], 100, true);
			arrow.SetPositionAndVisible(right,true);
			right.EnableDrag(true);
		} else if (n == 1) {
			right.SetSprite (rightHSprs[boxId], 100, true);
			top.SetActive (true);
			ShowPanel3Props (1);
		} else if (n == 2) {
			ribben1.SetSprite (ribben2Sprs[ribbenId], 100, true);
			isRibbenSet = true;
			LevelFinished1 ();
		}
		sideBtns [n].EnableDrag (false);
	}
		
	void LevelDoneCheck(){
		// Counts from zero each time, so placing props on the same part more than once never
		// inflates the count.
		noOfPartCompleted = 0;
		isPartsCompleted[curPartID] = true;
		for(int i = 0; i<isPartsCompleted.Length;i++ ){
			if(isPartsCompleted[i]){
				noOfPartCompleted++;
			}
		}
	}


	void LevelInitiate(){
		// Slots are taken in child order, which is the order the page indexes use.
		panel3PropsImg = new Image[P3PropsCount];
		for (int i = 0; i < panel3PropsImg.Length; i++)
		{
			panel3PropsImg [i] = Panel3PropsParent.transform.GetChild (i).GetComponent<Image> ();
		}
		rewardBtnsParent.transform.SetParent (panel3.transform);
		rewardBtns = new GameObject[rewardBtnsParent.transform.childCount];
		for (int i = 0; i < rewardBtns.Length; i++) {
			rewardBtns[i] = rewardBtnsParent.transform.GetChild(i).gameObject;
		}

		for (int i = 0; i < modelPropsSpr.Length; i++) {
			// A prop with no panel sprite shows its model sprite instead, so panel3PropsSpr must
			// be at least as long as modelPropsSpr.
			if (panel3PropsSpr [i] == null) {
				panel3PropsSpr [i] = modelPropsSpr [i];
			}
		}
		CommonManager.parentStartY = Panel3PropsParent.transform.localPosition.y;

		/*********Width Height Check***********/
		CommonManager.Btns = new GameObject[4];
		// Takes the first four slots, so Panel3PropsParent needs at least four children.
		for (int i = 0; i < CommonManager.Btns.Length; i++) {
			CommonManager.Btns [i] = panel3PropsImg [i].gameObject;
		}
		CommonManager.panel3 = panel3;
		CommonManager.resize = Panel3PropsParent;
		/*************************************/
	}

	void LevelDone(){
		print ("Level Done");
		doneBtn.SetActive (true);
	}

	public void LevelFinished(){
		settingMngr.BtnClickSnd ();
		doneBtn.SetActive (false);
		// Slides the panel out before OnComplete listeners run.
		panel3.GetComponent<Animator> ().Play ("Pane3AnimR");
		OnComplete.Invoke();
	}

	public void LevelFinished1(){
		// Shows the end-of-level buttons, hAd, and the finish sound.
		nextBtn.SetActive (true);
		settingMngr.LevelFinishSnd ();
		hAd.SetActive (true);
		moreBtn.SetActive (true);
	}
}
