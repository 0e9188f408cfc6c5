// Stand-in for the Unity Ads plugin: initialises and reports back, shows videos and rewarded videos as printed lines.
using System.Collections;
using UnityEngine;

public class UnityAdsHandler : MonoBehaviour
{
    public const string REWARDED_VIDEO = "rewardedVideo";
    public static UnityAdsHandler Instance;
    public bool isIntialized;
    /// <summary>Whether the network has an ad to give.</summary>
    public bool HasFill = true;

    void Awake()
    {
        Instance = this;
    }

    public IEnumerator Initialize()
    {
        yield return null;
        isIntialized = true;
        Engine.Print("unityads: initialized");
        PluginManager.Instance.OnPluginInitializationCompleted();
    }

    public bool IsAdReady(string placementId)
    {
        return isIntialized && HasFill;
    }

    public void ShowVideoAd()
    {
        Engine.Print("ad: unityads video shown");
    }

    public void ShowRewardedVideo(string placementId)
    {
        if (!IsAdReady(placementId))
        {
            PluginManager.Instance.RewardedVideoAdIndex++;
            PluginManager.Instance.ShowRewardedVideoAd(PluginManager.Instance.RewardedVideoAdIndex, PluginManager.Instance.RewardPlacement);
            return;
        }
        PluginManager.Instance.OnRewardVideoShowing();
        Engine.Print("ad: unityads rewarded video shown");
        PluginManager.Instance.onRewardedVideoFinished();
    }
}
