using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class LaunchTests
{
    [Fact]
    public void LaunchReachesTheTitle()
    {
        var game = new Game();
        game.Run("wait 3");
        Assert.Equal(0, game.scene.uiManager.openWindow);
    }
}
