/*
 * Checks the menus: scene changes from the main menu, loading or resetting the save kept in
 * PlayerPrefs, and buying upgrades with crystals. Most tests write a save with Save before Start,
 * and the first-start test runs with no save, so it sees the default save being created. Log
 * output is captured with Logged to check what the save loader reported. Purchases are checked
 * both in PlayerPrefs and in the menu's texts and button states, including after leaving and
 * reopening the upgrades menu.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Driver
{
    static Button ButtonOf(string path) => Find(path).GetComponent<Button>();
    /// <summary>
    /// A bought upgrade shows a Tick child under its button in the "show" listing, which is how it
    /// is detected here.
    /// </summary>
    bool Ticked(string button) => Run("show").Contains("/" + button + "/Tick");

    string StartLogged() => Logged(() => Start());

    [Fact]
    public void MainMenuComesFirstAndItsButtonsChangeScene()
    {
        Start();
        Assert.Equal("Main menu", EngineHost.ActiveScene);
        Run("click Upgrades", "wait 0.1");
        Assert.Equal("Upgrades menu", EngineHost.ActiveScene);
        Run("click Main menu", "wait 0.1", "click Play", "wait 0.1");
        Assert.Equal("Map one", EngineHost.ActiveScene);
        Run("key escape", "click Main menu", "wait 0.1");
        Assert.Equal("Main menu", EngineHost.ActiveScene);
        Assert.Equal(1f, Time.timeScale);
        // Exit logs QUIT and marks the host as quit.
        Assert.Contains("QUIT", Logged(() => Run("click Exit")));
        Assert.True(EngineHost.HasQuit);
    }

    [Fact]
    public void FirstStartWritesTheDefaultSaveAndAGoodSaveIsKept()
    {
        Assert.Contains("No save found", StartLogged());
        Assert.Equal(122, PlayerPrefs.GetInt("savePresent"));
        Assert.Equal(0f, PlayerPrefs.GetFloat("machinegunRangeUpgrade", -1));
        Assert.Equal(0, PlayerPrefs.GetInt("rafineryCrystalUpgradeCnt", -1));
        Assert.True(File.Exists(prefsFile));

        // Quitting before the second Start makes it load the save just written instead of reusing
        // the running game.
        EngineHost.Quit();
        Save(("savePresent", 122), ("redCrystals", 40));
        Assert.Contains("Save found successfully", StartLogged());
        Assert.Equal(40, PlayerPrefs.GetInt("redCrystals"));
        Run("click Reset");
        Assert.Equal(0, PlayerPrefs.GetInt("redCrystals"));
    }

    [Fact]
    public void AWrongSaveIdResetsProgress()
    {
        // Id 121 is rejected, so the default save replaces the stored crystals and upgrades.
        Save(("savePresent", 121), ("redCrystals", 40), ("baseOreUpgrade", 30));
        Assert.Contains("Invalid save ID", StartLogged());
        Assert.Equal(122, PlayerPrefs.GetInt("savePresent"));
        Assert.Equal(0, PlayerPrefs.GetInt("redCrystals"));
        Assert.Equal(0, PlayerPrefs.GetInt("baseOreUpgrade"));
    }

    [Fact]
    public void UpgradesAreBoughtTickedAndSavedWhenLeaving()
    {
        Save(("savePresent", 122), ("redCrystals", 35), ("greenCrystals", 10), ("blueCrystals", 2));
        Start();
        Run("click Upgrades", "wait 0.1", "click Tab Machinegun");
        Assert.Equal("35", TextOf("UpgradeMenu/RedCrystals"));
        Assert.Equal(ResourceData.redCrystalsColor, Find("UpgradeMenu/RedCrystals").GetComponent<Text>().color);
        // The second range upgrade stays locked until the first is bought.
        Assert.False(ButtonOf("machinegunRangeUpgrade2").interactable);

        Run("click machinegunRangeUpgrade1");
        Assert.Equal(1f, PlayerPrefs.GetFloat("machinegunRangeUpgrade"));
        Assert.Equal(1, PlayerPrefs.GetInt("machinegunRangeUpgradeCnt"));
        Assert.True(Ticked("machinegunRangeUpgrade1"));
        Assert.False(ButtonOf("machinegunRangeUpgrade1").interactable);
        Assert.True(ButtonOf("machinegunRangeUpgrade2").interactable);
        // The first range upgrade costs 10 red crystals: 35 becomes 25, in the text and in
        // PlayerPrefs.
        Assert.Equal("25", TextOf("UpgradeMenu/RedCrystals"));
        Assert.Equal(25, PlayerPrefs.GetInt("redCrystals"));

        Run("click Tab Generator", "click generatorEnergyUpgrade1");
        Assert.Equal(10, PlayerPrefs.GetInt("generatorEnergyUpgrade"));
        // Switching to the Generator tab hides the Machinegun tab's panel.
        Assert.Null(Find("MachinegunPanel"));

        Run("click Main menu", "wait 0.1");
        Assert.Equal("Main menu", EngineHost.ActiveScene);
        // After the generator upgrade also costs 10, 15 red crystals are stored once the menu is
        // left.
        Assert.Equal(15, PlayerPrefs.GetInt("redCrystals"));
        Run("click Upgrades", "wait 0.1", "click Tab Machinegun");
        Assert.True(Ticked("machinegunRangeUpgrade1"));
        Assert.True(ButtonOf("machinegunRangeUpgrade2").interactable);
        Run("click Launch again", "wait 0.1");
        Assert.Equal("Map one", EngineHost.ActiveScene);
    }

    [Fact]
    public void TooFewCrystalsWarnsAndSpendsNothing()
    {
        Save(("savePresent", 122), ("redCrystals", 25), ("greenCrystals", 5), ("blueCrystals", 0));
        Start();
        Run("click Upgrades", "wait 0.1", "click Tab Base", "click baseOreUpgrade1");
        Assert.Equal("15", TextOf("UpgradeMenu/RedCrystals"));

        // With 15 red crystals the second ore upgrade cannot be paid, so it warns and spends
        // nothing; the warning disappears within 5.1 seconds.
        Run("click baseOreUpgrade2");
        Assert.Equal("Not enough crystals", TextOf("WarningSystem/Warning"));
        Assert.Equal("15", TextOf("UpgradeMenu/RedCrystals"));
        Assert.Equal("5", TextOf("UpgradeMenu/GreenCrystals"));
        Assert.Equal(1, PlayerPrefs.GetInt("baseOreUpgradeCnt"));
        Assert.True(ButtonOf("baseOreUpgrade2").interactable);
        Run("wait 5.1");
        Assert.Null(Find("WarningSystem/Warning"));
    }

    [Fact]
    public void SoloUpgradeIsBoughtOnceAndUnlocksItsLockedButton()
    {
        Save(("savePresent", 122), ("redCrystals", 100), ("greenCrystals", 100), ("blueCrystals", 0));
        Start();
        Run("click Upgrades", "wait 0.1", "click Tab MiningDrill");
        Assert.False(ButtonOf("miningDrillBlueUpgrade").interactable);

        // The second click charges nothing: 100 - 20 = 80 red crystals after one purchase, and a
        // solo upgrade stores 1 with its count left at 0.
        Run("click miningDrillGreenUpgrade", "click miningDrillGreenUpgrade");
        Assert.Equal(1, PlayerPrefs.GetInt("miningDrillGreenUpgrade"));
        Assert.Equal(0, PlayerPrefs.GetInt("miningDrillGreenUpgradeCnt"));
        Assert.Equal("80", TextOf("UpgradeMenu/RedCrystals"));
        // Once bought, the button no longer accepts clicks.
        Assert.Contains("no active button", Run("click miningDrillGreenUpgrade"));

        Run("click Main menu", "wait 0.1", "click Upgrades", "wait 0.1", "click Tab MiningDrill");
        Assert.True(Ticked("miningDrillGreenUpgrade"));
        Assert.False(ButtonOf("miningDrillGreenUpgrade").interactable);
        Assert.True(ButtonOf("miningDrillBlueUpgrade").interactable);
    }
}
