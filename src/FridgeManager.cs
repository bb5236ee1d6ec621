/*
 * Configures the shared DragAndDropManager with one of two fridge-item sets, chosen by the stored
 * "fridgeMode", and then steps the player through the fridge doors. Door 0 unlocks after one
 * second. Opening it unlocks door 1, and opening door 1 hides the arrow and fires DragObjs.
 * Closing door 1 unlocks door 0 again, and closing door 0 ends the level. Each door locks itself
 * after every click, so only the door chosen next can be used.
 */
using UnityEngine;
using UnityEngine.Events;

public class FridgeManager : MonoBehaviour
{
    public DragAndDropManager dragMngr;
    public GameObject arrow, moreBtn, hAd;
    public GameObject tableObj1, tableObj2;
    public GameObject[] nextBtns, doors;
    public GameObject[] tableObjs, tableObjs1;
    public GameObject[] fridgeObjs, fridgeObjs1;
    public GameObject fridgeObjParent, fridgeObjParent2;
    public bool[] isDoorOpened  = new bool[2];
    public int fridgeMode;
    public Sprite[] doorOpenSprs, doorCloseSprs;
    public UnityEvent DragObjs;


    SettingsManager settingMngr;


    void Start()
    {
        settingMngr = GameObject.Find("SettingPanel").GetComponent<SettingsManager>();
        
        fridgeObjParent.EnableDrag(false);
        fridgeObjParent2.EnableDrag(false);
        fridgeMode = PlayerPrefs.GetInt("fridgeMode", 0);
        print("FID " + fridgeMode);
        // A mode other than 0 or 1 configures no drag items and shows neither table.
        if (fridgeMode == 0)
        {
            tableObj1.SetActive(true);
            fridgeObjParent.EnableDrag(true);
            dragMngr.InnerParent = fridgeObjParent;
            // All three arrays have one slot per table object; fridgeObjs[i] is paired with
            // tableObjs[i] as both hit target and end target, so fridgeObjs needs at least as many
            // entries.
            dragMngr.DragObjects = new GameObject[tableObjs.Length];
            dragMngr.DragHit = new GameObject[tableObjs.Length];
            dragMngr.DragEndObjects = new GameObject[tableObjs.Length];
            dragMngr.ItemSeparator = new string[1];
            // ItemSeparator holds the item count as text, for example "4" for four table objects.
            dragMngr.ItemSeparator[0] = tableObjs.Length.ToString();
            for(int i = 0; i < tableObjs.Length; i++)
            {
                dragMngr.DragObjects[i] = fridgeObjs[i];
                dragMngr.DragHit[i] = tableObjs[i];
                dragMngr.DragEndObjects[i] = tableObjs[i];
            }
        }
        else if(fridgeMode == 1)
        {
            tableObj2.SetActive(true);
            fridgeObjParent2.EnableDrag(true);
            dragMngr.InnerParent = fridgeObjParent2;
            dragMngr.DragObjects = new GameObject[tableObjs1.Length];
            dragMngr.DragHit = new GameObject[tableObjs1.Length];
            dragMngr.DragEndObjects = new GameObject[tableObjs1.Length];
            dragMngr.ItemSeparator = new string[1];
            dragMngr.ItemSeparator[0] = tableObjs1.Length.ToString();
            for (int i = 0; i < tableObjs1.Length; i++)
            {
                dragMngr.DragObjects[i] = fridgeObjs1[i];
                dragMngr.DragHit[i] = tableObjs1[i];
                dragMngr.DragEndObjects[i] = tableObjs1[i];
            }
        }      
        doors[0].EnableDrag(false);
        doors[1].EnableDrag(false);
        Invoke("EnableDoor0", 1f);

    }

    void Update()
    {
        
    }

    /// <summary>
    /// Toggles isDoorOpened[n] and swaps in that door's open or closed sprite.
    /// </summary>
    public void DoorControl(int n)
    {
        if(isDoorOpened[n] == false)
        {
            isDoorOpened[n] = true;
            doors[n].SetSprite(doorOpenSprs[n], 100, true);
            if(n == 0)
            {
                EnableDoor1();
            }
            else
            {
                arrow.SetActive(false);
                DragObjs.Invoke();
            }
        }
        else
        {
            isDoorOpened[n] = false;
            doors[n].SetSprite(doorCloseSprs[n], 100, true);
            if(n == 1)
            {
                EnableDoor0();
            }
            else
            {
                arrow.SetActive(false);
                levelEnd();
            }
        }
        // Locks the clicked door after every toggle; which door unlocks next is decided in the
        // branches above.
        doors[n].EnableDrag(false);
    }

    void EnableDoor0()
    {
        arrow.SetPositionAndVisible(doors[0], true);
        doors[0].EnableDrag(true);
    }
    public void EnableDoor1()
    {
        arrow.SetPositionAndVisible(doors[1], true);
        doors[1].EnableDrag(true);
    }

    void levelEnd()
    {
        // nextBtns has one button per fridgeMode.
        nextBtns[fridgeMode].SetActive(true);
        moreBtn.SetActive(true);
        hAd.SetActive(true);
        settingMngr.LevelFinishSnd();
    }
}
