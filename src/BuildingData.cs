/*
 * Holds static building stats that other scripts share: production cycle, health colour, max
 * health per building type, and the reach, light and range values. Awake rebuilds the upgradeable
 * values from defaults plus PlayerPrefs upgrade levels. Until an instance has woken those fields
 * stay zero, so they must be read afterwards.
 */
using System.Collections.Generic;
using UnityEngine;

public class BuildingData : MonoBehaviour
{
    public static float productionCycle = 6f;

    public static Vector2 baseBuildingArea;
    private static float defaultBaseBuildingArea = 5f;

    public static float baseLightRadius;
    private static float defaultBaseLightRadius = 4f;

    public static Vector2 powerStationBuildingArea;
    private static float defaultPowerStationBuildingArea = 5f;

    public static float pointLightLightRadius;
    private static float defaultPointLightLightRadius = 3f;

    public static float spotlightLightRadius;
    private static float defaultSpotlightLightRadius = 8.5f;

    public static float machinegunRange;
    private static float defaultMachinegunRange = 7f;

    public static Color healthColor = new Color(0.59765625f, 0.59765625f, 0.59765625f);

    /// <summary>
    /// Keys are building type names and must match the callers' strings exactly, such as
    /// "rafinery".
    /// </summary>
    public static Dictionary<string, int> maxHealth = new Dictionary<string, int>()
    {
        { "base", 1000 },
        { "powerStation", 100 },
        { "miningDrill", 100 },
        { "pointLight", 200 },
        { "spotlight", 200 },
        { "machinegun", 400 },
        { "generator", 100 },
        { "rafinery", 100 },
    };

    void Awake()
    {
        // Each reach level widens the square by 2, one unit per side, e.g. level 3 gives 5 + 3 * 2
        // = 11 by 11.
        baseBuildingArea.x = defaultBaseBuildingArea + PlayerPrefs.GetFloat("baseEnergyReachUpgrade", 0) * 2;
        baseBuildingArea.y = defaultBaseBuildingArea + PlayerPrefs.GetFloat("baseEnergyReachUpgrade", 0) * 2;

        // Light and range upgrades add one unit per level, e.g. a machinegun at level 2 reaches 7
        // + 2 = 9.
        baseLightRadius = defaultBaseLightRadius + PlayerPrefs.GetFloat("baseLightUpgrade", 0);

        powerStationBuildingArea.x = defaultPowerStationBuildingArea + PlayerPrefs.GetFloat("powerStationEnergyReachUpgrade", 0) * 2;
        powerStationBuildingArea.y = defaultPowerStationBuildingArea + PlayerPrefs.GetFloat("powerStationEnergyReachUpgrade", 0) * 2;

        pointLightLightRadius = defaultPointLightLightRadius + PlayerPrefs.GetFloat("pointLightLightUpgrade", 0);

        spotlightLightRadius = defaultSpotlightLightRadius + PlayerPrefs.GetFloat("spotlightLightUpgrade", 0);

        machinegunRange = defaultMachinegunRange + PlayerPrefs.GetFloat("machinegunRangeUpgrade", 0);
    }
}
