/*
 * Runs a donut-making level driven by drag callbacks. The player drags the bowl onto the tray to
 * reveal the small dough, then rubs the roller over it to grow the dough, then drops a tool onto
 * the tray to pick sprites, and cutDonutShape plus StopDye release the cut piece to be dragged
 * onto the final donut. beginDragObj must run before onDragObj and EndDragObj, because it sets the
 * shared curID, curObj and start position Pos from the dragged object's name. Each finished donut
 * raises rollCount, and the cycle restarts until MaxRollCount is reached.
 */
using UnityEngine;

public class DonutRoll : MonoBehaviour
{
    SettingsManager settingMngr;

    public GameObject[] Tools;
    public GameObject Bowl, roller;
    public GameObject doughSmall, doughFinal;
    public GameObject curObj, runObj;
    public GameObject RollTray, HandArrow, loader;
    public GameObject bar, DyeLarge, DoughBottom, CutPiece, DonutFinal, DyeHandle, DyeMold;
    public GameObject runObj2, arrow;
    public GameObject AD, nextBtn, moreBtn;
    public int rollCount, MaxRollCount;
    public int lstDye;
    public Sprite[] bottomSpr, cutSpr, DonutFinalSpr;
    public Sprite[] DyeHandleSpr, DyeMoldSpr;

    /// <summary>
    /// rollSpeed is added to the dough's x and y scale on each qualifying drag call; from 0.4 (the
    /// value resetLevel sets) to 1 takes (1 - 0.4) / 0.002 = 300 calls.
    /// </summary>
    float rollSpeed = 0.002f, dist;
    /// <summary>
    /// True from the bowl drop until the dough reaches full size; while false, a dragged roller (ID
    /// 1) does not follow the pointer.
    /// </summary>
    bool rub;
    int curID, curDragID;
    Vector3 Pos;

    void Start()
    {
        settingMngr = GameObject.Find("SettingPanel").GetComponent<SettingsManager>();

        // Bowl and roller start at scale 0 with dragging off, and InitLevel pops them in one
        // second later.
        Bowl.SetScale(0);
        roller.SetScale(0);
        Bowl.EnableDrag(false);
        roller.EnableDrag(false);
        for (int i = 0; i < Tools.Length; i++)
        {
            Tools[i].EnableDrag(false);
        }
        CutPiece.EnableDrag(false);
        Invoke("InitLevel", 1f);

    }

    void InitLevel()
    {
        Bowl.popUp(0, 0.7f, 1);
        roller.popUp(0, 1f, 1);
        Bowl.EnableDrag(true);
        HandArrow.arrowhandAnim(Bowl, RollTray, 1);
    }

    public void beginDragObj(GameObject obj)
    {
        HandArrow.HideHand();
        
            // Names use the form "a-b": the part after the first '-' is the role ID (0 bowl, 1
            // roller, 2 tool, 3 cut piece), and for ID 2 the part before it is the tool index, so
            // "4-2" gives curID 2 and curDragID 4; a name with no '-' makes index [1] throw.
            curID = int.Parse(obj.name.Split('-')[1]);
        if (curID == 0)
        {
            curObj = runObj;
        }
        else if (curID == 3)
        {
            curObj = runObj2;
            CutPiece.setAlpha(0);
        }
        else
        {
            curObj = obj;
        }
        if (curID == 1)
        {
            loader.SetActive(true);
        }
        if (curID == 2)
        {
            curDragID = int.Parse(obj.name.Split('-')[0]);
        }
        Pos = curObj.GetPosition();
    }

    public void onDragObj()
    {
        if (rub)
        {
            if (curID == 1)
            {
                dist = curObj.getDistance(doughSmall);
                // Growth only happens while the roller is within 1 unit of the small dough.
                if (dist < 1f)
                {
                    rollDough();
                }
            }
            curObj.getMousePosition();
        }
        else
        {
            if(curID != 1)
            {
                curObj.getMousePosition();
            }
           
        }
    }

    public void EndDragObj()
    {
        if (curID == 0)
        {
            dist = curObj.getDistance(RollTray);
            if (dist < 2)
            {
                // Dropping the bowl within 2 units of the tray hands control to the roller and
                // sets rub so rolling can begin.
                doughSmall.SetActive(true);
                curObj.SetPosition(Pos);
                roller.EnableDrag(true);
                Bowl.EnableDrag(false);
                HandArrow.arrowhandAnim(roller, RollTray, 1f);
                rub = true;
                settingMngr.DropSnd();
            }
        }
        if (curID == 2)
        {
            dist = curObj.getDistance(RollTray);
            if (dist < 2)
            {
                // If a tool was dropped earlier, its hidden copy is shown again before the new one
                // is hidden, and lstDye then records the new tool.
                if (DyeLarge.activeSelf)
                {
                    Tools[lstDye].SetActive(true);
                }
                setDonutSprites(curDragID);
                curObj.SetActive(false);
                curObj.SetPosition(Pos);
                DyeLarge.SetActive(true);
                lstDye = curDragID;
                arrow.SetActive(true);
                // Persists the chosen donut index under the key "DonetId".
                PlayerPrefs.SetInt("DonetId", curDragID);
                settingMngr.DropSnd();
            }
        }

        if (curID == 3)
        {
            dist = curObj.getDistance(DonutFinal);
            // The cut piece counts only when dropped within 3 units of the final donut; otherwise
            // it returns to its start, fully opaque again.
            if (dist < 3)
            {
                CutPiece.EnableDrag(false);
                CutPiece.setAlpha(1f);
                CutPiece.SetActive(false);
                DonutFinal.SetActive(true);
                DoughBottom.SetActive(false);
                rollCount++;
                settingMngr.DropSnd();
                checkLevelEnd();
            }
            else
            {
                CutPiece.setAlpha(1f);
                curObj.SetPosition(Pos); 
            }
        }
        // Every drag ends with curObj back at the position captured in beginDragObj.
        curObj.SetPosition(Pos);
    }

    void rollDough()
    {
        // Runs once per qualifying drag call until x reaches 1; the else branch then ends rolling,
        // turns rub off so this is not called again, and unlocks all tools.
        if (doughFinal.GetScale().x < 1f)
        {
            doughSmall.SetActive(false);
            doughFinal.SetActive(true);
            Vector3 v = doughFinal.GetScale();
            doughFinal.SetScale(v.x + rollSpeed, v.y + rollSpeed, v.z);
            // The bar's x scale comes from SetRange on the dough's x before this step's increment,
            // using the bounds 0.4 and 1 that the dough grows between.
            bar.SetScale(bar.SetRange(v.x, 0.4f, 1, 0, 1), 1, 1);
        }
        else
        {
            rub = false;
            curObj.EnableDrag(false);
            curObj.SetPosition(Pos);
            loader.SetActive(false);
            bar.SetScale(0.005f, 1, 1);
            for (int i = 0; i < Tools.Length; i++)
            {
                Tools[i].EnableDrag(true);
            }
            HandArrow.arrowhandAnim(Tools[2], CutPiece, 1);
        }
    }

    /// <summary>
    /// All six sprite arrays are indexed by the same tool index n, so each must have an entry for
    /// every tool.
    /// </summary>
    void setDonutSprites(int n)
    {
        DyeMold.SetSprite(DyeMoldSpr[n], 100, true);
        DyeHandle.SetSprite(DyeHandleSpr[n], 100, true);
        DonutFinal.SetSprite(DonutFinalSpr[n], 100, false);
        runObj2.SetSprite(DonutFinalSpr[n], 100, true);
        DoughBottom.SetSprite(bottomSpr[n], 100, false);
        CutPiece.SetSprite(cutSpr[n], 100, false);

    }

    public void cutDonutShape()
    {
        settingMngr.PlayAtOnce(2);
        arrow.SetActive(false);
        DyeLarge.Play("DyeAnim", true);
        // StopDye runs after 1.333 seconds, while tools stay locked so nothing else can be dragged
        // meanwhile.
        Invoke("StopDye", 1.333f);
        DoughBottom.SetActive(true);
        CutPiece.SetActive(true);
        doughFinal.SetActive(false);
        for (int i = 0; i < Tools.Length; i++)
        {
            Tools[i].EnableDrag(false);
        }
    }

    void StopDye()
    {
        DyeLarge.Play("Reset", true);
        DyeLarge.SetActive(false);
        // Shows again the tool hidden when it was dropped, then unlocks the cut piece.
        Tools[curDragID].SetActive(true);
        CutPiece.EnableDrag(true);
        HandArrow.arrowhandAnim(CutPiece, DonutFinal, 1);
    }

    void checkLevelEnd()
    {
        // For example, with MaxRollCount 3 the first two donuts reset the level, and the third
        // ends it.
        if (rollCount >= MaxRollCount)
        {
            LevelEnd();
        }
        else
        {
            resetLevel();
        }
    }
    void resetLevel()
    {
        Bowl.EnableDrag(true);
        // Restoring the dough scale to 0.4 restarts rolling from the same starting size.
        doughFinal.SetScale(0.4f);
    }

    void LevelEnd()
    {
        // AD and moreBtn are optional and skipped when unassigned; nextBtn must be set.
        if(AD != null)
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
