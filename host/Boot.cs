// The Boot scene: one persistent object with the plugin manager, the game's data holders and the plugin stand-ins.
using UnityEngine;

public static class Boot
{
    /// <summary>Where the game fetches its config; reached only through the proxy that http_proxy names.</summary>
    public const string ConfigHost = "http://config.dinorampage.example/";

    public static void Register()
    {
        Engine.RegisterScene("Boot", Build);
    }

    static void Build()
    {
        GameObject boot = new GameObject("Boot");
        PluginManager plugins = boot.AddComponent<PluginManager>();
        plugins.NextScene = SceneNames.Menu;
        plugins.CommonDataURL = ConfigHost + "CommonData.json";
        plugins.BaseDataURL = ConfigHost + "BaseData.json";
        boot.AddComponent<ServerDataHandler>();
        boot.AddComponent<StaticVariables>();
        boot.AddComponent<GameDataHandler>();
        boot.AddComponent<MainThread>();
        boot.AddComponent<AnalyticsHandler>();
        boot.AddComponent<UnityAnalyticsHandler>();
        VungleAdHandler vungle = boot.AddComponent<VungleAdHandler>();
        vungle.appID = "vungle-app";
        vungle.RewardedVideoPlacementID = "REWARDED";
        vungle.SkippableAdPlacementID = "SKIPPABLE";
        boot.AddComponent<AdmobHandler>();
        boot.AddComponent<IronSourceHandler>();
        boot.AddComponent<UnityAdsHandler>();
        boot.AddComponent<CaltaVoAdHandler>();
        boot.AddComponent<CaltaVoLibHandler>();
        BigCodeLibHandler bigCode = boot.AddComponent<BigCodeLibHandler>();
        bigCode.PromoCode = "DINO5000";
        bigCode.PromoGift = 5000;
        boot.AddComponent<FacebookHandler>();
        boot.AddComponent<GooglePlayGamesHandler>();
        boot.AddComponent<InappPurchaseHandler>();
        boot.AddComponent<TrackInstallsHandler>();
    }
}
