/*
 * Runs a 30-second donut-eating contest between three seats. Seat 1 is the player's, with its
 * donut draggable, and seats 0 and 2 eat on repeating timers. eatDonut advances a bite sprite for
 * a seat and counts a whole donut on every sixth bite. When the timer runs out, eating stops,
 * checkWinner ranks the seats by donut count and stores their character indices in
 * CommonManager.winnersOrder, and the end buttons appear.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UnityEngine.UI;

public class EatCompetition : MonoBehaviour
{
    SettingsManager settingMngr;

    public GameObject[] chars, donut;
    public GameObject[] countBar;
    public GameObject[] Eye;
    public GameObject timeBar, nextBtn, moreBtn, AD, popup;
    public Sprite[] charSpr;
    public Sprite[] donutSpr;
    public Text[] countTxt;
    public Text timeTxt;
    public List<int> donutCount = new List<int>();

    /// <summary>
    /// Maps each seat to a character index, filled in Start by GenerateRandArray.
    /// </summary>
    public int[] charNo = new int[3];
    public int[] WinnerOrder = new int[3];

    int[] eatCount = new int[3];
    int sec = 30;

    void Start()
    {
        settingMngr = GameObject.Find("SettingPanel").GetComponent<SettingsManager>(); 
        charNo.GenerateRandArray(charNo.Length);
        setCharInchair();
        donut[1].EnableDrag(false);
        timeBar.SetActive(false);
    }
    public void StartEating()
    {
        popup.popUp(1, 0, 1);
        timeBar.SetActive(true);
        donut[1].EnableDrag(true);
        // Each repeat interval is drawn once per StartEating and then stays fixed: seat 0 waits
        // 0.3 to 1 s and seat 2 waits 0.3 to 0.5 s.
        InvokeRepeating("AIEat0", 0.3f, Random.Range(0.3f, 1f));
        InvokeRepeating("AIEat2", 0.8f, Random.Range(0.3f, 0.5f));
        InvokeRepeating("timer", 0f, 1f);
        
    }
    void setCharInchair()
    {
        for(int i = 0; i < chars.Length; i++)
        {
            chars[i].SetSprite(charSpr[charNo[i]], 100, true);
            // Eye holds three entries per seat, so seat 2 with character 1 uses Eye[7].
            Eye[(i * 3) + charNo[i]].SetActive(true);
        }
    }
    public void eatDonut(int n)
    {
        eatCount[n]++;
        // Bites 1 to 5 select sprites 1 to 5, and the sixth call resets to 0, adds a donut and
        // shows sprite 0 again.
        if(eatCount[n] < 6)
        {
            donut[n].SetSprite(donutSpr[eatCount[n]], 100, true);
        }
        else
        {
            eatCount[n] = 0;
            countBar[n].SetActive(true);
            donutCount[n]++;
            countTxt[n].text = donutCount[n].ToString();
            donut[n].SetSprite(donutSpr[eatCount[n]], 100, true);
        }
    }
    void AIEat0()
    {
        eatDonut(0);
    }
    void AIEat2()
    {
        eatDonut(2);
    }
    void timer()
    {
        // The value is shown before it is decremented, so 30 down to 0 appear, and the contest
        // ends on the tick that shows 0.
        timeTxt.text = sec.ToString();
        sec--;
        if(sec < 0)
        {
            donut[1].EnableDrag(false);
            CancelInvoke("timer");
            CancelInvoke("AIEat0");
            CancelInvoke("AIEat2"); 
            timeBar.SetActive(false);
            checkWinner();
            LevelEnd();
        }
    }

    void checkWinner()
    {
        int c1 = donutCount[0];
        int c2 = donutCount[1];
        int c3 = donutCount[2];

        int maxVal = Mathf.Max(new int[] { c1, c2, c3 });
        int minVal = Mathf.Min(new int[] { c1, c2, c3 });
        
        // Ranked seats are marked 999 so later IndexOf calls skip them, and the unmarked seat
        // becomes second; counts [2,5,3] give WinnerOrder {1,2,0}, and ties go to the lowest
        // index. donutCount is overwritten in the process.
        WinnerOrder[0] = donutCount.IndexOf(maxVal);
        donutCount[donutCount.IndexOf(maxVal)] = 999;
        WinnerOrder[2] = donutCount.IndexOf(minVal);
        donutCount[donutCount.IndexOf(minVal)] = 999;
        for(int i = 0; i < donutCount.Count; i++)
        {
          if(donutCount[i] != 999)
          {
              WinnerOrder[1] = i;
          }
        }
        // Converts seat numbers into the character indices seated there.
        for (int g = 0; g < CommonManager.winnersOrder.Length; g++)
        {
            CommonManager.winnersOrder[g] = charNo[WinnerOrder[g]];
        }
    }

    void LevelEnd()
    {
        if (AD != null)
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
