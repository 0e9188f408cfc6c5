/*
 * Checks which audio sources play in the menu, dino selection and levels, and that a result page
 * leaves only its own sound playing. It also checks the two frame-rate overlay labels. Play and
 * Has come from GameplayTests.
 */
using System.Collections.Generic;
using Xunit;

/// <summary>Each scene's sounds, and the FPS overlays.</summary>
public class SoundAndOverlayTests
{
    [Fact]
    public void EachScenePlaysItsMusicAndAResultSoundStopsTheLoops()
    {
        using (GameRun game = new GameRun())
        {
            List<string> menu = game.Do("wait 5.1\nshow");
            Assert.True(GameplayTests.Has(menu, "audio BGSource: MenuBG") && GameplayTests.Has(menu, "audio DoorSource: Door"));
            Assert.Contains("audio DinoAudioSource: DinoRoar", game.Do("wait 3\nshow"));
            Assert.Contains("audio BGSource: SelectionBG", game.Do("tap Play\nwait 1.6\nshow"));
            List<string> city = game.Do("tap Select\nwait 1.6\nshow");
            // The city level's only audio line is its ambience.
            Assert.Equal(new[] { "audio CityThemeAmbience: CityThemeAmbienceSound" }, city.FindAll(l => l.StartsWith("audio")));
        }
        using (GameRun game = GameplayTests.Play(5))
        {
            List<string> egypt = game.Do("show");
            Assert.True(GameplayTests.Has(egypt, "audio EgyptThemeAmbience: EgyptThemeAmbienceSound") && GameplayTests.Has(egypt, "audio BGSource: DesertThemeMusic"));
            // ShowLevelComplete is called directly. About 0.1 seconds later the ambience and music
            // are gone and only the result sound remains.
            BelvaBex.GameManager.Instance.ShowLevelComplete();
            Assert.Equal(new[] { "audio LevelComplete: LevelCompleteSound" }, game.Do("wait 0.1\nshow").FindAll(l => l.StartsWith("audio")));
        }
    }

    [Fact]
    public void FpsOverlaysLabelTheAverageRateAndTheFrameTime()
    {
        using (GameRun game = new GameRun())
        {
            List<string> screen = game.Do("wait 4\nshow");
            // At a steady 30 frames per second, the frame time is 1000 / 30 = 33.3 ms.
            Assert.True(GameplayTests.Has(screen, "label: 30 fps") && GameplayTests.Has(screen, "label: 33.3 ms (30 fps)"));
        }
    }
}
