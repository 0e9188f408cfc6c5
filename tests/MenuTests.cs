/*
 * Checks the menu side of the game through GameRun scripts: the loading countdown, the menu
 * buttons and settings, level selection, the daily bonus, dino selection, and the store and shop.
 * Each test boots a fresh run. One test reopens a second run on the same save folder to check that
 * the sound setting survives a quit. Scenes pulls the scene-change lines out of a script's output
 * so whole load sequences can be compared in order. Revisit leaves and re-enters the menu so the
 * daily bonus is checked again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Loading, menu, level selection, daily bonus, dino selection, store and shop.</summary>
public class MenuTests
{
    /// <summary>From the menu: Play while the tutorial is pending opens dino selection; Home returns to a fresh menu.</summary>
    const string Revisit = "wait 2\ntap Play\nwait 2\ntap Home\nwait 2\nshow";

    /// <summary>
    /// Keeps the scene lines in output order, so comparing with an expected array also checks the
    /// order of the loads.
    /// </summary>
    static List<string> Scenes(List<string> lines)
    {
        return lines.FindAll(l => l.StartsWith("scene:"));
    }

    [Fact]
    public void LoadingCountsUpThenOpensTheTutorialLevelThroughDinoSelection()
    {
        using (GameRun game = new GameRun())
        {
            game.Do("wait 2\ntap Play");
            // Half a second after Play, the loading text still reads 0%.
            Assert.Contains("text LoadingText: Loading 0%", game.Do("wait 0.5\nshow"));
            // Splitting "text LoadingText: Loading 42%" on spaces and percent signs gives "text",
            // "LoadingText:", "Loading" and then the number at index 3.
            int percent = int.Parse(game.Do("wait 0.8\nshow").Single(l => l.StartsWith("text LoadingText")).Split(' ', '%')[3]);
            // At 1.3 seconds the count must be partway, neither near the start nor finished.
            Assert.InRange(percent, 11, 99);
            // With the tutorial pending, loading ends in dino selection, and Select then loads the
            // level 1 scene.
            Assert.Equal(new[] { "scene: DinoSelection" }, Scenes(game.Do("wait 0.5")));
            Assert.Equal(new[] { "scene: Loading", "scene: City_set" }, Scenes(game.Do("tap Select\nwait 2")));
            Assert.Equal(1, StaticVariables.Instance.SelectedLevel);
        }
    }

    [Fact]
    public void MenuButtonsSlideInAndEachDoesItsJob()
    {
        // The save folder is kept so the second run below can reopen the same save.
        string save;
        using (GameRun game = new GameRun())
        {
            save = game.SaveFolder;
            // The buttons slide in: Play is absent at 1.3 seconds and present by 1.6.
            Assert.DoesNotContain("button Play", game.Do("wait 1.3\nshow"));
            List<string> screen = game.Do("wait 0.3\nshow");
            Assert.Contains("button Play", screen);
            Assert.DoesNotContain("button UnlockDinos", screen);
            // A fresh save shows 0 coins.
            Assert.Contains("text CoinsText: 0", game.Do("wait 1\nshow"));
            // Each page's close button appears when the page opens and disappears when it closes.
            foreach (string page in new[] { "Settings", "Store", "Shop" })
            {
                Assert.Contains("button Close" + page, game.Do("tap " + page + "\nshow"));
                Assert.DoesNotContain("button Close" + page, game.Do("tap Close" + page + "\nshow"));
            }
            // Promo reads its code from console input, so the input is set before the script runs;
            // the code is expected to add 5000 coins.
            Console.SetIn(new StringReader("DINO5000\n"));
            List<string> lines = game.Do("tap Settings\ntap Promo\ntap PrivacyPolicy\ntap Sound\nshow\ntap CloseSettings\ntap Rate\ntap MoreGames\ntap SignIn\ntap Leaderboards\ntap Achievements");
            Assert.Contains("text CoinsText: 5000", lines);
            // Offline, no privacy page opens, and with sound toggled off no audio line is shown.
            Assert.DoesNotContain(lines, l => l.StartsWith("audio") || l.Contains("privacy"));
            Assert.Equal(new[] { "url: market://details?id=com.example.dinorampage", "url: market://search?q=pub:" }, lines.FindAll(l => l.StartsWith("url")));
            // Sign-in, leaderboards and achievements each log one line, in this order.
            Assert.Equal(new[] { "googleplay: signed in", "googleplay: signed in, showing LEADERBOARD", "googleplay: signed in, showing ACHEIVMENTS" }, lines.FindAll(l => l.StartsWith("googleplay")));
            Assert.True(AudioListener.pause);
            // Quit ends this run. The next run reopens its save folder and must find sound still
            // off.
            Program.Quit();
        }
        using (GameRun game = new GameRun(saveFolder: save))
        {
            game.Do("wait 2");
            Assert.True(AudioListener.pause);
            // The sound button sprite follows the saved setting, and turning sound on starts the
            // menu music.
            Assert.Equal("SoundOff", MenuPageHandler.Instance.SoundButtonImage.sprite.name);
            Assert.Contains("audio BGSource: MenuBG", game.Do("tap Settings\ntap Sound\nshow"));
            Assert.Equal("SoundOn", MenuPageHandler.Instance.SoundButtonImage.sprite.name);
        }
        // Online, the more-games link carries a publisher name and the privacy policy link opens,
        // unlike offline.
        using (GameRun game = new GameRun(online: true))
        {
            List<string> lines = game.Do("wait 3\ntap MoreGames\ntap Settings\ntap PrivacyPolicy");
            Assert.Contains("url: market://search?q=pub:Dino Rampage Studio", lines);
            Assert.Contains("url: http://ralvitro.example/privacypolicy.html", lines);
        }
    }

    [Fact]
    public void LevelSelectionShowsLocksScrollsWithinBoundsAndOpensOnlyUnlockedLevels()
    {
        using (GameRun game = new GameRun())
        {
            game.Do("wait 2");
            // The tutorial is marked done and levels up to 5 are unlocked before the level list
            // opens.
            game.Data.HelpValue = 1;
            game.Data.UnlockedLevel = 5;
            game.Do("tap Play");
            MenuPageHandler menu = MenuPageHandler.Instance;
            Assert.Equal(new[] { "Unlocked", "Unlocked", "Unlocked" }, menu.Levels.Take(3).Select(i => i.sprite.name));
            Assert.All(menu.Levels.Skip(3), i => Assert.Equal("Locked", i.sprite.name));
            // The panel starts at -640.
            Assert.Equal(-640, menu.PanalMoveValue);
            // Twenty-five Next taps run past the end and stop at -6080. After the 1-second slide
            // the panel's position matches.
            game.Do("tap Next 25\nwait 1");
            Assert.Equal(-6080, menu.PanalMoveValue);
            Assert.Equal(-6080, menu.LevelSelectionPanal.localPosition.x, 0.5);
            // Prev stops at 0, the other bound.
            game.Do("tap Prev 25");
            Assert.Equal(0, menu.PanalMoveValue);
            // Level 6 is locked, so tapping it loads no scene.
            Assert.Empty(Scenes(game.Do("tap Level6\nwait 0.1")));
            // An unlocked level loads dino selection first and then its own set, which is the
            // Egypt set for level 5.
            List<string> lines = game.Do("tap Level5\nwait 2\ntap Select\nwait 2");
            Assert.Equal(new[] { "scene: Loading", "scene: DinoSelection", "scene: Loading", "scene: Egypt_set_Baked" }, Scenes(lines));
            Assert.Equal(5, StaticVariables.Instance.SelectedLevel);
        }
    }

    [Fact]
    public void DailyBonusWelcomesThenOffersOneDayADayAndRepeatsDay7()
    {
        using (GameRun game = new GameRun())
        {
            // On a fresh save, after 5.1 seconds, both the welcome and day-1 claims are offered,
            // later days are disabled, and the last tile reads DAY 7+.
            List<string> screen = game.Do("wait 5.1\nshow");
            Assert.Contains("button WelcomeClaim", screen);
            Assert.Contains("button DailyClaim1", screen);
            Assert.Contains("button DailyClaim2 (disabled)", screen);
            Assert.Contains("text Day7: DAY 7+", screen);
            game.Do("tap WelcomeClaim");
            // The welcome gift is 1000, and day 1 adds 500 for 1500.
            Assert.Equal(1000, game.Data.CashPref);
            screen = game.Do("tap DailyClaim1\nshow");
            Assert.Contains("text CoinsText: 1500", screen);
            Assert.DoesNotContain(screen, l => l.StartsWith("button DailyClaim") || l == "button WelcomeClaim");
            // The claim time is stored as a string. Twenty-three hours ago is too soon for a new
            // claim, while one day ago opens day 2.
            game.Data.DailyBonusTime = DateTime.Now.AddHours(-23).ToString();
            Assert.DoesNotContain(game.Do(Revisit), l => l.StartsWith("button DailyClaim"));
            game.Data.DailyBonusTime = DateTime.Now.AddDays(-1).ToString();
            Assert.Contains("button DailyClaim2", game.Do(Revisit));
            // A count of 5 makes the next claims days 6 and 7; after day 7 the offer stays at day
            // 7.
            game.Data.DailyBonusDayCount = 5;
            foreach (int day in new[] { 6, 7, 7 })
            {
                game.Data.DailyBonusTime = DateTime.Now.AddDays(-1).ToString();
                screen = game.Do(Revisit);
                Assert.Equal(new[] { "button DailyClaim" + day }, screen.FindAll(l => l.StartsWith("button DailyClaim") && !l.EndsWith("(disabled)")));
                int cash = game.Data.CashPref;
                game.Do("tap DailyClaim" + day);
                // Each day pays day × 500: day 6 pays 3000 and each day 7 pays 3500.
                Assert.Equal(cash + day * 500, game.Data.CashPref);
            }
        }
    }

    [Fact]
    public void DinoSelectionBrowsesSharesBuysAndSelects()
    {
        using (GameRun game = new GameRun(online: true))
        {
            // PrevDino on dino 1 stays on dino 1. Dino 2 is locked behind sharing, and sharing
            // unlocks it.
            List<string> screen = game.Do("wait 3\ntap Play\nwait 2\ntap PrevDino\nshow");
            Assert.Contains("text DinoNameText: Dino 1", screen);
            Assert.Contains("button Select", screen);
            Assert.Contains("button Share", game.Do("tap NextDino\nshow"));
            Assert.Contains("button Select", game.Do("tap Share\nshow"));
            // Two seconds later a discount offer appears. Its purchase is not paid, so nothing is
            // granted.
            screen = game.Do("wait 2\nshow\ntap BuyDiscount\ntap CloseDiscount");
            Assert.Contains("text NewPrice: $3.49", screen);
            Assert.Contains("store: purchase of unlock_all_levels_dinos_discount not paid", screen);
            // Dino 3 costs 10000, so Buy opens the shop. Online, FreeCash gives 500.
            screen = game.Do("tap NextDino\ntap Buy\nshow\ntap CloseShop\ntap FreeCash\nshow");
            Assert.Contains("text DinoCostText: 10000", screen);
            Assert.Contains("button CloseShop", screen);
            Assert.Contains("text CashText: 500", screen);
            game.Data.CashPref = 10500;
            // With 10500 coins, the purchase takes 10000, leaves 500 and unlocks dino 3 next to
            // dinos 1 and 2.
            Assert.Contains("button Select", game.Do("tap Buy\nshow"));
            Assert.Equal(500, game.Data.CashPref);
            Assert.Equal(new[] { 1, 1, 1, 0, 0, 0, 0, 0, 0 }, game.Data.DinoUnlockSystem);
            // Nine Next taps from dino 3 stop at dino 9, and six Prev taps return to dino 3, which
            // is loaded and selected.
            Assert.Contains("text DinoNameText: Dino 9", game.Do("tap NextDino 9\nshow"));
            Assert.Equal(new[] { "scene: Loading", "scene: City_set" }, Scenes(game.Do("tap PrevDino 6\ntap Select\nwait 2")));
            Assert.Equal(3, StaticVariables.Instance.SelectedDino);
        }
    }

    [Fact]
    public void StoreAndShopGrantNothingUnpaidAndDisableOwnedPacks()
    {
        using (GameRun game = new GameRun())
        {
            game.Do("wait 3");
            // Offline, with no-ads owned and 22 levels unlocked, those packs show disabled while
            // BuyAll stays enabled. Buying needs internet.
            game.Data.NoadsPurchased = true;
            game.Data.UnlockedLevel = 22;
            game.Data.HelpValue = 1;
            List<string> screen = game.Do("tap Store\nshow\ntap BuyAllDinos");
            Assert.Contains("button BuyNoAds (disabled)", screen);
            Assert.Contains("button BuyAllLevels (disabled)", screen);
            Assert.Contains("button BuyAll", screen);
            Assert.Contains("toast: Internet Not Available", screen);
            Assert.Contains("button UnlockLevels (disabled)", game.Do("tap CloseStore\ntap Play\nshow"));
            // The shop's video reward also needs internet.
            Assert.Contains("toast: No Internet Available", game.Do("tap CloseLevels\ntap Shop\ntap WatchVideo"));
        }
        using (GameRun game = new GameRun(online: true))
        {
            game.Do("wait 3");
            // With all nine dinos unlocked, the all-dinos pack is disabled and UnlockDinos is
            // hidden.
            game.Data.DinoUnlockSystem = Enumerable.Repeat(1, 9).ToList();
            List<string> screen = game.Do("tap Store\nshow\ntap BuyNoAds\ntap CloseStore\ntap Shop\nshow\ntap Buy10000");
            Assert.Contains("text UnlockAllDinos: $4.99", screen);
            Assert.Contains("button BuyAllDinos (disabled)", screen);
            Assert.DoesNotContain("button UnlockDinos", screen);
            Assert.Contains("text Price10000: $0.99", screen);
            Assert.Contains("store: purchase of no ads id not paid", screen);
            Assert.Contains("store: purchase of cash_10000 not paid", screen);
            // The unpaid no-ads purchase leaves NoadsPurchased false.
            Assert.False(game.Data.NoadsPurchased);
            game.Do("tap WatchVideo");
            // Online, the video reward pays 1000.
            Assert.Equal(1000, game.Data.CashPref);
        }
    }
}
