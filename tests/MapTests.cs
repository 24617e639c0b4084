/*
 * Checks the economy and building rules of a match: resource rates and stocks, placement and cost,
 * power from stations, mining, generating and refining, building panels, pause, speed and camera.
 * A match starts with Play, optionally from a save built by SaveWith, and the tests act through
 * Run commands such as mouse, left, right and click before reading resource amounts, warnings and
 * panel texts. Stock changes are checked across six-second waits, since resources move in ticks at
 * that interval. Starting stocks used in the arithmetic are 1000 white ore, 100 energy, 200 red
 * ore and an energy rate of 100.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MapTests : Driver
{
    /// <summary>
    /// savePresent 122 is the save id accepted at start; MenuTests shows 121 being treated as
    /// invalid and reset.
    /// </summary>
    static readonly (string, object)[] goodSave = { ("savePresent", 122), ("redCrystals", 0), ("greenCrystals", 0), ("blueCrystals", 0) };

    /// <summary>
    /// Copies the good save and appends the given upgrade keys, so every upgraded save still
    /// carries a valid id and zero crystals.
    /// </summary>
    static (string, object)[] SaveWith(params (string, object)[] upgrades)
    {
        var all = new System.Collections.Generic.List<(string, object)>(goodSave);
        all.AddRange(upgrades);
        return all.ToArray();
    }

    /// <summary>
    /// Find returns null for objects that are switched off, so Active reports whether a path is
    /// currently on.
    /// </summary>
    static bool Active(string path) => Find(path) != null;
    static Color ColourOf(string path) => Find(path).GetComponent<Text>().color;

    [Fact]
    public void BoughtUpgradesChangeTheRun()
    {
        Play(SaveWith(("baseOreUpgrade", 30), ("baseEnergyReachUpgrade", 1f), ("machinegunRangeUpgrade", 2f), ("pointLightLightUpgrade", 1f)));
        // 80 is the base white ore rate of 50 plus the 30 from the ore upgrade.
        Assert.Equal(80, Amount("WhiteOreRate"));
        Assert.Equal(new Vector2(7, 7), Find("Base/ActiveParts/BuildingArea").GetComponent<BoxCollider2D>().size);
        Build("Machinegun", (3, 0));
        Build("Point light", (-3, 1));
        Assert.Equal(9f, Find("Machinegun(Clone)/ActiveParts/Range").GetComponent<CircleCollider2D>().radius);
        Assert.Equal(4f, Find("PointLight(Clone)/ActiveParts/Light").GetComponent<CircleCollider2D>().radius);
    }

    [Fact]
    public void TheBaseAddsEnergyAndWhiteOreEverySixSeconds()
    {
        Play();
        Assert.Equal(100, Amount("EnergyRate"));
        Assert.Equal(50, Amount("WhiteOreRate"));
        Assert.Equal(ResourceData.energyColor, ColourOf("ResourceTable/Energy"));
        // Energy stays at 100 up to 5.8 seconds and rises by the rate of 100 at the six-second
        // tick, while white ore rises by 50 to 1050.
        Run("wait 5.8");
        Assert.Equal(100, Amount("Energy"));
        Run("wait 0.2");
        Assert.Equal(200, Amount("Energy"));
        Assert.Equal(1050, Amount("WhiteOre"));
        Build("Rafinery", (0, -2));
        Assert.Equal(-100, Amount("RedOreRate"));
        Assert.Equal(ResourceData.negativeColor, ColourOf("ResourceTable/RedOreRate"));
    }

    [Fact]
    public void BuildingPaysOnAFreeTileInAnAreaAndRefusesTheRest()
    {
        Play();
        Run("click Power station", "mouse 1.6 0.3", "left");
        Run("wait 0.1");
        // The click at (1.6,0.3) snaps to the tile (2,0), and the station's cost takes white ore
        // from 1000 to 940.
        Assert.Equal(new Vector3(2, 0, 0), Find("PowerStation(Clone)").transform.position);
        Assert.Equal(940, Amount("WhiteOre"));

        Run("mouse 0 0", "left");
        Assert.Equal("Warning: This tile is already occupied", Warning);
        Run("mouse 4 0", "left");
        Assert.Equal("Warning: This tile is already occupied", Warning);
        Run("mouse 10 10", "left");
        Assert.Equal("Warning: This tile is not within building area", Warning);
        // A right click leaves building mode, so the later click at (-2,0) builds nothing and only
        // one station exists.
        Run("right", "mouse -2 0", "left", "wait 0.1");
        Assert.Single(GameObject.FindGameObjectsWithTag("Building"), o => o.name == "PowerStation(Clone)");
        Run("wait 5");
        Assert.Null(Find("WarningSystem/Warning"));

        Build("Rafinery", (0, -2), (-2, 0));
        // 940 - 440 = 500 is one refinery's cost, so the second one at (-2,0) cannot be paid and
        // is not built.
        Assert.Equal(440, Amount("WhiteOre"));
        Assert.Equal("Warning: Not enough white ore to build a rafinery", Warning);
        Assert.Null(Find("Rafinery(Clone)", at: new Vector3(-2, 0, 0)));
    }

    /// <summary>
    /// Returns the first object with this exact name and position, or null; the at: argument picks
    /// this overload over the base Find.
    /// </summary>
    static GameObject Find(string name, Vector3 at)
    {
        foreach (GameObject o in EngineHost.Objects)
            if (o.name == name && o.transform.position == at) return o;
        return null;
    }

    [Fact]
    public void BuildingsRunOnlyInAPoweredAreaAndAStationConnectsAndReleasesThem()
    {
        Play();
        Build("Power station", (2, 0));
        Build("Point light", (4, 1));
        // The station and the light together draw 20 from the base rate of 100, and the ruin stays
        // off without its upgrade.
        Assert.Equal(80, Amount("EnergyRate"));
        Assert.False(Active("Ruin/ActiveParts"));

        Run("mouse 2 0", "left", "click Disable", "wait 0.1");
        Assert.Equal("Warning: Building lost access to power", Warning);
        Assert.False(Active("PointLight(Clone)/ActiveParts"));
        Assert.True(Active("PointLight(Clone)/UnpoweredIcon"));
        Assert.Equal(100, Amount("EnergyRate"));

        // Enabling the unpowered light twice only produces a warning, and its draw is not added
        // back.
        Run("mouse 4 1", "left", "click Enable", "wait 0.1", "click Enable", "wait 0.1");
        Assert.Equal("Warning: Building does not have access to power", Warning);
        Assert.Equal(100, Amount("EnergyRate"));

        Run("mouse 2 0", "left", "click Enable", "wait 0.1");
        Assert.True(Active("PointLight(Clone)/ActiveParts"));
        Assert.False(Active("PointLight(Clone)/UnpoweredIcon"));
        Assert.Equal(80, Amount("EnergyRate"));
        // Destroying the selected station cuts the light off again, returning the rate to 100.
        Run("click Destroy", "wait 0.1");
        Assert.False(Active("PointLight(Clone)/ActiveParts"));
        Assert.Equal(100, Amount("EnergyRate"));
    }

    [Theory]
    [InlineData("Power station", "Enable")]
    [InlineData("Spotlight", "Enable")]
    [InlineData("Machinegun", "Enable")]
    [InlineData("Mining drill", "Enable")]
    [InlineData("Rafinery", "Red ore")]
    public void AnUnpoweredBuildingSwitchedOnLeavesTheEnergyRate(string building, string button)
    {
        Play();
        Build("Power station", (2, 0));
        Build(building, (4, 1));
        Run("mouse 2 0", "left", "click Destroy", "wait 0.1");
        int rate = Amount("EnergyRate");
        // The building is selected and its button pressed twice after its station is destroyed;
        // the refinery uses its Red ore button instead of Enable.
        Run("mouse 4 1", "left", "wait 0.1", "click " + button, "wait 0.1", "click " + button, "wait 0.1");
        Assert.Equal("Warning: Building does not have access to power", Warning);
        Assert.Equal(rate, Amount("EnergyRate"));
    }

    [Fact]
    public void WithItsUpgradesAStationPowersTheRuinAndTheMushroom()
    {
        Play(SaveWith(("powerStationRuinActivationUpgrade", 1), ("powerStationSymbiosisUpgrade", 1)));
        Build("Power station", (2, 0));
        Assert.True(Active("Ruin/ActiveParts"));
        Assert.True(Active("Mushroom/ActiveParts"));
        Run("mouse 2 0", "left", "click Disable", "wait 0.1");
        Assert.False(Active("Ruin/ActiveParts"));
        Assert.False(Active("Mushroom/ActiveParts"));
    }

    [Fact]
    public void BuildingsThatCannotPayTheirEnergyStop()
    {
        Play();
        var tiles = new System.Collections.Generic.List<(int, int)>();
        // Fills the 5 by 5 square round the base except its centre, giving 24 tiles; at 8 each the
        // rate is 100 - 192 = -92.
        for (int x = -2; x <= 2; x++)
            for (int y = -2; y <= 2; y++)
                if (x != 0 || y != 0) tiles.Add((x, y));
        Build("Point light", tiles.ToArray());
        Assert.Equal(100 - 24 * 8, Amount("EnergyRate"));
        Run("wait 12");
        Assert.Equal("Warning: Point light ran out of energy", Warning);
        int running = 0;
        foreach (GameObject o in EngineHost.Objects)
            if (o.name == "ActiveParts" && o.transform.parent.name == "PointLight(Clone)" && o.activeSelf) running++;
        // After 12 seconds of negative rate some lights have stopped, and the rate must match only
        // those still running.
        Assert.True(running < 24);
        Assert.Equal(100 - running * 8, Amount("EnergyRate"));
    }

    [Fact]
    public void MiningDrillsMineTheOreUnderThemAndSpinTheirHeads()
    {
        Play();
        Build("Mining drill", (1, 1));
        Assert.Equal(70, Amount("WhiteOreRate"));
        float angle = Find("MiningDrill(Clone)/ActiveParts/DrillTop").transform.eulerAngles.z;
        Run("wait 6");
        Assert.NotEqual(angle, Find("MiningDrill(Clone)/ActiveParts/DrillTop").transform.eulerAngles.z);
        // One tick after building: 1000 - 60 for the drill + 50 base + 20 from the drill = 1010.
        Assert.Equal(1000 - 60 + 50 + 20, Amount("WhiteOre"));

        Build("Mining drill", (-1, -1));
        Assert.Equal("Warning: You do not have the upgrade needed to mine green ore", Warning);
        Assert.Equal(0, Amount("GreenOreRate"));
        Build("Mining drill", (0, -2));
        Assert.Equal("Warning: There are no minable resources at this tile", Warning);
        // Neither refused drill adds ore, and the rate shows only the first drill's draw of 8.
        Assert.Equal(100 - 8, Amount("EnergyRate"));
    }

    [Fact]
    public void UpgradedDrillsMineGreenOreAndLava()
    {
        Play(SaveWith(("miningDrillGreenUpgrade", 1), ("miningDrillLavaUpgrade", 1)));
        Build("Mining drill", (-1, -1), (0, 2));
        Assert.Equal(20, Amount("GreenOreRate"));
        // Two drills draw 8 each and the lava drill adds 40: 100 - 16 + 40 = 124.
        Assert.Equal(100 - 16 + 40, Amount("EnergyRate"));
        // Disable, Enable, Disable leaves the green drill off, so only its draw is gone from the
        // rate: 100 - 8 + 40 = 132.
        Run("mouse -1 -1", "left", "click Disable", "wait 0.1", "click Enable", "wait 0.1", "click Disable", "wait 0.1");
        Assert.Equal(0, Amount("GreenOreRate"));
        Assert.Equal(100 - 8 + 40, Amount("EnergyRate"));
    }

    [Fact]
    public void GeneratorBurnsThePickedOreUntilItRunsOut()
    {
        Play();
        Build("Generator", (2, 0));
        Assert.Equal(120, Amount("EnergyRate"));
        Assert.Equal(-10, Amount("RedOreRate"));
        Run("wait 6");
        // One tick at -10 red ore and +120 energy: red ore 200 to 190, energy 100 to 220.
        Assert.Equal(190, Amount("RedOre"));
        Assert.Equal(220, Amount("Energy"));

        Run("mouse 2 0", "left", "wait 0.1", "click Blue ore", "wait 0.1");
        Assert.Equal("10 bo", TextOf("GeneratorPanel/Ore"));
        // Switching to blue ore stops red ore use and raises the generator's output to 60 above
        // the base rate.
        Assert.Equal(160, Amount("EnergyRate"));
        Assert.Equal(0, Amount("RedOreRate"));
        Assert.Equal(-10, Amount("BlueOreRate"));
        Run("wait 6");
        Assert.Equal("Warning: Generator ran out of blue ore", Warning);
        Assert.Equal("none", TextOf("GeneratorPanel/Energy"));
        Assert.Equal(100, Amount("EnergyRate"));
        Assert.Equal(0, Amount("BlueOreRate"));
    }

    [Fact]
    public void RafineryTurnsOreIntoCrystalsUntilItRunsOut()
    {
        Play();
        Build("Rafinery", (0, -2));
        Run("mouse 0 -2", "left", "wait 0.1");
        // Selecting the refinery sets it to red ore at 5 crystals per tick.
        Assert.Equal("5 rc", TextOf("RafineryPanel/Crystals"));
        Assert.Equal(5, Amount("RedCrystalsRate"));
        Run("wait 6");
        Assert.Equal(5, Amount("RedCrystals"));
        Assert.Equal(100, Amount("RedOre"));
        // After one tick red ore is 200 - 100 = 100 and energy is 100 + 100 - 30 = 170, the
        // refinery drawing 30.
        Assert.Equal(100 + 100 - 30, Amount("Energy"));
        Run("wait 12");
        // The second tick uses the last 100 red ore for 10 crystals; after that it stops, warns,
        // and every rate it changed returns to its base value.
        Assert.Equal(10, Amount("RedCrystals"));
        Assert.Equal("Warning: Rafinery ran out of red ore", Warning);
        Assert.Equal(0, Amount("RedOreRate"));
        Assert.Equal(0, Amount("RedCrystalsRate"));
        Assert.Equal(100, Amount("EnergyRate"));
    }

    [Fact]
    public void AnUnpoweredGeneratorOrRafineryStartsNothingWhenItsOreIsPicked()
    {
        Play();
        Build("Power station", (2, 0));
        Build("Generator", (4, -1));
        Build("Rafinery", (4, 1));
        Run("mouse 2 0", "left", "click Destroy", "wait 0.1");
        // With the station destroyed both buildings are unpowered; picking red ore in each must
        // not start them, so after one tick red ore stays at 200 and energy is just 100 + 100.
        Run("mouse 4 -1", "left", "wait 0.1", "click Red ore", "mouse 4 1", "left", "wait 0.1", "click Red ore", "wait 6");
        Assert.Equal(0, Amount("RedOreRate"));
        Assert.Equal(200, Amount("RedOre"));
        Assert.Equal(0, Amount("RedCrystals"));
        Assert.Equal(200, Amount("Energy"));
        Assert.Equal("none", TextOf("RafineryPanel/Ore"));
        Assert.True(Active("Rafinery(Clone)/UnpoweredIcon"));
    }

    [Theory]
    [InlineData("Point light", "PointLight")]
    [InlineData("Power station", "PowerStation")]
    [InlineData("Mining drill", "MiningDrill")]
    [InlineData("Generator", "Generator")]
    [InlineData("Rafinery", "Rafinery")]
    public void APanelShowsTheSelectedBuildingsOwnHealth(string building, string prefab)
    {
        Play();
        Build(building, (-2, 2), (-2, -2));
        BuildingHealthScript health = Find(prefab + "(Clone)", at: new Vector3(-2, 2, 0)).GetComponent<BuildingHealthScript>();
        // Only the building at (-2,2) is damaged; selecting it, then the other one, then it again
        // checks the panel shows the selected building's own health.
        health.takeDamage(25);
        Run("mouse -2 2", "left", "wait 0.1", "right", "mouse -2 -2", "left", "wait 0.1", "right", "mouse -2 2", "left");
        Assert.Equal(health.getHealth() + " hp", TextOf(prefab + "Panel/Health"));
    }

    [Fact]
    public void SelectingABuildingOpensItsPanelAndTheOverlayShowsWhileBuilding()
    {
        Play();
        const string overlay = "object Base/ActiveParts/BuildingArea/AreaHighlight";
        // Run("show") lists scene objects, so the overlay path appears there only while building
        // mode or the Energy overlay is on.
        Assert.DoesNotContain(overlay, Run("show"));
        Run("click Spotlight");
        Assert.Contains(overlay, Run("show"));
        Run("mouse 1 0", "left", "right", "wait 0.1");
        Assert.DoesNotContain(overlay, Run("show"));
        Run("click Energy overlay");
        Assert.Contains(overlay, Run("show"));

        Run("mouse 1 0", "left", "wait 0.1");
        Assert.Equal("200 hp", TextOf("SpotlightPanel/Health"));
        Assert.Equal("8 en", TextOf("SpotlightPanel/Energy"));
        Run("click Disable", "wait 0.1");
        // A disabled spotlight shows "none" instead of its draw of 8.
        Assert.Equal("none", TextOf("SpotlightPanel/Energy"));
        Run("right", "wait 0.1");
        Assert.False(Active("SpotlightPanel"));

        Run("mouse 0 0", "left", "wait 0.1");
        Assert.Equal("1000 hp", TextOf("BasePanel/Health"));
        Run("mouse 1 0", "left", "click Destroy", "wait 0.1");
        Assert.Null(Find("Spotlight(Clone)"));
        Assert.False(Active("SpotlightPanel"));
    }

    [Fact]
    public void PauseMenuStopsTimeAndTheSpeedButtonsSetIt()
    {
        Play();
        Run("click Speed x2");
        Assert.Equal(2f, Time.timeScale);
        // The mouse moves to (-2,1) only after escape pauses the game, so the highlighter stays at
        // (3,3) until play resumes.
        Run("mouse 3 3", "wait 0.1", "key escape", "mouse -2 1", "wait 0.1");
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(new Vector3(3, 3, 0), Find("Highlighter").transform.position);
        Run("click How to play", "click Page 2");
        Assert.False(Active("HowToPlay/Page1"));
        Assert.True(Active("HowToPlay/Page2"));
        Run("click Back", "key escape", "wait 0.1");
        Assert.False(Active("PausePanel"));
        // Leaving the pause menu restores the x2 speed chosen before it, and the highlighter
        // catches up with the mouse.
        Assert.Equal(2f, Time.timeScale);
        Assert.Equal(new Vector3(-2, 1, 0), Find("Highlighter").transform.position);
    }

    [Fact]
    public void CameraPansAndZoomsAndHHidesTheInterface()
    {
        Play();
        Run("mouse 2.6 -1.4", "wait 0.1");
        // The mouse at (2.6,-1.4) snaps the highlighter to the nearest tile (3,-1).
        Assert.Equal(new Vector3(3, -1, 0), Find("Highlighter").transform.position);
        Run("move 1 0", "wait 1", "move 0 0", "wait 0.5");
        float x = Camera.main.transform.position.x;
        Assert.True(x > 5, "moved " + x);
        Run("scroll 120");
        Assert.True(Camera.main.orthographicSize < 10);
        // Fifty scroll steps each way push the orthographic size to its limits of 5 and 20.
        for (int i = 0; i < 50; i++) Run("scroll 120");
        Assert.Equal(5f, Camera.main.orthographicSize);
        for (int i = 0; i < 50; i++) Run("scroll -120");
        Assert.Equal(20f, Camera.main.orthographicSize);
        Run("key h");
        Assert.False(Active("UI"));
        Run("key h");
        Assert.True(Active("UI"));
        Assert.Equal("50 FPS", TextOf("FPS"));
    }
}
