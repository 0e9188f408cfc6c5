/*
 * Boots the game's online services and routes ad and purchase requests. Start checks connectivity:
 * offline it loads local game data and opens NextScene, online it runs server data loading and two
 * plugin initialisations in sequence, while OnDataLoaded and OnPluginInitializationCompleted gate
 * the later stages on the handlers' flags. The Show and Request methods walk provider lists from
 * the server's BaseData as waterfalls, advancing an index and retrying when a provider is not
 * ready, and provider handlers advance the public indexes when a load fails later. lastShown
 * spaces interstitials apart, and ServerDataHandler fetches and parses the two JSON configs that
 * feed these lists.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Purchasing;


public class PluginManager : MonoBehaviour
{
    public string CommonDataURL;
    public string BaseDataURL;
    /// <summary>
    /// Set in Awake; the object survives scene loads, and other handlers reach it through this
    /// field.
    /// </summary>
    public static PluginManager Instance;
    public bool isPotraitGame;
    public string NextScene;
    [HideInInspector]
    public float lastShown;
    [HideInInspector]
    public bool isInternetAvailable;
    /// <summary>
    /// Current positions in the server-supplied provider lists; the public ones are advanced by
    /// provider handlers when a load fails after this class has returned.
    /// </summary>
    int VideoAdIndex;
    int VideoAdsCount;
    int InterstialAdIndex;
    int InterstialAdsCount;
    public int RewardedVideoAdIndex;
    int RewardedVideoAdsCount;
    public string RewardPlacement;
    public int RequestInterstitialIndex;

    void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(this);
    }

    void Update()
    {
        lastShown += Time.deltaTime;
    }

    IEnumerator SequentialTasks()
    {
        // Each step finishes before the next starts, so the server data is loaded before either
        // plugin initialisation begins.
        yield return StartCoroutine(ServerDataHandler.Instance.LoadServerData());
        yield return StartCoroutine(CaltaVoAdHandler.Instance.Initialize());
        yield return StartCoroutine(GooglePlayGamesHandler.Instance.Initialize());
    }

    void Start()
    {
        // The check reports through a callback because a coroutine cannot return a value to its
        // caller.
        StartCoroutine(CheckInternetConnection((isConnected) =>
        {
            isInternetAvailable = isConnected;
            if (isConnected)
            {
                StartCoroutine(SequentialTasks());
            }
            else
            {
                // Offline, no plugin is initialised and isInternetAvailable stays false, so the
                // ad-showing methods below show nothing, and the rewarded one shows a toast
                // instead.
                GameDataHandler.Instance.NoInternetLoadGameData();
                SceneManager.LoadScene(Instance.NextScene);
            }
        }));
    }

    public IEnumerator CheckInternetConnection(Action<bool> action)
    {
        // Any request error counts as offline; the response body is not read.
        WWW www = new WWW("http://google.com");
        yield return www;
        if (www.error != null)
        {
            action(false);
        }
        else
        {
            action(true);
        }
    }

    public void OnPluginInitializationCompleted()
    {
        // Each call checks every flag afresh, so a call made before the last plugin is ready does
        // nothing and only a call made once all are set loads the scene.
        if (AdmobHandler.Instance.isIntialized && CaltaVoAdHandler.Instance.isIntialized && GooglePlayGamesHandler.Instance.isInitialized
            && AdmobHandler.Instance.isIntialized && IronSourceHandler.Instance.isInitialized && UnityAdsHandler.Instance.isIntialized
            && VungleAdHandler.Instance.isInitialized && InappPurchaseHandler.Instance.isIntialized && FacebookHandler.Instance.isInitialized
            && TrackInstallsHandler.Instance.isInitialized)
        {
            // Store-owned ids are merged first so RestorePurchases replays them too.
            LoadPurchasedProducts();
            RestorePurchases();
            SceneManager.LoadScene(Instance.NextScene);
        }
    }

    public void OnDataLoaded()
    {
        // Does nothing until both the server data and the play-games handler report ready; the
        // seven initialisations below then run as separate coroutines at the same time.
        if (ServerDataHandler.Instance.isInitialized && GooglePlayGamesHandler.Instance.isInitialized)
        {
            StartCoroutine(AdmobHandler.Instance.Initialize());
            StartCoroutine(IronSourceHandler.Instance.Initialize());
            StartCoroutine(UnityAdsHandler.Instance.Initialize());
            StartCoroutine(VungleAdHandler.Instance.Initialize());
            StartCoroutine(InappPurchaseHandler.Instance.Initialize());
            StartCoroutine(FacebookHandler.Instance.Initialize());
            StartCoroutine(TrackInstallsHandler.Instance.Inititialize());
        }
    }

    void LoadPurchasedProducts()
    {
        // Adds only ids not already saved, so repeated runs leave no duplicates.
        foreach (string productId in InappPurchaseHandler.Instance.PurchasedNonConsumableProducts)
        {
            if (!GameDataHandler.Instance.GameData.PurchasedNonConsumableProducts.Contains(productId))
            {
                GameDataHandler.Instance.GameData.PurchasedNonConsumableProducts.Add(productId);
            }
        }
    }

    void RestorePurchases()
    {
        // The no-ads flag is derived from the saved id list, then each saved id raises the same
        // success event as a fresh purchase.
        if (GameDataHandler.Instance.GameData.PurchasedNonConsumableProducts.Contains("no ads id"))
        {
            GameDataHandler.Instance.GameData.NoadsPurchased = true;
        }
        for (int i = 0; i < GameDataHandler.Instance.GameData.PurchasedNonConsumableProducts.Count; i++)
        {
            StaticVariables.Instance.InAppSuccessEvent(GameDataHandler.Instance.GameData.PurchasedNonConsumableProducts[i]);
        }
    }

    public void ShowVideoAd(string placementID, int index)
    {
        if (Instance.isInternetAvailable)
        {
            VideoAdIndex = index;
            VideoAdsCount = ServerDataHandler.Instance.BaseData.VideoAds.Count;
            // A provider that is not ready passes to the next entry by recursion. With VideoAds
            // holding UNITY then VUNGLE and neither ready, the calls run index 0, 1, then 2, which
            // is not below the count of 2, so OnNoAdsFound shows the toast.
            if (VideoAdIndex < VideoAdsCount)
            {
                switch (ServerDataHandler.Instance.BaseData.VideoAds[VideoAdIndex])
                {
                    case ADS.VUNGLE:
                        if (VungleAdHandler.Instance.IsAdAvailable(placementID))
                        {
                            VungleAdHandler.Instance.ShowAd(placementID);
                        }
                        else
                        {
                            VideoAdIndex++;
                            ShowVideoAd(placementID, VideoAdIndex);
                        }
                        break;
                    case ADS.UNITY:
                        if (UnityAdsHandler.Instance.IsAdReady(null))
                        {
                            UnityAdsHandler.Instance.ShowVideoAd();
                        }
                        else
                        {
                            VideoAdIndex++;
                            ShowVideoAd(placementID, VideoAdIndex);
                        }
                        break;
                    case ADS.ADMOB:
                        break;
                }
            }
            else
            {
                OnNoAdsFound();
            }
        }
    }

    public void ShowInterstialAd(int index)
    {
        if (Instance.isInternetAvailable)
        {
            InterstialAdIndex = index;
            InterstialAdsCount = ServerDataHandler.Instance.BaseData.InterstitialAds.Count;
            if (InterstialAdIndex < InterstialAdsCount)
            {
                switch (ServerDataHandler.Instance.BaseData.InterstitialAds[InterstialAdIndex])
                {
                    case ADS.VUNGLE:
                        if (VungleAdHandler.Instance.InterstialIsLoaded)
                        {
                            // The flag is cleared before showing so the same load is not shown
                            // twice; it becomes true again only when the Vungle handler reports a
                            // playable load.
                            VungleAdHandler.Instance.InterstialIsLoaded = false;
                            VungleAdHandler.Instance.ShowAd(VungleAdHandler.Instance.SkippableAdPlacementID);
                        }
                        else
                        {
                            InterstialAdIndex++;
                            ShowInterstialAd(InterstialAdIndex);
                        }
                        break;
                    case ADS.UNITY:
                        if (UnityAdsHandler.Instance.IsAdReady(null))
                        {
                            UnityAdsHandler.Instance.ShowVideoAd();
                        }
                        else
                        {
                            InterstialAdIndex++;
                            ShowInterstialAd(InterstialAdIndex);
                        }
                        break;
                    case ADS.ADMOB:
                        if (AdmobHandler.Instance.interstitial.IsLoaded())
                        {
                            AdmobHandler.Instance.ShowInterstialAd();
                        }
                        else
                        {
                            InterstialAdIndex++;
                            ShowInterstialAd(InterstialAdIndex);
                        }
                        break;
                    case ADS.IRONSOURCE:
                        if (IronSourceHandler.Instance.IsInterstitialLoaded())
                        {
                            IronSourceHandler.Instance.ShowInterstitial();
                        }
                        else
                        {
                            InterstialAdIndex++;
                            ShowInterstialAd(InterstialAdIndex);
                        }
                        break;
                }
            }
        }
    }

    public void ShowRewardedVideoAd(int index, string placement)
    {
        if (Instance.isInternetAvailable)
        {
            // The loading indicator opens only on the first attempt; later indexes come from
            // provider handlers retrying after a failed load, and OnRewardVideoShowing or
            // OnNoAdsFound closes it.
            if (index == 0)
            {
                CaltaVoLibHandler.Instance.ShowLoading();
            }
            RewardedVideoAdIndex = index;
            // Saved so MainThreadOnRewardedFinished knows which reward to grant after playback.
            RewardPlacement = placement;
            RewardedVideoAdsCount = ServerDataHandler.Instance.BaseData.RewardVideoAds.Count;
            if (RewardedVideoAdIndex < RewardedVideoAdsCount)
            {
                // These cases do not check readiness here; each provider loads and reports back,
                // and a failure calls this method again with the next index.
                switch (ServerDataHandler.Instance.BaseData.RewardVideoAds[RewardedVideoAdIndex])
                {
                    case ADS.VUNGLE:
                        VungleAdHandler.Instance.ShowRewardedVideo();
                        break;
                    case ADS.UNITY:
                        UnityAdsHandler.Instance.ShowRewardedVideo(UnityAdsHandler.REWARDED_VIDEO);
                        break;
                    case ADS.ADMOB:
                        AdmobHandler.Instance.LoadAndShowRewardVideo(RewardedVideoAdIndex, placement);
                        break;
                    case ADS.IRONSOURCE:
                        IronSourceHandler.Instance.ShowRewardedVideo();
                        break;
                }
            }
            else
            {
                OnNoAdsFound();
            }
        }
        else
        {
            CaltaVoLibHandler.Instance.ShowToast("No Internet Available");
        }
    }

    public void RequestInterstitial(int index = 0)
    {
        // Only ADMOB, IRONSOURCE and VUNGLE entries preload; any other entry is skipped by
        // recursing with the next index, and an index past the list ends the search with no
        // request.
        if (index < ServerDataHandler.Instance.BaseData.InterstitialAds.Count)
        {
            RequestInterstitialIndex = index;
            switch (ServerDataHandler.Instance.BaseData.InterstitialAds[index])
            {
                case ADS.ADMOB:
                    // A provider whose load fails can continue the search by raising
                    // RequestInterstitialIndex and calling this again, as the Vungle handler does.
                    AdmobHandler.Instance.RequestInterstitial(RequestPage.Game_Page);
                    break;
                case ADS.IRONSOURCE:
                    IronSourceHandler.Instance.RequestInterstitial();
                    break;
                case ADS.VUNGLE:
                    VungleAdHandler.Instance.RequestInterstitial();
                    break;
                default:
                    RequestInterstitialIndex++;
                    RequestInterstitial(RequestInterstitialIndex);
                    break;
            }
        }
    }

    public void OnNoAdsFound()
    {
        CaltaVoLibHandler.Instance.DismissLoading();
        CaltaVoLibHandler.Instance.ShowToast("No Ads Found");
    }

    public void onRewardedVideoFinished()
    {
        // The reward is handed to MainThread.Call rather than granted here.
        MainThread.Call(MainThreadOnRewardedFinished);
    }

    public void MainThreadOnRewardedFinished()
    {
        // RewardPlacement is the string given to ShowRewardedVideoAd, and a placement not listed
        // here grants nothing. Resume and DoubleReward act only while their scene objects exist,
        // since an absent or destroyed Unity object tests false.
        switch (RewardPlacement)
        {
            case "Resume":
                if (BelvaBex.GameManager.Instance)
                {
                    BelvaBex.GameManager.Instance.OnResumeSuccess();
                }
                break;
            case "ShopPack":
                StaticVariables.Instance.AddCash(1000, false);
                break;
            case "DoubleReward":
                if (BelvaBex.LevelComplete.Instance)
                {
                    BelvaBex.LevelComplete.Instance.RewardSuccess();
                }
                break;
            case "FreeCash":
                StaticVariables.Instance.AddCash(500, false);
                break;
        }
    }

    public void OnProductPurchased(Product product)
    {
        // Non-consumable ids are saved once, and only when game data is loaded; the success event
        // and analytics run for every purchase, consumables included.
        if (product.definition.type == ProductType.NonConsumable && GameDataHandler.Instance.GameData != null
            && !GameDataHandler.Instance.GameData.PurchasedNonConsumableProducts.Contains(product.definition.id))
        {
            GameDataHandler.Instance.GameData.PurchasedNonConsumableProducts.Add(product.definition.id);
        }
        StaticVariables.Instance.InAppSuccessEvent(product.definition.id);
        AnalyticsHandler.Instance.TrackPurchase(product);
    }

    public void MoreGames(string link = null)
    {
        // The link comes from CommonData; a value containing a dot opens a single app's store
        // page, any other value a publisher search.
        link = ServerDataHandler.Instance.CommonData.MoreGames;
        if (link.Contains("."))
        {
            Application.OpenURL("market://details?id=" + link);
        }
        else
        {
            Application.OpenURL("market://search?q=pub:" + link);
        }
    }

    public void RateUS()
    {
        // Application.identifier is this app's bundle id, so this opens its own store page.
        Application.OpenURL("market://details?id=" + Application.identifier);
    }

    public void ShowMenuAd()
    {
        // The menu ad uses the level-completed delay and the same spacing rule.
        StartCoroutine(ShowLevelCompletedInterstitialAd(0));
    }

    public void ShowLevelFail()
    {
        // The page is recorded for analytics even when offline or when no ad ends up shown.
        AnalyticsHandler.Instance.SetReachedPage(AnalyticsHandler.Page.Level_Failed, StaticVariables.Instance.SelectedLevel);
        StartCoroutine(ShowLevelFailedInterstitialAd(0));
    }

    IEnumerator ShowLevelFailedInterstitialAd(int index = 0)
    {
        if (Instance.isInternetAvailable)
        {
            // The wait comes before the spacing check, and lastShown keeps growing meanwhile: with
            // AdToAdDelay 30, LevelFailedDelay 2 and the last ad 29 seconds ago, lastShown reaches
            // about 31 and the ad is tried.
            yield return new WaitForSeconds(ServerDataHandler.Instance.BaseData.AdsDelay.LevelFailedDelay);
            if (lastShown > ServerDataHandler.Instance.BaseData.AdsDelay.AdToAdDelay)
            {
                // Resetting before the attempt counts it toward spacing even if no provider turns
                // out ready.
                lastShown = 0f;
                ShowInterstialAd(index);
            }
        }
    }

    public void ShowLevelComplete()
    {
        AnalyticsHandler.Instance.SetReachedPage(AnalyticsHandler.Page.Level_Completed, StaticVariables.Instance.SelectedLevel);
        StartCoroutine(ShowLevelCompletedInterstitialAd(0));
    }

    public IEnumerator ShowLevelCompletedInterstitialAd(int index = 0)
    {
        if (Instance.isInternetAvailable)
        {
            yield return new WaitForSeconds(ServerDataHandler.Instance.BaseData.AdsDelay.LevelCompletedDelay);
            if (lastShown > ServerDataHandler.Instance.BaseData.AdsDelay.AdToAdDelay)
            {
                lastShown = 0f;
                ShowInterstialAd(index);
            }
        }
    }

    public void OnRewardVideoShowing()
    {
        // Called by a provider as its rewarded video starts, closing the indicator that
        // ShowRewardedVideoAd opened.
        CaltaVoLibHandler.Instance.DismissLoading();
    }

    public void OnPromoCodeSuccess(int gift)
    {
        CaltaVoLibHandler.Instance.ShowToast("Promo Code Applied Successfully..!");
        StaticVariables.Instance.AddCash(gift, false);
    }
}

/// <summary>
/// Both data classes are filled by JsonUtility, which matches JSON keys to these public field
/// names.
/// </summary>
[Serializable]
public class CommonData
{
    public MenuAd MenuAd;
    public Discount Discount;
    public ExitPage ExitPage;
    public string MoreGames;
    public MiniMoreGames MiniMoreGames;
}

[Serializable]
public class BaseData
{
    /// <summary>
    /// Each ADS list is read in order as a provider waterfall by the Show and Request methods.
    /// </summary>
    public List<ADS> MenuAds;
    public List<ADS> VideoAds;
    public List<ADS> RewardVideoAds;
    public List<ADS> InterstitialAds;
    public Promo Promo;
    public Share Share;
    public RatePopUp RatePopUp;
    public SharePopUp SharePopUp;
    public AdsDelay AdsDelay;
    public bool isBannerAdAvailable;
}

public class ServerDataHandler : MonoBehaviour
{
    public CommonData CommonData;
    public BaseData BaseData;
    public bool isInitialized;
    public static ServerDataHandler Instance;

    void Start()
    {

    }

    void Awake()
    {
        Instance = this;
    }

    public IEnumerator LoadServerData()
    {
        // The two downloads run one after the other; a failed download leaves that field with its
        // previous value instead of replacing it.
        WWW www = new WWW(PluginManager.Instance.CommonDataURL);
        yield return www;
        if (www.error ==null)
        {
            CommonData = JsonUtility.FromJson<CommonData>(www.text);
        }

        www = new WWW(PluginManager.Instance.BaseDataURL);
        yield return www;
        if (www.error == null)
        {
            BaseData = JsonUtility.FromJson<BaseData>(www.text);
        }

        // After one more frame the handler marks itself ready and notifies PluginManager, which
        // starts the ad plugins only if the play-games handler is also ready.
        yield return null;
        isInitialized = true;
        PluginManager.Instance.OnDataLoaded();
        CaltaVoLibHandler.Instance.LoadWebView();
        // Seeding lastShown with the full spacing lets the first interstitial pass the
        // strictly-greater check once the next frame adds to it.
        PluginManager.Instance.lastShown = BaseData.AdsDelay.AdToAdDelay;
    }
}
