/*
 * Keeps a row of rewardLength ad-locked items. Their unlock state is stored as a string of 0 and 1
 * characters under the rewardName preference. Start names each button RewardBtn-i, can shift each
 * button onto its object, and writes all zeros to the preference if it is empty. checkReward then
 * shows the button and locks dragging for each 0, and does the reverse for each 1. Tapping a
 * button records its index and opens a prompt when an ad is available; a completed video unlocks
 * that index, rewrites the string and re-subscribes to the ad events.
 */
using UnityEngine;

using System;




public class RewardManager : MonoBehaviour
{
	public GameObject[] rewardBtns, rewardObjs;
	public GameObject curRewardBtn, adPop1, adPop2;
	public ParticleSystem rewardPart;
	public string rewardName, rewardDefault;
	public int rewardLength;
	int curRewardId, sInd;
	bool isAvailable;
	string[] levelsComplete;

	public bool isTesting, resetAll, rewardOnStart, alignWithObj;

	public Rect BtnOffset;
    // Use this for initialization
    void Start()
    {
		rewardDefault = string.Empty;
		for (int i = 0; i < rewardLength; i++)
        {
			// A rewardLength of 3 gives the default string 000.
			rewardDefault += "0";
			rewardBtns [i].name = "RewardBtn-" + i;
			if (alignWithObj)
			{
				// Only BtnOffset's x and y are used, as a shift from the object's position.
				rewardBtns [i].SetPosition (rewardObjs [i]);
				Vector3 pos = rewardBtns [i].GetPosition ();
				rewardBtns [i].SetPosition (pos.x + BtnOffset.x, pos.y+BtnOffset.y, pos.z);
			}
		}
		levelsComplete = new string[rewardLength];
		if (resetAll)
		{
			// This runs before the default string is written, so a reset starts every item locked.
			PlayerPrefs.DeleteAll ();
		}


		// Test mode treats an ad as available from the start and, in closeAndPlayAd, grants the
		// reward without showing an ad.
		if(isTesting)
		{
			isAvailable = true;
		}
		if (PlayerPrefs.GetString (rewardName) == string.Empty) 
		{
			PlayerPrefs.SetString (rewardName, rewardDefault);
		}
		if (rewardOnStart)
		{
			checkReward ();
		}
    }



	void checkReward()
    {
		string ss = PlayerPrefs.GetString (rewardName);
		if(isTesting)
			print ("Start Check: " + ss);

		for (int i = 0; i < levelsComplete.Length; i++)
		{
			levelsComplete [i] = ss [i].ToString ();
		}


		for (int i = 0; i < levelsComplete.Length; i++)
		{
			if (levelsComplete [i] == "1") {
				rewardBtns [i].SetActive (false);
				rewardObjs [i].EnableDrag (true);
			} else {
				rewardBtns [i].SetActive (true);
				rewardObjs [i].EnableDrag (false);
			}
		}
    }

	public void rewardAdClick (GameObject rew)
	{
		if (isAvailable)
		{
			adPop1.SetActive (true);

			string[] ss = rew.name.Split (new char[]{ '-' });
			// Relies on the RewardBtn-i name set in Start; the text after the hyphen is the item
			// index.
			curRewardId = int.Parse (ss [1]);
			curRewardBtn = rew;
		}
		else 
		{
			adPop2.SetActive (true);
		}
	}

	public void closeAndPlayAd()
	{
		adPop1.SetActive (false);
		if (isTesting)
		{
			onVideoComplete ("hi");
		}
		else 
		{
		ShowRewardedAd ();
		}
	}

	public void videoAvailable(string tag)
	{
		isAvailable = true;
	}

	public void onVideoComplete(string tag)
	{
		curRewardBtn.VisibleObj (false);
		rewardPart.gameObject.SetPosition (curRewardBtn);
		rewardPart.Play ();
		rewardObjs [curRewardId].EnableDrag (true);
		levelsComplete [curRewardId] = "1";
		string s = string.Empty;
		for (int i = 0; i < levelsComplete.Length; i++) {
			// An entry is null only if checkReward never filled the array, and then the stored
			// character at that index is kept. With 000 stored and index 1 rewarded, the result is
			// 0, then 1, then 0, so 010 is written.
			s += levelsComplete [i] ?? PlayerPrefs.GetString (rewardName) [i].ToString ();
		}
			
		PlayerPrefs.SetString (rewardName, s);
		if (isTesting)
			print ("End Check: " + s);
		// Unsubscribing and then subscribing again keeps one handler per event and preloads the
		// next video.
		OnDisable ();
		OnEnable ();
	}

    void OnEnable()
    {
		HeyzapHandler.Instance.OnRewardedVideoAdResultComplete += RewardedVideoAdResultComplete;
		HeyzapHandler.Instance.OnRewardedVideoAdResultIncomplete += RewardedVideoAdResultIncomplete;
		HeyzapHandler.Instance.OnRewardedVideoAdAvailable += RewardedVideoAdAvailable;
		HeyzapHandler.Instance.OnRewardedVideoAdFetchFailed += RewardedVideoAdFetchFailed;
		HeyzapHandler.Instance.OnRewardedVideoAdShowFailed += RewardedVideoAdShowFailed;
		HeyzapHandler.Instance.PreloadRewardedVideoAd ();
    }

    void OnDisable()
    {
		HeyzapHandler.Instance.OnRewardedVideoAdResultComplete -= RewardedVideoAdResultComplete;
		HeyzapHandler.Instance.OnRewardedVideoAdResultIncomplete -= RewardedVideoAdResultIncomplete;
		HeyzapHandler.Instance.OnRewardedVideoAdAvailable -= RewardedVideoAdAvailable;
		HeyzapHandler.Instance.OnRewardedVideoAdFetchFailed -= RewardedVideoAdFetchFailed;
		HeyzapHandler.Instance.OnRewardedVideoAdShowFailed -= RewardedVideoAdShowFailed;
    }

    public void ShowRewardedAd()
    {
		Debug.Log ("RewardAd - ShowRewardedAd - Begin");
		HeyzapHandler.Instance.ShowRewardedVideoAds ();
    }

	private void RewardedVideoAdResultComplete(string adTag){
		Debug.Log("RewardAd - RewardedVideoAdResultComplete - adTag " + adTag);
		onVideoComplete (adTag);
	}

	private void RewardedVideoAdResultIncomplete(string adTag){
		Debug.Log("RewardAd - RewardedVideoAdResultIncomplete - adTag " + adTag);
	}

	private void RewardedVideoAdAvailable(string adTag){
		Debug.Log("RewardAd - RewardedVideoAdAvailable - adTag " + adTag);
		videoAvailable (adTag);
	}

	private void RewardedVideoAdFetchFailed(string adTag){
		Debug.Log("RewardAd - RewardedVideoAdFetchFailed - adTag " + adTag);
	}

	private void RewardedVideoAdShowFailed(string adTag){
		Debug.Log("RewardAd - RewardedVideoAdShowFailed - adTag " + adTag);
	}
}
