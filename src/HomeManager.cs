/*
 * Drives the home flow. The play button swaps Panel[0] for Panel[1] after a short delay, and a
 * clock redraws the current time, date and weekday every frame. While a finger is held on the
 * scanner, a count goes up once per second. Reaching five ticks finishes the scan and shows the
 * next button; releasing earlier shows the no mark and starts the count again.
 */
using UnityEngine;

using UnityEngine.UI;
using System;





public class HomeManager : MonoBehaviour {

	SettingsManager settingMngr;
	public GameObject[] Panel;
	public GameObject Hand;
	public GameObject MachineBtn;
	public GameObject scanner,scan, finger, yes, no;
	public GameObject timeDisp,scanDisp,nextBtn;
	public Text timeDispTxt,dateDispTxt,dayDispTxt,secDispTxt;

	DateTime curTime;
	string date, month, year, hour, min,sec;



	void Start ()
	{
		// Requires an object named SettingPanel with a SettingsManager in the scene.
		settingMngr = GameObject.Find ("SettingPanel").GetComponent<SettingsManager> ();

	}
	
	public void PlayBtnClick()
	{
		Invoke ("showPanel2",0.3f);
	}
	void showPanel2()
	{
		Panel [0].SetActive (false);
		Panel [1].SetActive (true);
		scanner.popUp (0f, 1f, 1.5f);
	}

	void Timer() 
	{
		curTime = DateTime.Now;
		date = curTime.Day.ToString ();
		month = curTime.Month.ToString ();
		year = curTime.Year.ToString ();

		hour = curTime.Hour.ToString ();
		min = curTime.Minute.ToString ();
		sec = curTime.Second.ToString ();

		// Hour and minute are padded to two digits, so 9 and 5 give 09:05; the date parts are not
		// padded.
		if (int.Parse (hour) < 10) {
			hour = "0" + hour;
		}
		if (int.Parse (min) < 10) {
			min = "0" + min;
		}
		timeDispTxt.text = hour + ":" + min;


		dateDispTxt.text = month + "-" + date + "-" + year;
		dayDispTxt.text = curTime.DayOfWeek.ToString().ToUpper();
	}
	private void Update()
	{
		Timer ();
	}



	public void placeFinger () 
	{
		timeDisp.SetActive (false);
		scanDisp.SetActive (true);
		finger.SetActive (true); scan.SetActive (true);
		Hand.SetActive(false);
		// With no initial delay the first tick comes at once, so the fifth tick, which completes
		// the scan, comes about four seconds later.
		InvokeRepeating ("updateCount", 0f, 1f);
		yes.SetActive (false);
		no.SetActive (false);
		settingMngr.PlayParticleSnd (8);
	}
	public void takeFinger()
	{
		finger.SetActive (false); scan.SetActive (false);
		CancelInvoke ("updateCount");
		settingMngr.StopSounds ();
		if (Count >= 5) {
			yes.SetActive (true);
			MachineBtn.SetActive (false);
			nextBtn.SetActive (true);
		}
		else {
			no.SetActive (true);
			// Only a failed attempt resets the count.
			Count = 0;
		}
	}

	int Count;

	void updateCount()
	{
		Count++;
		print (Count);
		if (Count >= 5)
		{
			settingMngr.StopSounds ();
			CancelInvoke ("updateCount");
			MachineBtn.SetActive(false);
			yes.SetActive (true);
			finger.SetActive (false); scan.SetActive (false);
			nextBtn.SetActive (true);
		}
	}
}
