/*
 * Runs a pin-dragging task for each animal in turn. An arrow marks the current animal, and once
 * the popup opens the player drags a pin onto the stetch object. Each drop within 1 unit swaps the
 * stetch sprite to the next frame. After four such drops the pin is locked, the model tweens to
 * the animal, and LevelEndCheck hides that animal's part and moves on to the next animal or fires
 * OnComplete.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;
public class ToyMonkeyControl : MonoBehaviour
{
    public GameObject arrow, hand, model, modelPos, runObj,pin,stetch;
    public Sprite pinSpr;
    public GameObject[] animals, animalParts,arrows;
    public Sprite[] stetchSprs;
    public UnityEvent OnComplete;
    int curStep,count;
    float dist;
    bool isShacking;
    Vector3 startPos;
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
        curAnimal = animals[count];
        arrow.SetPosition(curAnimal);
        arrow.SetActive(true);
        curAnimal.EnableDrag(true);
    }
    public void ShowPopup()
    {
        curAnimal.SetActive(false);
        arrow.SetActive(false);
        this.gameObject.VisibleObj(true);
        // Index 4 is the starting frame, and frames 0 to 3 are used by the drops, so stetchSprs
        // needs at least five sprites.
        stetch.SetSprite(stetchSprs[4], 100, true);
        pin.EnableDrag(true);
        model.SetScale(1); model.SetPosition(modelPos);
        hand.arrowhandAnim(pin, stetch, 1);
    }

    public void BeginDrag(GameObject obj)
    {
        hand.HideHand();
        curObj = obj;
        curObj.setAlpha(0);
        startPos = obj.transform.position;
        runObj.transform.rotation = obj.transform.rotation;
        // The dragged copy always shows pinSpr, whatever sprite the grabbed object has.
        runObj.SetSprite(pinSpr, 100, true);
        runObj.SetActive(true);
    }
    public void Drag()
    {
        runObj.getMousePosition();
    }
    public void EndDrag()
    {
        dist = runObj.getDistance(stetch);
        // A drop counts only within 1 unit of stetch, much tighter than a plain miss, which simply
        // shows the pin again.
        if (dist < 1)
        {
            curObj.setAlpha(1);
            curObj.SetActive(true);
            // curStep picks the frame: the first drop shows stetchSprs[0] and the fourth shows
            // stetchSprs[3].
            stetch.SetSprite(stetchSprs[curStep], 100, true);
            settingMngr.DropSnd();
            curStep++;
            // Four drops finish an animal, and disabling drag stops a fifth drop from starting
            // another move.
            if (curStep >= 4)
            {
                curObj.EnableDrag(false);
                curStep = 0;
                model.moveTo(model,  curAnimal, 2, this.gameObject, "LevelEndCheck");
                model.scaleTo(0.19f, 0.19f, 0.19f, 2);
            }
        }
        else
        {
            curObj.setAlpha(1);
        }
        runObj.SetActive(false);
    }
    
    void LevelEndCheck()
    {
        curAnimal.SetActive(true);
        // Hides the part for the animal just finished, so animalParts needs one entry per animal.
        animalParts[count].SetActive(false);
        count++;
        if (count >= animals.Length)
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
