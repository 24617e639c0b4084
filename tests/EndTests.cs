/*
 * Plays the first map with the spawner stopped and a refinery built at tile (0, -2), then checks
 * what each way of ending a run does with the red crystals. A base lost to an enemy stores a
 * salvaged 1 to 3 of 10 and leads on to the upgrades scene, a launch stores all 5, and quitting
 * during the run stores 0.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class EndTests : Driver
{
    void RefineCrystals(float seconds)
    {
        Play();
        StopSpawner();
        Build("Rafinery", (0, -2));
        Run("mouse 0 -2", "left", "right", "wait " + seconds);
    }

    [Fact]
    public void DestroyedBaseKeepsASalvagedShareAndGoesOnToTheUpgrades()
    {
        RefineCrystals(12.1f);
        Assert.Equal(10, Amount("RedCrystals"));
        // A speed of 0 keeps the enemy at (1.2, 0); the 26-second wait is what the test gives it
        // to destroy the base.
        SpawnEnemy(1.2f, 0, 0);
        Run("wait 26");
        Assert.Null(Find("Base"));
        Assert.Equal(0f, Time.timeScale);
        Assert.StartsWith("Our base module has been destroyed!", TextOf("EndingPanel/statusText"));
        int kept = PlayerPrefs.GetInt("redCrystals");
        Assert.InRange(kept, 1, 3);
        Assert.Equal("Red crystals: " + kept, TextOf("EndingPanel/redCrystalsText"));

        Run("click Continue", "wait 0.1");
        Assert.Equal("Upgrades menu", EngineHost.ActiveScene);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(kept.ToString(), TextOf("UpgradeMenu/RedCrystals"));
    }

    [Fact]
    public void LaunchedBaseKeepsEveryCrystal()
    {
        RefineCrystals(6.1f);
        Run("mouse 0 0", "left", "wait 0.1", "click Launch");
        Assert.StartsWith("Well done captain", TextOf("EndingPanel/statusText"));
        Assert.Equal("Red crystals: 5", TextOf("EndingPanel/redCrystalsText"));
        Assert.Equal(5, PlayerPrefs.GetInt("redCrystals"));
    }

    [Fact]
    public void QuittingDuringARunSavesNoCrystals()
    {
        RefineCrystals(6.1f);
        Assert.Equal(5, Amount("RedCrystals"));
        Run("quit");
        Assert.True(EngineHost.HasQuit);
        Assert.Null(Find("EndingPanel"));
        // Setting FilePath clears loadedFrom, so the next GetInt reads the file again instead of
        // the values held in memory.
        PlayerPrefs.FilePath = prefsFile;
        Assert.Equal(0, PlayerPrefs.GetInt("redCrystals"));
        Assert.Contains("i redCrystals 0", File.ReadAllText(prefsFile));
    }
}
