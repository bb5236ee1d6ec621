/*
 * Logs every ad event to the Unity console. On Start it takes the shared ad handler once and
 * attaches a logging handler to each banner, interstitial and rewarded video event, prefixing each
 * message with the event's name.
 */
using UnityEngine;
using WelbeVel.Ads.Api;

namespace WelbeVel.Ads.Debugging
{
    public class AdHandlerDebugger : MonoBehaviour
    {
        private void Start()
        {
            // The handler is read once, so events are logged only for the handler present when
            // Start runs.
            IAdHandler adHandler = WelbeVelManager.Advertisement.AdHandler;
            SubscribeBannerEvents(adHandler);
            SubscribeInterstitialEvents(adHandler);
            SubscribeRewardedVideoEvents(adHandler);
        }

        /// <summary>
        /// Two banner events are covered, one for errors and one for loads, each logging the event
        /// name followed by the passed message.
        /// </summary>
        private void SubscribeBannerEvents(IAdHandler adHandler)
        {
            adHandler.OnBannerAdError         += (mssg) => Debug.Log("OnBannerAdError " + mssg);
            adHandler.OnBannerAdLoaded        += (mssg) => Debug.Log("OnBannerAdLoaded " + mssg);
        }

        /// <summary>
        /// Five interstitial events cover availability, fetch failure, show, show failure and hide.
        /// </summary>
        private void SubscribeInterstitialEvents(IAdHandler adHandler)
        {
            adHandler.OnInterstitialAdAvailable        += (mssg) => Debug.Log("OnInterstitialAdAvailable " + mssg);
            adHandler.OnInterstitialAdFetchFailed      += (mssg) => Debug.Log("OnInterstitialAdFetchFailed " + mssg);
            adHandler.OnInterstitialAdHide             += (mssg) => Debug.Log("OnInterstitialAdHide " + mssg);
            adHandler.OnInterstitialAdShow             += (mssg) => Debug.Log("OnInterstitialAdShow " + mssg);
            adHandler.OnInterstitialAdShowFailed       += (mssg) => Debug.Log("OnInterstitialAdShowFailed " + mssg);
        }

        /// <summary>
        /// Six rewarded video events cover the same cases as interstitials plus the result-complete
        /// event.
        /// </summary>
        private void SubscribeRewardedVideoEvents(IAdHandler adHandler)
        {
            adHandler.OnRewardedVideoAdAvailable       += (mssg) => Debug.Log("OnRewardedVideoAdAvailable " + mssg);
            adHandler.OnRewardedVideoAdFetchFailed     += (mssg) => Debug.Log("OnRewardedVideoAdFetchFailed " + mssg);
            adHandler.OnRewardedVideoAdHide            += (mssg) => Debug.Log("OnRewardedVideoAdHide " + mssg);
            // Logs the reward result message that arrives with the result-complete event.
            adHandler.OnRewardedVideoAdResultComplete  += (mssg) => Debug.Log("OnRewardedVideoAdResultComplete " + mssg);
            adHandler.OnRewardedVideoAdShow            += (mssg) => Debug.Log("OnRewardedVideoAdShow " + mssg);
            adHandler.OnRewardedVideoAdShowFailed      += (mssg) => Debug.Log("OnRewardedVideoAdShowFailed " + mssg);
        }
    }
}
