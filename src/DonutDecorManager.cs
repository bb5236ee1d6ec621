/*
 * Runs a donut decorating screen. On start it reads the saved base and topping from PlayerPrefs,
 * shows them, and gathers the five matching blocks of part sprites into one prop sprite list.
 * StartDressup runs at start when defaultStart is set, or is called from outside; it picks the
 * paged or scrolling panel layout, caches the prop slots and reward buttons, and loads saved
 * unlocks. ShowPanel3Props fills the prop panel for one part, covers locked props with reward
 * buttons and marks fixed props as not draggable; BeginDrag, OnDrag and EndDrag then move a prop
 * and apply its sprite when it is dropped near the part. Once every part has been set, the done
 * button appears, and LevelFinished and LevelFinished1 close the level.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class DonutDecorManager : MonoBehaviour
{
    public GameObject model, panel2, panel2S, panel3, panel3S, p2BtnUp, p2BtnDown, p3BtnUp, p3BtnDown, p3BtnUpS, p3BtnDownS, panel2G1, panel2G2, Panel3PropsParent, doneBtn, nextBtn, rewardBtnsParent,videoAdObj,hAd,moreBtn,donut,cream;
    public RectTransform panel2Content, panel3Content;
    /// <summary>
    /// panel3PropsCount is the number of entries each part owns in panel3PropsSpr for the paged
    /// layout. tempIndx is reset to 0 on each fill and offsets slot lookups in
    /// SetPanel3PropsSprites and RewardCheck.
    /// </summary>
    public int panel3PropsCount,tempIndx;
    /// <summary>
    /// curP3GID is the current page within the part, curPartID is the part being decorated, and
    /// curItemCount is how many slots the current fill covers. P3PropsCount and p3ContentPropsCount
    /// are the child counts of the two slot containers, read in Start.
    /// </summary>
    int noOfPartCompleted, P3PropsCount, p3ContentPropsCount, curP3GID, curPartID, curItemCount,rewardBtnCount;
    public int donetId, creamId;
    Vector3 startPos;
    public float propsGap,hitValue;
    bool isVideoAdAvailable, scrollable, isSpriteSavable;
    GameObject curObj, curRewardBtn;
    public string levelMode;
    public bool isRewardAvailable,isScrollAvailable, defaultStart;
    public GameObject[] modelParts, rewardBtns, popups,jarFills;
    public Image[] modelPartImgs;
    /// <summary>
    /// Each string holds one decimal digit per page, giving how many props that page of the part
    /// shows; "343" means three pages of 3, 4 and 3.
    /// </summary>
    public string[] p3Groups;
    public ParticleSystem[] particles;
    public float[] propsGaps;
    /// <summary>
    /// rewardIds and rewardChecks run in parallel: rewardChecks[i] is 1 once the prop with id
    /// rewardIds[i] is unlocked and 0 while it is locked. nonDragableIds lists the prop ids that
    /// DragCheck marks as fixed.
    /// </summary>
    public int[] rewardIds, rewardChecks, nonDragableIds;
    public Sprite[] modelPropsSpr, panel3PropsSpr, donetSprs, creamSprs, part0Sprs, part1Sprs, part2Sprs, part3Sprs, part4Sprs;
    /// <summary>
    /// One flag per model part, set when a prop lands on that part and never cleared in this class.
    /// </summary>
    bool[] isPartsCompleted;
    public UnityEvent OnComplete;
    Image[] panel3PropsImg;
    VideoAdsManager videoAdsMngr;
    ObjManager objMngr,curObjMngr;
    SettingsManager settingsMngr;

    void Start()
    {
        // The settings panel is found by name, so an object named "SettingPanel" must exist when
        // Start runs; every sound call below goes through it.
        settingsMngr = GameObject.Find("SettingPanel").GetComponent<SettingsManager>();

        isPartsCompleted = new bool[modelParts.Length];
        P3PropsCount = Panel3PropsParent.transform.childCount;
        p3ContentPropsCount = panel3Content.transform.childCount;
        // Both layouts start hidden, and LevelInitiate later shows the one matching
        // isScrollAvailable.
        panel2.SetActive(false); panel2S.SetActive(false); panel3.SetActive(false); panel3S.SetActive(false);

        // Defaults to base 2 and topping 0 when nothing is saved. creamSprs uses the same
        // six-per-base blocks, so topping 3 on base 2 reads index 15.
        donetId = PlayerPrefs.GetInt("DonetId", 2);
        donut.SetSprite(donetSprs[donetId], 100f,true);
        creamId = PlayerPrefs.GetInt("FruitId", 0);
        // CommonManager.donut slot 0 holds the base, slot 1 the topping, and slots 2 and up the
        // sprite applied to each part in EndDrag.
        CommonManager.donut[0] = donetSprs[donetId];
        // Each base owns a block of six sprites in every part array, so base 2 uses indices 12 to
        // 17. The loops below copy those five blocks into modelPropsSpr in part order: 0-5 from
        // part0, 6-11 from part1, up to 24-29 from part4. modelPropsSpr needs at least 30 slots,
        // and each part array needs at least startIndex + 6 entries.
        int startIndex = donetId * 6;
        int propIndex = 0;
        cream.SetSprite(creamSprs[startIndex+creamId], 100f, true);
        for (int j = startIndex; j < startIndex + 6; j++)
        {
            modelPropsSpr[propIndex] = part0Sprs[j];
            propIndex++;
        }

        for (int j = startIndex; j < startIndex + 6; j++)
        {
            modelPropsSpr[propIndex] = part1Sprs[j];
            propIndex++;
        }

        for (int j = startIndex; j < startIndex + 6; j++)
        {
            modelPropsSpr[propIndex] = part2Sprs[j];
            propIndex++;
        }

        for (int j = startIndex; j < startIndex + 6; j++)
        {
            modelPropsSpr[propIndex] = part3Sprs[j];
            propIndex++;
        }

        for (int j = startIndex; j < startIndex + 6; j++)
        {
            modelPropsSpr[propIndex] = part4Sprs[j];
            propIndex++;
        }
        CommonManager.donut[1] = creamSprs[startIndex + creamId];

        // When defaultStart is off, StartDressup must run before ShowPanel3Props or any drag,
        // because it fills panel3PropsImg and rewardBtns.
        if (defaultStart)
        {
            StartDressup();
        }

        // The loop follows jarFills.Length, so CommonManager.jars needs at least that many
        // entries; a fill shows only for a non-zero jar value.
        for(int i=0;i< jarFills.Length; i++)
        {
            if(CommonManager.jars[i] == 0)
            {
                jarFills[i].SetActive(false);
            }
            else
            {
                jarFills[i].SetActive(true);
            }
        }


    }

    public void StartDressup()
    {
        // The layout is set up first because the panel fills and reward handling that follow use
        // panel3PropsImg and rewardBtns.
        LevelInitiate();
        if (isRewardAvailable)
        {
            InitiateVideoAds();
            RewardSetup();
        }
    }

    public void InitiateVideoAds()
    {
        if (videoAdObj != null)
        {
            videoAdsMngr = videoAdObj.GetComponent<VideoAdsManager>();
            // Deactivating and then reactivating the ad object makes Unity run OnDisable and
            // OnEnable on its components again, even if it was already active.
            videoAdObj.SetActive(false);
            videoAdObj.SetActive(true);
        }
    }

    public void VideoAdAvailable()
    {
        // UnlockReward reads this flag, and nothing here clears it, so after one report the video
        // popup is always offered.
        isVideoAdAvailable = true;
        print("Video Available");
    }


    void RewardSetup()
    {
        if (isRewardAvailable)
        {
            rewardChecks = new int[rewardIds.Length];
            for (int i = 0; i < rewardChecks.Length; i++)
            {
                // The key is levelMode followed by the reward index, so mode "Dress" and index 3
                // read "Dress3". The index follows rewardIds order, so reordering rewardIds
                // changes which saved flag belongs to which prop.
                rewardChecks[i] = PlayerPrefs.GetInt(levelMode + i, 0);
            }
        }

    }

    public void UnlockReward(GameObject obj)
    {
        curRewardBtn = obj;
        // popups[0] offers the video, and popups[1] is shown when no video has been reported
        // ready.
        popups[isVideoAdAvailable ? 0 : 1].SetActive(true);
    }

    public void PlayVideoAds()
    {
        popups[0].SetActive(false);
        // With no video manager, the reward is granted at once through the same path as a finished
        // ad.
        if (videoAdsMngr != null)
        {
            videoAdsMngr.ShowRewardedAd();
        }
        else
        {
            VideoAdComplete();
        }        
    }
    public void VideoAdComplete()
    {
        // Unlocks the button remembered by UnlockReward, so UnlockReward must run first.
        RewardUnlock(curRewardBtn);
    }


    void RewardUnlock(GameObject rewdBtn)
    {        
        // The reward button's myID names the prop it covers, and its myParts[0] points at that
        // prop's button; RewardCheck sets both.
        objMngr = rewdBtn.GetComponent<ObjManager>();
        for (int i = 0; i < rewardIds.Length; i++)
        {
            if (objMngr.myID == rewardIds[i])
            {
                rewardChecks[i] = 1;
                PlayerPrefs.SetInt(levelMode + i, 1);
                break;
            }
        }

        // The particle is placed on the covered prop before that link is cleared below.
        particles[1].transform.position = objMngr.myParts[0].transform.position;
        particles[1].gameObject.SetActive(false);
        particles[1].gameObject.SetActive(true);
        particles[1].Play();

        // The button is renamed, hidden and returned to the shared parent so a later RewardCheck
        // can hand it out again, and the prop under it becomes draggable.
        objMngr.btn.name = "Reward-1";
        objMngr.btn.SetActive(false);
        objMngr.btn.transform.SetParent(rewardBtnsParent.transform);
        objMngr.myParts[0].EnableDrag(true);

        // Clears the prop's link back to the reward button and the button's link to the prop, then
        // sets the id to -1 so the button matches no reward id.
        objMngr.myParts[0].GetComponent<ObjManager>().myParts[0] = null;
        objMngr.myParts[0] = null;
        objMngr.myID = -1;

        settingsMngr.RevealSnd();
    }

    /// <summary>
    /// A partID of 0 or more opens that part at its first page, -1 moves one page forward, and -2
    /// moves one page back; any other negative value refills the current page.
    /// </summary>
    public void ShowPanel3Props(int partID)
    {
        if (partID >= 0)
        {
            curP3GID = 0;
            curPartID = partID;
        }else if (partID == -1)
        {
            curP3GID++;
        }else if (partID == -2)
        {
            curP3GID--;
        }

        // Every slot is reset before refilling: reward buttons return to their shared parent and
        // lose their prop link, and each prop is made draggable and hidden. Only slots that
        // receive a sprite are shown again.
        for (int i = 0; i < panel3PropsImg.Length; i++)
        {
            objMngr = panel3PropsImg[i].gameObject.GetComponent<ObjManager>();

            if (i < rewardBtns.Length)
            {
                rewardBtns[i].SetActive(false);
                rewardBtns[i].transform.SetParent(rewardBtnsParent.transform);
                rewardBtns[i].GetComponent<ObjManager>().myParts[0] = null;
            }

            objMngr.isDragable = true;
            objMngr.btn.EnableDrag(true);

            objMngr.btn.SetActive(false);
        }

        // Order matters, because sprites and ids must be set before RewardCheck and DragCheck
        // compare ids against rewardIds and nonDragableIds.
        SetPanel3PropsSprites(partID);
        RewardCheck();
        DragCheck();

        if (isScrollAvailable)
        {
            panel3S.SetActive(true);
            panel3S.GetComponent<Animator>().Play("Pane3Anim");
        }
        else
        {
            // In the paged layout, the first page shows only the down arrow, the last page only
            // the up arrow, and the pages between show both. A part with a single page takes the
            // first branch.
            if (curP3GID == 0)
            {
                p3BtnDown.SetActive(true);
                p3BtnUp.SetActive(false);
            }
            else if (curP3GID == p3Groups[curPartID].Length - 1)
            {
                p3BtnDown.SetActive(false);
                p3BtnUp.SetActive(true);
            }
            else
            {
                p3BtnDown.SetActive(true);
                p3BtnUp.SetActive(true);
            }

            panel3.SetActive(true);
            panel3.GetComponent<Animator>().Play("Pane3Anim");
        }

        settingsMngr.BtnClickSnd();
    }


    void SetPanel3PropsSprites(int partID)
    {
        // Start index into panel3PropsSpr. When scrolling, part n starts at n times the content
        // slot count, so 6 slots and part 2 give 12. When paged, the start is the part's block
        // plus the sizes of earlier pages: panel3PropsCount 10, part 1, groups "343" and page 2
        // give 10 + 3 + 4 = 17, with curItemCount 3.
        int indx = 0;
        if (isScrollAvailable)
        {
            curItemCount = panel3PropsImg.Length;
            indx = curPartID * p3ContentPropsCount;
        }
        else
        {
            // Each character is parsed on its own, so a group string must contain only digits.
            curItemCount = int.Parse("" + p3Groups[curPartID][curP3GID]);
            int tempCount = 0;
            for (int i = 0; i < curP3GID; i++)
            {
                tempCount += int.Parse(""+ p3Groups[curPartID][i]);
            }
            indx = curPartID * panel3PropsCount + tempCount;
        }

        // temBtns holds the slot objects of the current fill and is passed to SetSpriteG outside
        // "Dress" mode.
        GameObject[] temBtns = new GameObject[curItemCount];
        for (int i = 0; i < temBtns.Length; i++)
        {
            temBtns[i] = panel3PropsImg[i].gameObject;
        }


        tempIndx = 0;
        float yValue = -propsGaps[curPartID];
        for (int i = 0; i < curItemCount; i++)
        {            
            // A null sprite leaves its slot hidden after the reset in ShowPanel3Props.
            if (panel3PropsSpr[indx + i] != null)
            {
                objMngr = panel3PropsImg[tempIndx+i].gameObject.GetComponent<ObjManager>();
                if (levelMode== "Dress")
                {
                    if(curPartID==0)
                        objMngr.btn.SetSprite(panel3PropsSpr[indx + i], 55f);
                    else if (curPartID == 1)
                        objMngr.btn.SetSprite(panel3PropsSpr[indx + i], 60f);
                    else
                        objMngr.btn.SetSprite(panel3PropsSpr[indx + i], 60f);
                }
                else
                {
                    objMngr.btn.SetSpriteG(panel3PropsSpr[indx + i], panel3, Panel3PropsParent,temBtns);
                }
                
                // myID and the object name both carry the absolute sprite index. EndDrag parses
                // the name to pick the modelPropsSpr entry, and RewardCheck and DragCheck match
                // myID.
                objMngr.myID = indx + i;
                objMngr.btn.name = "" + (indx + i);
                RectTransform rt = objMngr.GetComponent<RectTransform>();
                yValue += rt.sizeDelta.y + propsGaps[curPartID];                
                objMngr.btn.SetActive(true);
            }
        }

        if (levelMode != "Dress")
        {
            CommonManager.checkHeight();
        }
    }


    /// <summary>
    /// For each shown slot whose id is a locked reward, hands out the next reward button. It places
    /// the button in the active container, on top of the prop and at its position, links the two
    /// and stops the prop from dragging. rewardBtnCount counts the buttons handed out, so one fill
    /// can cover at most rewardBtns.Length locked props.
    /// </summary>
    void RewardCheck()
    {
        if (isRewardAvailable)
        {
            rewardBtnCount = 0;
            for (int i = 0; i < curItemCount; i++)
            {
                objMngr = panel3PropsImg[tempIndx + i].gameObject.GetComponent<ObjManager>();
                for (int j = 0; j < rewardIds.Length; j++)
                {
                    if (objMngr.myID == rewardIds[j])
                    {
                        if (rewardChecks[j] == 0)
                        {
                            GameObject tempBtn = rewardBtns[rewardBtnCount];
                            if (isScrollAvailable)
                            {
                                tempBtn.transform.SetParent(panel3Content.transform);
                            }
                            else
                            {
                                tempBtn.transform.SetParent(Panel3PropsParent.transform);
                            }
                            tempBtn.name = "Reward" + objMngr.myID;
                            tempBtn.GetComponent<ObjManager>().myID =objMngr.myID;
                            tempBtn.GetComponent<ObjManager>().myParts[0] = objMngr.btn;
                            tempBtn.SetActive(true);
                            tempBtn.transform.SetAsLastSibling();
                            tempBtn.transform.position = objMngr.btn.transform.position;
                            objMngr.btn.EnableDrag(false);
                            objMngr.myParts[0] = rewardBtns[rewardBtnCount];                       
                            rewardBtnCount++;
                        }
                        // The search stops at the first matching reward id, whether that reward is
                        // locked or not.
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// A prop whose id is in nonDragableIds is marked fixed, so the drag handlers ignore it and
    /// OnClick handles it. Only the first slot carrying a given id is marked.
    /// </summary>
    void DragCheck()
    {
        for (int i = 0; i < nonDragableIds.Length; i++)
        {
            for (int j = 0; j < curItemCount; j++)
            {
                objMngr = panel3PropsImg[j].gameObject.GetComponent<ObjManager>();
                if (objMngr.myID == nonDragableIds[i])
                {
                    objMngr.isDragable = false;
                    break;
                }
            }
        }
    }

    public void ShowPanel2Group(int n)
    {
        // 0 shows the first group and 1 the second; any other value leaves both groups as they are
        // but still plays the click sound.
        if (n == 0)
        {
            panel2G1.SetActive(true); panel2G2.SetActive(false);
        }
        else if (n == 1)
        {
            panel2G1.SetActive(false); panel2G2.SetActive(true);
        }

        settingsMngr.BtnClickSnd();
    }

    public void ShowPanel2Content(int n)
    {
        // While scrollable is false, Scroll2 and Scroll3 ignore scrollbar events, so jumping to a
        // set position does not flip the arrows. EnableScroll restores them 0.2 seconds later, and
        // both panels share this flag.
        scrollable = false;
        if (n == 0)
        {
            // Content y 0 is the top of the list; panel 2 jumps to 500 for its lower position, and
            // panel 3 to 470.
            panel2Content.anchoredPosition = new Vector2(panel2Content.anchoredPosition.x, 0f);
            p2BtnUp.SetActive(false); p2BtnDown.SetActive(true);
        }
        else
        {
            panel2Content.anchoredPosition = new Vector2(panel2Content.anchoredPosition.x, 500f);
            p2BtnDown.SetActive(false); p2BtnUp.SetActive(true);
        }
        Invoke("EnableScroll", 0.2f);

        settingsMngr.BtnClickSnd();
    }

    void EnableScroll()
    {
        scrollable = true;
    }

    public void ShowPanel3Content(int n)
    {
        scrollable = false;
        if (n == 0)
        {
            panel3Content.anchoredPosition = new Vector2(panel3Content.anchoredPosition.x, 0f);
            p3BtnUpS.SetActive(false); p3BtnDownS.SetActive(true);
        }
        else
        {
            panel3Content.anchoredPosition = new Vector2(panel3Content.anchoredPosition.x, 470f);
            p3BtnDownS.SetActive(false); p3BtnUpS.SetActive(true);
        }
        Invoke("EnableScroll", 0.2f);

        settingsMngr.BtnClickSnd();
    }


    public void Scroll2(Scrollbar scrl)
    {
        if (scrollable)
        {
            if (ValueCheck(scrl.value) == 0)
            {
                p2BtnDown.SetActive(true); p2BtnUp.SetActive(false);
            }
            else if (ValueCheck(scrl.value) == 2)
            {
                p2BtnDown.SetActive(false); p2BtnUp.SetActive(true);
            }
            else
            {
                p2BtnDown.SetActive(true); p2BtnUp.SetActive(true);
            }
        }
    }

    public void Scroll3(Scrollbar scrl)
    {
        if (scrollable)
        {
            if (ValueCheck(scrl.value) == 0)
            {
                p3BtnDownS.SetActive(true); p3BtnUpS.SetActive(false);
            }
            else if (ValueCheck(scrl.value) == 2)
            {
                p3BtnDownS.SetActive(false); p3BtnUpS.SetActive(true);
            }
            else
            {
                p3BtnDownS.SetActive(true); p3BtnUpS.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Maps a scrollbar value to a position code: below 0.3 gives 2, above 0.7 gives 0, and
    /// anything else gives 1. For example, 0.8 gives 0, which Scroll2 and Scroll3 treat as the top,
    /// showing only the down arrow.
    /// </summary>
    int ValueCheck(float value)
    {
        if (value < 0.3f)
        {
            return 2;
        }
        else if (value > 0.7f)
        {
            return 0;
        }
        else
        {
            return 1;
        }
    }

    /// <summary>
    /// Records the start position and reparents the prop under the model while it is dragged; fixed
    /// props stay in place.
    /// </summary>
    public void BeginDrag(GameObject obj)
    {
        curObj = obj;
        curObjMngr = obj.GetComponent<ObjManager>();
        if (curObjMngr.isDragable)
        {
            startPos = obj.transform.position;
            curObj.transform.SetParent(model.transform);
        }
    }

    public void OnDrag()
    {
        // Relies on BeginDrag having set curObjMngr and curObj.
        if (curObjMngr.isDragable)
        {
            curObj.getMousePosition();
        }
    }

    /// <summary>
    /// Hit or miss, the prop goes back to the active layout's container and to startPos; on a hit,
    /// only its sprite is copied onto the model part.
    /// </summary>
    public void EndDrag()
    {
        if (curObjMngr.isDragable)
        {
            if (isScrollAvailable)
            {
                curObj.transform.SetParent(panel3Content.transform);
            }
            else
            {
                curObj.transform.SetParent(Panel3PropsParent.transform);
            }

            settingsMngr.StopSounds();

            // The name holds the absolute index set in SetPanel3PropsSprites and must parse as an
            // integer.
            int sprId = int.Parse(curObj.name);

            // The hit test uses world distance to the current part, so with hitValue 100 a drop 80
            // units away counts as a hit.
            float dist = Vector3.Distance(modelParts[curPartID].transform.position, curObj.transform.position);
            if (dist < hitValue)
            {
                modelParts[curPartID].GetComponent<Image>().sprite = modelPropsSpr[sprId];
                modelParts[curPartID].SetActive(true);

                particles[0].transform.position = modelParts[curPartID].transform.position;
                particles[0].gameObject.SetActive(false);
                particles[0].gameObject.SetActive(true);
                particles[0].Play();
                // Part sprites start at slot 2, after the base and topping.
                CommonManager.donut[curPartID+2] = modelParts[curPartID].GetComponent<Image>().sprite;
                settingsMngr.RevealSnd();
                LevelDoneCheck();
            }
            curObj.transform.position = startPos;
        }
    }

    public void OnClick(GameObject obj)
    {
        curObj = obj;
        curObjMngr = obj.GetComponent<ObjManager>();
        if (curObjMngr.isDragable == false)
        {
            print("On click " + curObjMngr.myID);
        }
    }

    /// <summary>
    /// Completion is recounted on every hit, so a second drop on a finished part adds nothing. Once
    /// all parts are set, each further hit calls LevelDone again.
    /// </summary>
    void LevelDoneCheck()
    {
        noOfPartCompleted = 0;
        isPartsCompleted[curPartID] = true;
        for (int i = 0; i < isPartsCompleted.Length; i++)
        {
            if (isPartsCompleted[i])
            {
                noOfPartCompleted++;
            }
        }

        if (noOfPartCompleted >= isPartsCompleted.Length)
        {
            LevelDone();
        }
    }


    void LevelInitiate()
    {
        if (isScrollAvailable)
        {
            // The scrolling layout takes its slots from panel3Content's children, and the paged
            // layout takes them from Panel3PropsParent's. The reward button parent moves under the
            // matching panel.
            panel3PropsImg = new Image[p3ContentPropsCount];
            for (int i=0; i< panel3PropsImg.Length; i++)
            {
                panel3PropsImg[i] = panel3Content.transform.GetChild(i).GetComponent<Image>();
            }
            scrollable = true;
            panel2S.SetActive(true); panel2.SetActive(false);
            rewardBtnsParent.transform.SetParent(panel3S.transform);
            
        }
        else
        {
            panel3PropsImg = new Image[P3PropsCount];
            for (int i = 0; i < panel3PropsImg.Length; i++)
            {
                panel3PropsImg[i] = Panel3PropsParent.transform.GetChild(i).GetComponent<Image>();
            }
            panel2S.SetActive(false); panel2.SetActive(true);
            rewardBtnsParent.transform.SetParent(panel3.transform);            
        }

        // Collects whichever buttons are children of rewardBtnsParent at this point; RewardUnlock
        // and ShowPanel3Props later return buttons to that parent.
        rewardBtns = new GameObject[rewardBtnsParent.transform.childCount];
        for (int i = 0; i < rewardBtns.Length; i++)
        {
            rewardBtns[i] = rewardBtnsParent.transform.GetChild(i).gameObject;
        }


        // Empty panel3PropsSpr entries take the model sprite at the same index, so a prop without
        // its own icon shows its model sprite. panel3PropsSpr needs at least as many entries as
        // modelPropsSpr.
        for (int i = 0; i < modelPropsSpr.Length; i++)
        {
            if(panel3PropsSpr[i] == null)
            {
                panel3PropsSpr[i] = modelPropsSpr[i];
            }
        }

        CommonManager.parentStartY = Panel3PropsParent.transform.localPosition.y;
        // Publishes the first four slots and the panel objects to CommonManager, so at least four
        // slots must exist.
        CommonManager.Btns = new GameObject[4];
        for (int i = 0; i < CommonManager.Btns.Length; i++)
        {
            CommonManager.Btns[i] = panel3PropsImg[i].gameObject;
        }
        CommonManager.panel3 = panel3;
        CommonManager.resize = Panel3PropsParent;

        if (isSpriteSavable)
        {
            SetModelSprites();
        }       
    }

    void SetModelSprites()
    {
        // Copies stored part sprites from CommonManager.dress onto modelPartImgs and skips null
        // entries; dress needs at least as many entries as modelPartImgs.
        for(int i=0;i< modelPartImgs.Length; i++)
        {
            if (CommonManager.dress[i] != null)
            {
                modelPartImgs[i].sprite = CommonManager.dress[i];
            }
        }
    }


    void LevelDone()
    {
        print("Level Done");
        doneBtn.SetActive(true);
    }

    public void LevelFinished()
    {
        settingsMngr.BtnClickSnd();
        // Hides the done button and plays the reverse panel animations before raising OnComplete.
        doneBtn.SetActive(false);
        panel2.GetComponent<Animator>().Play("Pane2AnimR");
        panel3.GetComponent<Animator>().Play("Pane3AnimR");
        OnComplete.Invoke();
    }

    public void LevelFinished1()
    {
        // Shows the next, ad and more buttons and plays the finish sound.
        nextBtn.SetActive(true);
        settingsMngr.LevelFinishSnd();
        hAd.SetActive(true);
        moreBtn.SetActive(true);
    }
}
