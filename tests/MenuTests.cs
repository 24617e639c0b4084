using UnityEngine;
using Xunit;

public class MenuTests : Driver
{
    [Fact]
    public void MainMenuComesFirstAndItsButtonsChangeScene()
    {
        Start();
        Assert.Equal("Main menu", EngineHost.ActiveScene);
        Run("click Upgrades", "wait 0.1");
        Assert.Equal("Upgrades menu", EngineHost.ActiveScene);
        Run("click Main menu", "wait 0.1", "click Play", "wait 0.1");
        Assert.Equal("Map one", EngineHost.ActiveScene);
        Run("key escape", "click Exit");
        Assert.True(EngineHost.HasQuit);
    }
}
