// Stand-in for the AdMob ads plugin: initialises and reports back, shows interstitials, rewarded videos and banners as printed lines.
using System.Collections;
using UnityEngine;

/// <summary>
/// Results go back to PluginManager at once: with no fill, a rewarded request passes on to ad index
/// + 1; otherwise the video shows and finishes in the same call.
/// </summary>
public class AdmobHandler : MonoBehaviour
{
    public static AdmobHandler Instance;
    public bool isIntialized;
    /// <summary>Whether the network has an ad to give.</summary>
    public bool HasFill = true;
    public InterstitialAd interstitial = new InterstitialAd();

    public class InterstitialAd
    {
        public bool loaded;

        public bool IsLoaded()
        {
            return loaded;
        }
    }

    void Awake()
    {
        Instance = this;
    }

    public IEnumerator Initialize()
    {
        yield return null;
        isIntialized = true;
        Engine.Print("admob: initialized");
        PluginManager.Instance.OnPluginInitializationCompleted();
    }

    public void RequestInterstitial(RequestPage page)
    {
        interstitial.loaded = HasFill;
    }

    public void ShowInterstialAd()
    {
        interstitial.loaded = false;
        Engine.Print("ad: admob interstitial shown");
    }

    public void LoadAndShowRewardVideo(int index, string placement)
    {
        if (!HasFill)
        {
            PluginManager.Instance.ShowRewardedVideoAd(index + 1, placement);
            return;
        }
        PluginManager.Instance.OnRewardVideoShowing();
        Engine.Print("ad: admob rewarded video shown");
        PluginManager.Instance.onRewardedVideoFinished();
    }

    public void ShowBannerView()
    {
        Engine.Print("ad: admob banner shown");
    }

    public void HideBannerView()
    {
        Engine.Print("ad: admob banner hidden");
    }
}
