/*
 * Forwards the rewarded-video events of the ad handler singleton to three UnityEvents set in the
 * inspector. A completed video raises OnComplete and an available video raises OnAvailable. An
 * incomplete video, a fetch failure, a show failure or a missing handler each raise OnNotReady.
 * Handlers are attached on enable and detached on disable, and each use of the singleton is
 * skipped when it is null.
 */
using UnityEngine;
using UnityEngine.Events;

public class VideoAdsManager : MonoBehaviour
{

    public UnityEvent OnComplete;
    public UnityEvent OnNotReady;
    public UnityEvent OnAvailable;

    // Use this for initialization
    void Start ()
    {
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    void OnEnable()
    {
		if (HeyzapHandler.Instance != null)
		{
		HeyzapHandler.Instance.OnRewardedVideoAdResultComplete += RewardedVideoAdResultComplete;
			HeyzapHandler.Instance.OnRewardedVideoAdResultIncomplete += RewardedVideoAdResultIncomplete;
			HeyzapHandler.Instance.OnRewardedVideoAdAvailable += RewardedVideoAdAvailable;
			HeyzapHandler.Instance.OnRewardedVideoAdFetchFailed += RewardedVideoAdFetchFailed;
			HeyzapHandler.Instance.OnRewardedVideoAdShowFailed += RewardedVideoAdShowFailed;
		
			// Each enable also asks for a video to be preloaded.
			HeyzapHandler.Instance.PreloadRewardedVideoAd ();
		}
    }

    void OnDisable()
    {
		if( HeyzapHandler.Instance != null )
		{
			HeyzapHandler.Instance.OnRewardedVideoAdResultComplete -= RewardedVideoAdResultComplete;
			HeyzapHandler.Instance.OnRewardedVideoAdResultIncomplete -= RewardedVideoAdResultIncomplete;
			HeyzapHandler.Instance.OnRewardedVideoAdAvailable -= RewardedVideoAdAvailable;
			HeyzapHandler.Instance.OnRewardedVideoAdFetchFailed -= RewardedVideoAdFetchFailed;
			HeyzapHandler.Instance.OnRewardedVideoAdShowFailed -= RewardedVideoAdShowFailed;
		}
    }

    public void ShowRewardedAd()
    {
		Debug.Log ("RewardAd - ShowRewardedAd - Begin");
		if( HeyzapHandler.Instance == null )
		{
			Debug.Log ("RewardAd - ShowRewardedAd - HeyzapHandler Instance = null");
			// Callers get the same not-ready signal as for a failed show, so one listener covers
			// both cases.
			OnNotReady.Invoke ();
			return;
		}
		Debug.Log ("RewardAd - ShowRewardedAd - End");
		HeyzapHandler.Instance.ShowRewardedVideoAds ();
    }


    public bool IsAvailable()
    {
		// Returns false instead of throwing when no handler instance exists.
		return HeyzapHandler.Instance != null ? HeyzapHandler.Instance.IsRewardedVideoAvailable () : false ;
	}

	private void RewardedVideoAdResultComplete(string adTag){
		Debug.Log("RewardAd - RewardedVideoAdResultComplete - adTag " + adTag);
		OnComplete.Invoke ();
	}

	private void RewardedVideoAdResultIncomplete(string adTag){
		Debug.Log("RewardAd - RewardedVideoAdResultIncomplete - adTag " + adTag);
		// A video closed before it finishes is treated like an unavailable one, so no completion
		// event fires.
		OnNotReady.Invoke ();
	}

	private void RewardedVideoAdAvailable(string adTag){
		Debug.Log("RewardAd - RewardedVideoAdAvailable - adTag " + adTag);
		OnAvailable.Invoke ();
	}

	private void RewardedVideoAdFetchFailed(string adTag){
		Debug.Log("RewardAd - RewardedVideoAdFetchFailed - adTag " + adTag);
		OnNotReady.Invoke ();
	}

	private void RewardedVideoAdShowFailed(string adTag){
		Debug.Log("RewardAd - RewardedVideoAdShowFailed - adTag " + adTag);
		OnNotReady.Invoke ();
	}
}
