/*
 * Each test starts the game through GameRun, drives it with host commands or direct calls on the
 * singletons, and checks the printed lines and the live GameData. Offline runs get no internet and
 * a fresh save, and online runs read the config server's data, including the ad order and delays.
 * Buy and Reward note the line count before their call, so they return only what that call
 * printed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class BootTests
{
    [Fact]
    public void OfflineBootOpensTheMenu()
    {
        using (GameRun game = new GameRun())
        {
            game.Do("wait 1");
            Assert.Equal(new[] { "scene: Boot", "scene: Menu" }, game.Lines.FindAll(l => l.StartsWith("scene:")));
            Assert.False(PluginManager.Instance.isInternetAvailable);
            Assert.Equal(1, game.Data.UnlockedLevel);
        }
    }

    [Fact]
    public void OnlineBootLoadsConfigInitialisesPluginsAndRestoresPurchases()
    {
        string folder = Directory.CreateTempSubdirectory("dino-save").FullName;
        // The save file exists before GameRun starts, so the boot restores the purchase that the
        // NoadsPurchased check below relies on.
        File.WriteAllText(Path.Combine(folder, "GameData.json"), "{\"PurchasedNonConsumableProducts\":[\"no ads id\"]}");
        using (GameRun game = new GameRun(online: true, saveFolder: folder))
        {
            game.Do("wait 1");
            Assert.Equal(new[] { "scene: Boot", "scene: Menu" }, game.Lines.FindAll(l => l.StartsWith("scene:")));
            foreach (string plugin in new[] { "caltavoads", "googleplay", "vungle", "admob", "ironsource", "unityads", "store", "facebook", "trackinstalls" })
            {
                Assert.Contains(game.Lines, l => l.StartsWith(plugin + ": initialized"));
            }
            Assert.True(PluginManager.Instance.isInternetAvailable);
            Assert.True(ServerDataHandler.Instance.CommonData.Discount.isAvailable);
            // The rewarded-ad test below falls through the networks in this same order.
            Assert.Equal(new[] { ADS.VUNGLE, ADS.UNITY, ADS.ADMOB, ADS.IRONSOURCE }, ServerDataHandler.Instance.BaseData.RewardVideoAds);
            Assert.Equal(5, ServerDataHandler.Instance.BaseData.AdsDelay.AdToAdDelay);
            Assert.True(game.Data.NoadsPurchased);
        }
    }

    /// <summary>
    /// Calls the store callback directly with a product built from the handler's own list.
    /// Consumable items become ProductType.Consumable and the rest NonConsumable, and the 1.99
    /// price is what the analytics line must echo.
    /// </summary>
    static List<string> Buy(GameRun game, int index)
    {
        InappPurchaseHandler.InAppProduct item = InappPurchaseHandler.Instance.InAppProducts[index];
        Product product = new Product();
        product.definition.id = item.ProductID;
        product.definition.type = item.Consumable ? ProductType.Consumable : ProductType.NonConsumable;
        product.metadata.localizedPrice = 1.99m;
        int first = game.Lines.Count;
        PluginManager.Instance.OnProductPurchased(product);
        return game.Lines.Skip(first).ToList();
    }

    /// <summary>
    /// Rows are the product index, cash, unlocked level, all dinos unlocked and no ads. From a
    /// fresh save at 0 cash and level 1, index 0 pays 10000 and index 5 pays 250000. Index 6 only
    /// removes ads, 7 unlocks level 22, 8 unlocks all dinos, and 9 and 10 do both.
    /// </summary>
    [Theory]
    [InlineData(0, 10000, 1, false, false)]
    [InlineData(5, 250000, 1, false, false)]
    [InlineData(6, 0, 1, false, true)]
    [InlineData(7, 0, 22, false, false)]
    [InlineData(8, 0, 1, true, false)]
    [InlineData(9, 0, 22, true, false)]
    [InlineData(10, 0, 22, true, false)]
    public void StoreCallbackGrantsWhatTheProductIs(int index, int cash, int level, bool allDinos, bool noAds)
    {
        using (GameRun game = new GameRun())
        {
            game.Do("wait 0.2");
            string id = InappPurchaseHandler.Instance.InAppProducts[index].ProductID;
            List<string> lines = Buy(game, index);
            Assert.Contains("analytics: transaction " + id + " 1.99 USD", lines);
            Assert.Equal(cash, game.Data.CashPref);
            Assert.Equal(level, game.Data.UnlockedLevel);
            // HelpValue becomes 1 exactly in the rows that unlock level 22.
            Assert.Equal(level == 22 ? 1 : 0, game.Data.HelpValue);
            Assert.Equal(allDinos, GameDataHandler.Instance.CheckAllDinosUnlocked);
            Assert.Equal(noAds, game.Data.NoadsPurchased);
            // Only products past index 5 are kept in PurchasedNonConsumableProducts, the list the
            // online boot restores from disk.
            Assert.Equal(index > 5, game.Data.PurchasedNonConsumableProducts.Contains(id));
        }
    }

    static List<string> Reward(GameRun game, string placement)
    {
        int first = game.Lines.Count;
        PluginManager.Instance.ShowRewardedVideoAd(0, placement);
        game.Do("wait 0.1");
        return game.Lines.Skip(first).ToList();
    }

    [Fact]
    public void RewardedAdPaysByPlacementFallingToTheNextNetwork()
    {
        using (GameRun game = new GameRun())
        {
            game.Do("wait 1");
            Assert.Equal(new[] { "toast: No Internet Available" }, Reward(game, "ShopPack"));
            Assert.Equal(0, game.Data.CashPref);
        }
        string[] shown = { "ad: vungle REWARDED shown", "ad: unityads rewarded video shown", "ad: admob rewarded video shown", "ad: ironsource rewarded video shown", "toast: No Ads Found" };
        // Placements alternate between ShopPack on even steps and FreeCash on odd ones. The totals
        // are 1000, +500 → 1500, +1000 → 2500, +500 → 3000, and the last step, where no network
        // fills, leaves 3000.
        int[] cash = { 1000, 1500, 2500, 3000, 3000 };
        using (GameRun game = new GameRun(online: true))
        {
            game.Do("wait 1");
            // Step i empties network i-1 before it asks, so each step reaches the next network and
            // the fifth step finds none.
            Action[] noFill = { () => Vungle.HasFill = false, () => UnityAdsHandler.Instance.HasFill = false, () => AdmobHandler.Instance.HasFill = false, () => IronSourceHandler.Instance.HasFill = false };
            try
            {
                for (int i = 0; i < shown.Length; i++)
                {
                    if (i > 0)
                    {
                        noFill[i - 1]();
                    }
                    List<string> lines = Reward(game, i % 2 == 0 ? "ShopPack" : "FreeCash");
                    // Each request shows exactly one ad or the no-ads toast, never two networks.
                    Assert.Single(lines, l => l.StartsWith("ad: ") || l == "toast: No Ads Found");
                    Assert.Contains(shown[i], lines);
                    Assert.Equal("loading: dismissed", lines.Last(l => l.StartsWith("loading: ")));
                    Assert.Equal(cash[i], game.Data.CashPref);
                }
            }
            finally
            {
                // Vungle's fill flag is set on the type and not on a handler instance, so it is
                // restored here even when an assertion fails.
                Vungle.HasFill = true;
            }
        }
    }

    [Fact]
    public void NoVungleInterstitialRequestAfterNoAds()
    {
        using (GameRun game = new GameRun(online: true))
        {
            game.Do("wait 1");
            Vungle.HasFill = false;
            try
            {
                int first = game.Lines.Count;
                PluginManager.Instance.RequestInterstitial(0);
                Assert.Contains("vungle: no fill for SKIPPABLE", game.Lines.Skip(first));
                // With Vungle empty, the request falls to AdMob, whose interstitial ends up
                // loaded.
                Assert.True(AdmobHandler.Instance.interstitial.IsLoaded());
            }
            finally
            {
                Vungle.HasFill = true;
            }
            // Index 6 is the no-ads product. After buying it, an interstitial request must not
            // touch Vungle.
            Buy(game, 6);
            int next = game.Lines.Count;
            PluginManager.Instance.RequestInterstitial(0);
            Assert.DoesNotContain(game.Lines.Skip(next), l => l.StartsWith("vungle: "));
            Assert.False(VungleAdHandler.Instance.InterstialIsLoaded);
        }
    }

    [Fact]
    public void SaveIsWrittenOnQuitAndPauseAndReadAtTheNextStart()
    {
        string folder;
        using (GameRun game = new GameRun())
        {
            game.Do("wait 1");
            StaticVariables.Instance.AddCash(700);
            game.Data.DinoUnlockSystem[3] = 1;
            // quit saves into this run's folder, which the next run reuses.
            game.Do("quit");
            folder = game.SaveFolder;
        }
        using (GameRun game = new GameRun(online: true, saveFolder: folder))
        {
            game.Do("wait 1");
            Assert.Equal(700, game.Data.CashPref);
            Assert.Equal(new[] { 1, 0, 0, 1, 0, 0, 0, 0, 0 }, game.Data.DinoUnlockSystem);
            // Reads the file on disk through JsonUtility, not the live GameData.
            Func<int> saved = () => JsonUtility.FromJson<GameData>(File.ReadAllText(Path.Combine(folder, "GameData.json"))).CashPref;
            StaticVariables.Instance.AddCash(50);
            Engine.SendToAll("OnApplicationPause", false);
            // Resuming (pause false) writes nothing, and pausing then writes the extra 50.
            Assert.Equal(700, saved());
            Engine.SendToAll("OnApplicationPause", true);
            Assert.Equal(750, saved());
        }
    }
}
