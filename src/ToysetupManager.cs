/*
 * Runs a list of UnityEvent steps in order. Start invokes the step at curStep, and each
 * GotoNextStep call invokes the next step until the list runs out, which calls levelEnd.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
public class ToysetupManager : MonoBehaviour
{
    public GameObject nextBtn, moreBtn, arrow, hand,hAd;
    /// <summary>
    /// Public, so a value set in the Inspector chooses the first step Start invokes.
    /// </summary>
    public int curStep;
    public UnityEvent[] Steps;
    SettingsManager settingMngr;
    // Start is called before the first frame update
    void Start()
    {
        settingMngr = GameObject.Find("SettingPanel").GetComponent<SettingsManager>();
        Steps[curStep].Invoke();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void GotoNextStep()
    {
        curStep++;
        // Calls made after the last step keep incrementing curStep and run levelEnd again each
        // time.
        if (curStep >= Steps.Length)
        {
            levelEnd();
        }
        else
        {
            Steps[curStep].Invoke();
        }
    }

    void levelEnd()
    {
        // Index 1 of the shared completion flags records this level as done.
        CommonManager.isMenuStepComplete[1] = true;
        nextBtn.SetActive(true);
        moreBtn.SetActive(true);
        hAd.SetActive(true);
        settingMngr.LevelFinishSnd();
    }
}
