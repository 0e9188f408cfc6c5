// Stand-in for the ironSource ads plugin: initialises and reports back, shows interstitials and rewarded videos as printed lines.
using System.Collections;
using UnityEngine;

/// <summary>
/// With no fill, a rewarded request moves PluginManager to its next ad index and retries with the
/// same placement; otherwise the video shows and finishes in one call.
/// </summary>
public class IronSourceHandler : MonoBehaviour
{
    public static IronSourceHandler Instance;
    public bool isInitialized;
    /// <summary>Whether the network has an ad to give.</summary>
    public bool HasFill = true;
    bool interstitialLoaded;

    void Awake()
    {
        Instance = this;
    }

    public IEnumerator Initialize()
    {
        yield return null;
        isInitialized = true;
        Engine.Print("ironsource: initialized");
        PluginManager.Instance.OnPluginInitializationCompleted();
    }

    public void RequestInterstitial()
    {
        interstitialLoaded = HasFill;
    }

    public bool IsInterstitialLoaded()
    {
        return interstitialLoaded;
    }

    public void ShowInterstitial()
    {
        interstitialLoaded = false;
        Engine.Print("ad: ironsource interstitial shown");
    }

    public void ShowRewardedVideo()
    {
        if (!HasFill)
        {
            PluginManager.Instance.RewardedVideoAdIndex++;
            PluginManager.Instance.ShowRewardedVideoAd(PluginManager.Instance.RewardedVideoAdIndex, PluginManager.Instance.RewardPlacement);
            return;
        }
        PluginManager.Instance.OnRewardVideoShowing();
        Engine.Print("ad: ironsource rewarded video shown");
        PluginManager.Instance.onRewardedVideoFinished();
    }
}
