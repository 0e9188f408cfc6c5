/*
 * Wraps the SDK's static Vungle API for a rewarded and a skippable placement. Initialize registers
 * both ids, LoadAd requests a placement and OnAdPlayableEvent decides what follows: it plays a
 * ready rewarded video, or on failure advances PluginManager's interstitial or rewarded waterfall.
 * ShowAd plays a placement and passes the reward to PluginManager only after a completed rewarded
 * view.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class VungleAdHandler : MonoBehaviour
{
    public static VungleAdHandler Instance;
    public string RewardedVideoPlacementID;
    public string SkippableAdPlacementID;
    [HideInInspector]
    public bool isInitialized;
    public string appID;
    public bool InterstialIsLoaded;
    /// <summary>
    /// Placements waiting for a playable answer; as a set, loading a placement twice adds it once,
    /// and a single answer clears it.
    /// </summary>
    HashSet<string> loadingPlacements = new HashSet<string>();
    void Awake()
    {
        Instance = this;
    }

    public IEnumerator Initialize()
    {
        Vungle.onInitializeEvent += OnInitializeEvent;
        Vungle.init(appID, new string[] { RewardedVideoPlacementID, SkippableAdPlacementID });
        yield return null;
    }

    public void OnInitializeEvent()
    {
        // Unsubscribed on the first call so initialisation completes once.
        Vungle.onInitializeEvent -= OnInitializeEvent;
        isInitialized = true;
        PluginManager.Instance.OnPluginInitializationCompleted();
    }

    public void RequestInterstitial()
    {
        // Skipped offline or after the no-ads purchase, and a placement that already holds an ad
        // is not loaded again.
        if (PluginManager.Instance.isInternetAvailable && !GameDataHandler.Instance.GameData.NoadsPurchased)
        {
            if (!Vungle.isAdvertAvailable(SkippableAdPlacementID))
                LoadAd(SkippableAdPlacementID);
        }
    }

    public void ShowRewardedVideo()
    {
        // Only starts the load; playback begins in OnAdPlayableEvent once the placement reports
        // playable.
        LoadAd(RewardedVideoPlacementID);
    }

    public void LoadAd(string placementID)
    {
        // Subscribed once while any load waits for its answer.
        if (loadingPlacements.Count == 0)
        {
            Vungle.adPlayableEvent += OnAdPlayableEvent;
        }
        loadingPlacements.Add(placementID);
        Vungle.loadAd(placementID);
    }

    void OnAdPlayableEvent(string placementID, bool playable)
    {
        // Only a placement that is loading is answered, and the others still wait for theirs.
        if (!loadingPlacements.Remove(placementID))
        {
            return;
        }
        if (loadingPlacements.Count == 0)
        {
            Vungle.adPlayableEvent -= OnAdPlayableEvent;
        }
        if (placementID.Equals(SkippableAdPlacementID))
        {
            if (!playable)
            {
                // A failed interstitial load continues PluginManager's request search with the
                // next provider.
                PluginManager.Instance.RequestInterstitialIndex++;
                PluginManager.Instance.RequestInterstitial(PluginManager.Instance.RequestInterstitialIndex);
            }
            // Read by PluginManager.ShowInterstialAd, which clears it when it plays the ad.
            InterstialIsLoaded = playable;
        }
        else if (placementID.Equals(RewardedVideoPlacementID))
        {
            if (playable)
            {
                PluginManager.Instance.OnRewardVideoShowing();
                ShowAd(RewardedVideoPlacementID);
            }
            else
            {
                // A failed rewarded load tries the next rewarded provider, or shows the no-ads
                // toast once the list runs out.
                PluginManager.Instance.RewardedVideoAdIndex++;
                PluginManager.Instance.ShowRewardedVideoAd(PluginManager.Instance.RewardedVideoAdIndex, PluginManager.Instance.RewardPlacement);
            }
        }
    }

    public void ShowAd(string placementID)
    {
        // Subscribed for each play and removed on the next finish, so the reward goes only to a
        // completed view of the rewarded placement.
        Vungle.onAdFinishedEvent += OnAdFinishedEvent;
        Vungle.playAd(placementID);
    }

    public bool IsAdAvailable(string placementID)
    {
        return Vungle.isAdvertAvailable(placementID);
    }

    void OnAdFinishedEvent(string placementID, AdFinishedEventArgs args)
    {
        Vungle.onAdFinishedEvent -= OnAdFinishedEvent;
        if (args.IsCompletedView && placementID.Equals(RewardedVideoPlacementID))
            PluginManager.Instance.onRewardedVideoFinished();
    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            Vungle.onPause();
        }
        else
        {
            Vungle.onResume();
        }
    }
}
