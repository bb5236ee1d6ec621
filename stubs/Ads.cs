// Stand-in for the two ad SDKs: HeyzapHandler (the rewarded-video bridge) and WelbeVel.Ads.Api
// (IAdvertisement, IAdHandler, WelbeVelManager). One plain object serves both and shows no ad:
// a preload reports a video available on the next frame, as a network answers later, and showing
// one reports it complete.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using WelbeVel.Ads.Api;

namespace WelbeVel.Ads.Api
{
    public interface IAdHandler
    {
        event Action<string> OnBannerAdError, OnBannerAdLoaded;
        event Action<string> OnInterstitialAdAvailable, OnInterstitialAdFetchFailed, OnInterstitialAdHide, OnInterstitialAdShow, OnInterstitialAdShowFailed;
        event Action<string> OnRewardedVideoAdAvailable, OnRewardedVideoAdFetchFailed, OnRewardedVideoAdHide, OnRewardedVideoAdResultComplete, OnRewardedVideoAdShow, OnRewardedVideoAdShowFailed;
    }

    public interface IAdvertisement
    {
        IAdHandler AdHandler { get; }
    }

    public static class WelbeVelManager
    {
        class Advertising : IAdvertisement { public IAdHandler AdHandler { get { return HeyzapHandler.Instance; } } }
        public static IAdvertisement Advertisement { get; } = new Advertising();
    }
}

public class HeyzapHandler : IAdHandler
{
    public static HeyzapHandler Instance { get; } = new HeyzapHandler();

    public event Action<string> OnBannerAdError, OnBannerAdLoaded;
    public event Action<string> OnInterstitialAdAvailable, OnInterstitialAdFetchFailed, OnInterstitialAdHide, OnInterstitialAdShow, OnInterstitialAdShowFailed;
    public event Action<string> OnRewardedVideoAdAvailable, OnRewardedVideoAdFetchFailed, OnRewardedVideoAdHide, OnRewardedVideoAdResultComplete, OnRewardedVideoAdShow, OnRewardedVideoAdShowFailed;
    public event Action<string> OnRewardedVideoAdResultIncomplete;

    /// <summary>The stand-in's own: whether the ad network has a video to give.</summary>
    public bool hasVideo = true;
    bool loaded;
    readonly List<(double asked, bool found)> fetches = new List<(double asked, bool found)>();

    HeyzapHandler() { Engine.Frame += Answer; }

    public void PreloadRewardedVideoAd() { fetches.Add((Engine.now, hasVideo)); }

    /// <summary>At the end of each frame, answers the preloads asked before it began.</summary>
    void Answer(float frameTime)
    {
        foreach (var fetch in fetches.Where(f => f.asked < Engine.now - frameTime / 2).ToList())
        {
            fetches.Remove(fetch);
            loaded = fetch.found;
            Report(fetch.found ? "OnRewardedVideoAdAvailable" : "OnRewardedVideoAdFetchFailed", "rewarded");
        }
    }

    public bool IsRewardedVideoAvailable() { return loaded; }

    public void ShowRewardedVideoAds()
    {
        if (!loaded) { Report("OnRewardedVideoAdShowFailed", "rewarded"); return; }
        loaded = false;
        Report("OnRewardedVideoAdShow", "rewarded");
        Report("OnRewardedVideoAdResultComplete", "rewarded");
        Report("OnRewardedVideoAdHide", "rewarded");
    }

    /// <summary>The stand-in's own: raises the named event as the ad network would.</summary>
    public void Report(string eventName, string adTag)
    {
        var handler = (Action<string>)typeof(HeyzapHandler).GetField(eventName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(this);
        handler?.Invoke(adTag);
    }
}
