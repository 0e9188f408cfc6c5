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
}
