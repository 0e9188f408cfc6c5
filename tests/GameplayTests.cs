/*
 * Drives the game through GameRun scripts of taps and waits, then checks the returned screen lines
 * and the game singletons across a level's flow: start, timer, revive, completion, failure, pause
 * and the tutorial. Play is the shared entry point. It boots, seeds the save data after the boot
 * wait and taps through to the set's mission page, so most tests begin there. RunOutOfTime shrinks
 * the level timer so a timeout comes within a short wait. Eat builds repeated eat steps, and Has
 * and Play are also used by another test class. Each using block owns one run, which is disposed
 * before the next one starts.
 */
using System.Collections.Generic;
using System.Linq;
using BelvaBex;
using UnityEngine;
using Xunit;

/// <summary>A level's start, timer, revive, complete, fail, pause and the tutorial.</summary>
public class GameplayTests
{
    /// <summary>
    /// Boots, then plays level `level` with dino `dino` as a player would: from the menu's level selection (Play
    /// during the tutorial), through dino selection, to the set's mission page.
    /// </summary>
    public static GameRun Play(int level, int dino = 1, bool online = false, int cash = 0)
    {
        GameRun game = new GameRun(online);
        // The save data is changed only after this boot wait and before any tap, so the menu and
        // level read the seeded values.
        game.Do("wait 2");
        GameData data = game.Data;
        data.CashPref = cash;
        // DinoUnlockSystem is indexed from zero while dino numbers start at 1, so dino 5 sets
        // index 4.
        data.DinoUnlockSystem[dino - 1] = 1;
        data.LastSelectedDinosaur = dino;
        // Level 1 leaves the tutorial pending, and then Play goes straight to dino selection.
        // HelpValue 1 marks the tutorial done so the level list opens instead.
        if (level > 1)
        {
            data.HelpValue = 1;
            data.UnlockedLevel = level;
        }
        // For level 7 the script becomes "tap Play" then "tap Level7"; for level 1 it is only "tap
        // Play".
        game.Do(level > 1 ? "tap Play\ntap Level" + level : "tap Play");
        // The 1.6-second waits cover the scene loads on either side of Select, leaving the run on
        // the mission page.
        game.Do("wait 1.6\ntap Select\nwait 1.6");
        return game;
    }

    /// <summary>
    /// Matches a whole output line exactly, so several checks can be combined in one Assert.True.
    /// </summary>
    public static bool Has(List<string> lines, string line)
    {
        return lines.Contains(line);
    }

    static void RunOutOfTime(GameRun game)
    {
        // A 0.1-second target with a 0.2-second wait lets the countdown pass zero inside one wait
        // instead of the level's full time.
        LevelTimeManager.Instance.TargetTime = 0.1f;
        game.Do("wait 0.2");
    }

    [Fact]
    public void LevelStartsWithTheChosenDinoItsTargetsAndItsTimer()
    {
        using (GameRun game = Play(7, 5))
        {
            List<string> page = game.Do("wait 0.1\nshow");
            // Level 7 is expected to use LevelDetail[2], with only its objects active and those of
            // LevelDetail[1] hidden.
            LevelManager.LevelDetails level = LevelManager.instance.LevelDetail[2];
            Assert.Equal("Dino5(Clone)", GameManager.Instance.CurrentPlayer.name);
            Assert.Equal(level.PlayerPosition.position, GameManager.Instance.CurrentPlayer.transform.position);
            Assert.True(level.LevelObjects.activeSelf);
            Assert.False(LevelManager.instance.LevelDetail[1].LevelObjects.activeSelf);
            // The mission page lists the target names, then their counts in the same order: two
            // humans and one tank, both at zero.
            Assert.Equal(new[] { "Humans", "Tanks", "0/2", "0/1" }, page.Where(l => l.StartsWith("text PageTarget")).Select(l => l.Split(": ")[1]));
            Assert.False(GameManager.Instance.isGameStarted);
            // The timer starts only after MissionPlay; one second later it reads 1:28, and
            // isGameStarted turns true only then.
            Assert.Contains("text Timer: 1:28", game.Do("tap MissionPlay\nwait 1\nshow"));
            Assert.True(GameManager.Instance.isGameStarted);
        }
        // Level 6 is a survival level. It starts by itself with no MissionPlay button and shows a
        // 0:28 survive countdown after one second.
        using (GameRun game = Play(6))
        {
            List<string> screen = game.Do("wait 1\nshow");
            Assert.False(Has(screen, "button MissionPlay"));
            Assert.True(Has(screen, "text SurviveText: Survive until the time runs out!") && Has(screen, "text SurviveTimer: 0:28"));
            Assert.True(GameManager.Instance.isGameStarted && TargetManager.Instance.IsSurviveTask);
        }
    }

    [Fact]
    public void TimeRunningOutWinsASurvivalLevelElseOffersOneReviveOnlineElseFails()
    {
        using (GameRun game = Play(6))
        {
            // Waiting 30 seconds outlasts the 0:28 survival countdown, and a timeout there counts
            // as a win.
            Assert.Contains("text LevelCompleteTitle: Level Complete!", game.Do("wait 30\nshow"));
        }
        // Offline, a timeout fails the level at once with no revive offer.
        using (GameRun game = Play(3))
        {
            game.Do("tap MissionPlay");
            RunOutOfTime(game);
            Assert.Contains("text LevelFailTitle: Level Failed", game.Do("show"));
        }
        using (GameRun game = Play(3, online: true))
        {
            game.Do("tap MissionPlay");
            RunOutOfTime(game);
            Assert.Contains("button ReviveCash", game.Do("show"));
            // The timer stays stopped while the revive offer is on screen.
            Assert.False(LevelTimeManager.Instance.StartTimer);
            // A revive is offered only once per level, so the next timeout after the video revive
            // goes straight to failure.
            game.Do("tap ReviveVideo");
            RunOutOfTime(game);
            List<string> screen = game.Do("show");
            Assert.False(Has(screen, "button ReviveCash"));
            Assert.True(Has(screen, "text LevelFailTitle: Level Failed"));
        }
    }

    [Fact]
    public void ReviveCosts500CoinsOrAVideoAndTopsTheTimeUpToHalf()
    {
        // 499 coins is one short of the 500 price. The first tap only shows a toast and keeps the
        // offer, and one more coin lets the revive through and leaves 0.
        using (GameRun game = Play(3, online: true, cash: 499))
        {
            game.Do("tap MissionPlay");
            RunOutOfTime(game);
            List<string> lines = game.Do("tap ReviveCash\nshow");
            Assert.True(Has(lines, "toast: Insuffcient Cash") && Has(lines, "button ReviveCash"));
            StaticVariables.Instance.AddCash(1, true);
            lines = game.Do("tap ReviveCash\nshow");
            Assert.False(Has(lines, "button ReviveCash"));
            Assert.Equal(0, game.Data.CashPref);
            // The time is topped up to 45, which is half the level's time. In the death case
            // below, about 89 seconds remain, and that time is left as it is.
            Assert.Equal(45, LevelTimeManager.Instance.TargetTime, 1);
            Assert.True(LevelTimeManager.Instance.StartTimer && GameManager.Instance.CanGamePlayResume);
        }
        using (GameRun game = Play(3, online: true))
        {
            game.Do("tap MissionPlay\nwait 1");
            // Dying from damage, not only from a timeout, also opens the revive offer.
            PlayerController.Instance.TakeDamage(1000);
            // The video revive shows a rewarded ad, then refills health to 1 and keeps the
            // remaining time.
            Assert.Contains("ad: vungle REWARDED shown", game.Do("tap ReviveVideo\nwait 0.1"));
            Assert.InRange(LevelTimeManager.Instance.TargetTime, 88, 89);
            Assert.Equal(1, GameManager.Instance.HealthBar.fillAmount);
            // A second death in the same level fails without another revive offer.
            PlayerController.Instance.TakeDamage(1000);
            List<string> screen = game.Do("show");
            Assert.True(Has(screen, "text LevelFailTitle: Level Failed") && !Has(screen, "button ReviveCash"));
        }
        using (GameRun game = Play(3, online: true))
        {
            game.Do("tap MissionPlay");
            RunOutOfTime(game);
            // Closing the revive offer acts as declining it, and the level fails.
            Assert.Contains("text LevelFailTitle: Level Failed", game.Do("tap CloseRevive\nshow"));
        }
    }

    /// <summary>
    /// Each Eat tap is followed by 1.1 seconds, which the tests treat as enough for one eat to
    /// finish. Eat(4) gives four tap-and-wait pairs joined by newlines.
    /// </summary>
    static string Eat(int times)
    {
        return string.Join("\n", Enumerable.Repeat("tap Eat\nwait 1.1", times));
    }

    [Fact]
    public void CompletingALevelShowsFreeCashFirstOnlineThenPaysItsRewardAndNextGoesOn()
    {
        using (GameRun game = Play(4, online: true))
        {
            // Four eats win level 4. Online, a free-cash offer comes before the reward page, which
            // does not show until the offer closes.
            List<string> screen = game.Do("tap MissionPlay\n" + Eat(4) + "\nshow");
            Assert.True(Has(screen, "text FreeCashOffer: Free cash!") && !Has(screen, "text Reward: 1506"));
            // Claim pays 500 once and then disables itself.
            Assert.Contains("button Claim (disabled)", game.Do("tap Claim\nshow"));
            Assert.Equal(500, game.Data.CashPref);
            screen = game.Do("tap CloseFreeCash\nshow");
            // Once the offer closes, the reward is paid on top: 500 + 1506 = 2006. Level 5 is
            // unlocked.
            Assert.True(Has(screen, "text Score: 6") && Has(screen, "text Reward: 1506") && Has(screen, "audio LevelComplete: LevelCompleteSound"));
            Assert.Equal(2006, game.Data.CashPref);
            Assert.Equal(5, game.Data.UnlockedLevel);
            // Double reward pays the 1506 again (2006 + 1506 = 3512) and then disables its button.
            Assert.Contains("button DoubleReward (disabled)", game.Do("tap DoubleReward\nwait 0.1\nshow"));
            Assert.Equal(3512, game.Data.CashPref);
            // The all-dinos purchase is not paid in this run, so nothing is granted. Next then
            // shows the rate prompt.
            List<string> lines = game.Do("tap Share\ntap WhatsApp\ntap BuyAllDinos\ntap Next\nshow");
            Assert.True(Has(lines, "facebook: shared (SHARE)") && Has(lines, "store: purchase of unlock_all_dinos not paid"));
            Assert.Contains(lines, l => l.StartsWith("url: whatsapp://send"));
            Assert.Contains("text RateText: Enjoying the rampage? Rate us 5 stars!", lines);
            // Rating opens the store page, and after the wait the game returns to the menu.
            lines = game.Do("tap RateUs\nwait 3");
            Assert.True(Has(lines, "url: market://details?id=com.example.dinorampage") && Has(lines, "scene: Menu"));
        }
        using (GameRun game = Play(6, online: true))
        {
            // The 30-second wait wins survival level 6. Here Next shows a share prompt instead of
            // the rate prompt seen after level 4.
            game.Do("wait 30\ntap CloseFreeCash\ntap Next");
            Assert.Contains("text ShareText: Share the rampage with your friends!", game.Do("show"));
            List<string> lines = game.Do("tap ShareUs\nwait 3");
            Assert.True(Has(lines, "facebook: shared (SHAREPOPUP)") && Has(lines, "scene: Menu"));
        }
        using (GameRun game = Play(3))
        {
            // With level 8 already unlocked, winning level 3 must leave UnlockedLevel at 8.
            game.Data.UnlockedLevel = 8;
            game.Do("tap MissionPlay\ntap Crash\nwait 1.1\ntap Crash\nwait 1.1");
            Assert.Equal(8, game.Data.UnlockedLevel);
            // Offline there is no free-cash step, so the 1002 reward is paid straight into an
            // empty purse.
            Assert.Equal(1002, game.Data.CashPref);
            // Next then opens the level list, which the CloseLevels button marks.
            game.Do("tap Next\nwait 5");
            Assert.Contains("button CloseLevels", game.Do("show"));
        }
    }

    [Fact]
    public void AFailedLevelShowsItsPageAndSoundThenAnAdOnlineAndOffersRetryHomeAndDinoSelection()
    {
        using (GameRun game = Play(5, online: true))
        {
            game.Do("tap MissionPlay");
            RunOutOfTime(game);
            // The fail page plays its own sound, and no ambience loop is left playing.
            List<string> screen = game.Do("tap CloseRevive\nshow");
            Assert.True(Has(screen, "text LevelFailTitle: Level Failed") && Has(screen, "audio LevelFail: LevelFailSound"));
            Assert.DoesNotContain(screen, l => l.Contains("Ambience"));
            // About a second later, online, a skippable ad is shown. Failing pays no cash.
            Assert.Contains("ad: vungle SKIPPABLE shown", game.Do("wait 1.1"));
            Assert.Equal(0, game.Data.CashPref);
            // Retry reloads the same level's scene through the loading scene.
            Assert.Equal(new[] { "scene: Loading", "scene: Egypt_set_Baked" }, game.Do("tap Retry\nwait 2").FindAll(l => l.StartsWith("scene")));
            // Pause sets time scale to 0, so leaving through the pause menu must set it back to 1.
            Assert.Contains("scene: Menu", game.Do("tap Pause\ntap PauseHome\nwait 2"));
            Assert.Equal(1, Time.timeScale);
        }
        using (GameRun game = Play(3))
        {
            // Retrying from pause and starting again must also leave time at full speed.
            game.Do("tap MissionPlay\ntap Pause\ntap PauseRetry\nwait 2\ntap MissionPlay");
            Assert.Equal(1, Time.timeScale);
            RunOutOfTime(game);
            // Dino selection can be reached from the fail page.
            Assert.Contains("scene: DinoSelection", game.Do("tap DinoSelection\nwait 2"));
        }
    }

    [Fact]
    public void PauseFreezesAndSilencesTheGameAndItsSoundButtonIsSaved()
    {
        using (GameRun game = Play(3))
        {
            List<string> screen = game.Do("tap MissionPlay\ntap Pause\nshow");
            // Pause freezes time and pauses the audio listener.
            Assert.True(Time.timeScale == 0 && AudioListener.pause && Has(screen, "button Resume"));
            Assert.Contains("url: market://search?q=pub:", game.Do("tap MoreGames\ntap Sound"));
            // Tapping Sound in the pause menu saves 0 to SoundPref.
            Assert.Equal(0, game.Data.SoundPref);
            screen = game.Do("tap Resume\nshow");
            // Resume restores time but keeps audio paused because sound is now off. Turning it
            // back on saves 1 and unpauses audio.
            Assert.True(Time.timeScale == 1 && AudioListener.pause && Has(screen, "button Pause"));
            game.Do("tap Pause\ntap Sound\ntap Resume");
            Assert.True(game.Data.SoundPref == 1 && !AudioListener.pause);
            Assert.Contains("audio ButtonSource: ButtonSound", game.Do("show"));
        }
    }

    [Fact]
    public void TheTutorialHintsLevelsOneAndTwoThenEndsAndUnlocksLevelThree()
    {
        using (GameRun game = Play(1))
        {
            // Level 1's hint shows before play starts, and the tutorial level offers no pause
            // button.
            Assert.Contains("text HelpText: Humans are near: tap Eat to eat them!", game.Do("show"));
            Assert.DoesNotContain("button Pause", game.Do("tap MissionPlay\nshow"));
            // Three eats complete level 1, and Next loads level 2 with its own hint.
            game.Do(Eat(3) + "\ntap Next\nwait 2");
            Assert.Contains("text HelpText: Meet every target before the time runs out!", game.Do("show"));
            // Seven seconds later the level 2 hint changes.
            Assert.Contains("text HelpText: Go for the humans!", game.Do("wait 7\nshow"));
            Assert.Contains("text HelpText: Tap Eat now!", game.Do("tap MissionPlay\nshow"));
            // The Eat hint slows time to 0.1, and tapping Eat restores it to 1.
            Assert.Equal(0.1f, Time.timeScale);
            game.Do("tap Eat");
            Assert.Equal(1, Time.timeScale);
            Assert.Contains("text TutorialCompleteTitle: Tutorial Complete!", game.Do("wait 1.1\ntap Eat\nshow"));
            // Finishing level 2 ends the tutorial and unlocks level 3.
            Assert.True(game.Data.HelpValue == 1 && game.Data.UnlockedLevel == 3);
            Assert.Contains("scene: Menu", game.Do("tap TutorialDone\nwait 2"));
        }
        using (GameRun game = Play(1))
        {
            game.Do("tap MissionPlay\n" + Eat(3) + "\ntap Next\nwait 2\ntap MissionPlay");
            RunOutOfTime(game);
            // After failing level 2, returning from the menu resumes at level 2's hint, because
            // Play still passes through dino selection.
            game.Do("tap Home\nwait 3\ntap Play\nwait 1.6\ntap Select\nwait 1.6");
            Assert.Contains("text HelpText: Meet every target before the time runs out!", game.Do("show"));
            game.Do("tap MissionPlay");
            RunOutOfTime(game);
            // A retry after failing level 2 restarts the tutorial at level 1's hint.
            game.Do("tap Retry\nwait 2");
            Assert.Contains("text HelpText: Humans are near: tap Eat to eat them!", game.Do("show"));
        }
    }
}
