/*
 * Runs a drag-and-drop puzzle for each animal in turn. An arrow points at the current animal, and
 * once the popup opens the player drags pieces onto a model, where a drop counts if it lands
 * within 5 units of the model. Pieces other than id 0 count only after piece 0 has been placed for
 * that animal. When every end piece is shown, the model tweens to the animal and LevelEndCheck
 * moves count on to the next animal or fires OnComplete. The expected order of calls is
 * StartPopup, then ShowPopup, then BeginDrag, Drag and EndDrag for each piece.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;
public class ToyDragControl : MonoBehaviour
{
    public GameObject arrow, hand, model, modelPos, runObj;
    public string stepMode;
    public GameObject[] animals, animalParts, dragItems, dragItemsEnd, dragItemsEndParts;
    public UnityEvent OnComplete;
    /// <summary>
    /// curStep counts accepted drops for the current animal, curId is the dragged piece's index
    /// read from its name, and count indexes animals.
    /// </summary>
    int curStep, curId, count;
    float dist;
    bool isPlaced;
    Vector3 startPos;
    Sprite curSpr;
    GameObject curObj, curAnimal;
    SettingsManager settingMngr;
    // Start is called before the first frame update
    void Start()
    {
        settingMngr = GameObject.Find("SettingPanel").GetComponent<SettingsManager>();        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void StartPopup()
    {
        ShowArrow();
    }

    void ShowArrow()
    {
        this.gameObject.VisibleObj(false);
        // count must be below animals.Length here, which LevelEndCheck checks before calling back
        // in.
        curAnimal = animals[count];
        isPlaced = false;
        arrow.SetPosition(curAnimal);
        arrow.SetActive(true);
        curAnimal.EnableDrag(true);
        // Resets every piece for a new animal, so dragItemsEnd must be at least as long as
        // dragItems.
        for (int i = 0; i < dragItems.Length; i++)
        {
            dragItems[i].SetActive(true);
            dragItemsEnd[i].SetActive(false);           
        }

        if (dragItemsEndParts.Length > 0)
        {
            for (int i = 0; i < dragItemsEndParts.Length; i++)
            {
                dragItemsEndParts[i].SetActive(true);
            }          
        }
    }
    public void ShowPopup()
    {
        curAnimal.SetActive(false);
        arrow.SetActive(false);
        this.gameObject.VisibleObj(true);
        model.SetScale(1); model.SetPosition(modelPos);
        // The hand hint always runs from the first piece to its end slot.
        hand.arrowhandAnim(dragItems[0], dragItemsEnd[0], 1);
    }

    public void BeginDrag(GameObject obj)
    {
        hand.HideHand();
        curObj = obj;
        curObj.setAlpha(0);
        curSpr = obj.GetSprite();
        // The object name must be an integer string or int.Parse throws: a piece named "2" gives
        // curId 2 and, if accepted, shows dragItemsEnd[2].
        curId = int.Parse(obj.name);
        startPos = obj.transform.position;
        runObj.transform.rotation = obj.transform.rotation;
        runObj.SetSprite(curSpr, 100, true);
        runObj.SetActive(true);
    }
    public void Drag()
    {
        runObj.getMousePosition();
    }
    public void EndDrag()
    {
        dist = runObj.getDistance(model);
        if (dist<5)
        {
            if (curId == 0)
            {
                // ShowArrow sets isPlaced back to false, so each animal needs piece 0 first.
                isPlaced = true;
                VisibleEndObj();
            }
            else
            {
                if(isPlaced)
                VisibleEndObj();
                else
                {
                    // Dropped near the model before piece 0 was placed, so the piece only becomes
                    // visible again and nothing is placed.
                    curObj.setAlpha(1);
                }
            }

        }
        else
        {
            curObj.setAlpha(1);
        }
        runObj.SetActive(false);
    }
    void VisibleEndObj()
    {
        if (dragItemsEndParts.Length>0)
        {
            // This is indexed by drop order, not by piece id: the third accepted drop hides
            // dragItemsEndParts[2] whichever piece it was.
            dragItemsEndParts[curStep].SetActive(false);
        }
        curObj.setAlpha(1);
        curObj.SetActive(false);
        dragItemsEnd[curId].SetActive(true);
        settingMngr.DropSnd();
        curStep++;
        // With 4 end items, the fourth accepted drop makes curStep 4, which resets it to 0 and
        // sends the model to the animal, shrinking it to 0.3.
        if (curStep >= dragItemsEnd.Length)
        {
            curStep = 0;
            model.moveTo(model, curAnimal, 2,this.gameObject,"LevelEndCheck");
            model.scaleTo(0.3f, 0.3f, 0.3f, 2);
        }
    }
     void LevelEndCheck()
    {
        curAnimal.SetActive(true);
        if(animalParts.Length>0)
        {
            // animalParts, when not empty, is indexed by count and so needs one entry per animal.
            animalParts[count].SetActive(true);
        }
        count++;
        if(count>=animals.Length)
        {
            this.gameObject.VisibleObj(false);
            OnComplete.Invoke();
        }
        else
        {
            ShowArrow();
        }
    }
}
