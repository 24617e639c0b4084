using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs in Awake so the upgraded rates exist before any Start that reads them; other scripts read
/// these statics directly.
/// </summary>
public class ResourceData : MonoBehaviour
{
    private static int defaultBaseWhiteOreProduction = 50;
    /// <summary>
    /// Only valid after Awake has run; before that it is 0. Example: an upgrade of 30 gives 50 + 30
    /// = 80 ore per second.
    /// </summary>
    public static int baseWhiteOreProduction; // How much white ore produces the Base every second
    private static int defaultBaseEnergyProduction = 100;
    public static int baseEnergyProduction; // How much energy the Base produces

    public static int miningDrillOreProduction; // Mining Drill adds this amount of ore every second
    private static int defaultMiningDrillOreProduction = 20;
    /// <summary>
    /// Unlike the production values, this has no saved upgrade and keeps its set value.
    /// </summary>
    public static int miningDrillEnergyProduction = 40; // Mining Drill takes this amount of energy every second

    public static int generatorOreConsumption = 10; // Generators need this amount of ore per second to work (doesn't consume ore if the ore resource is 0)
    private static int defaultGeneratorEnergyProduction = 20;
    public static int generatorEnergyProduction; // Generators produce this amount of energy when there is enough ore for them 
    /// <summary>
    /// Example: with 20 energy production, green ore gives 20 × 2 = 40 and blue ore gives 20 × 3 =
    /// 60.
    /// </summary>
    public static float generatorRedOreEnergyMultiplier = 1f; // Generators use the ore resources to work, and each ore resource has different energy production multiplier
    public static float generatorGreenOreEnergyMultiplier = 2f;
    public static float generatorBlueOreEnergyMultiplier = 3f;

    public static int rafineryOreConsumption = 100; // Rafineries need this amount of ore per second to work (doesn't consume ore if there's not enough ore [not like the generator])
    private static int defaultRafineryCrystalProduction = 5; // It produces this amount of crystals per second (but it produces one crystal type from every ore type [it does consume various types of ore too])
    public static int rafineryCrystalProduction; // Rafineries produce this amount of crystals when there is enough ore for them 

    // Prices
    public static Dictionary<string, int> buildingPrice = new Dictionary<string, int>()
    {
        { "powerStation", 60 },
        { "miningDrill", 60 },
        { "pointLight", 30 },
        { "spotlight", 30 },
        { "machinegun", 150 },
        { "generator", 60 },
        { "rafinery", 500 },
    };

    // Energy consumptions (0 means the building produces energy)
    public static Dictionary<string, int> energyConsumption = new Dictionary<string, int>()
    {
        { "powerStation", 12 },
        { "miningDrill", 8},
        { "pointLight", 8},
        { "spotlight", 8},
        { "machinegun", 4},
        { "generator", 0 },
        { "rafinery", 30},
    };

    // Colors
    public static Color whiteOreColor = new Color(1, 1, 1);
    /// <summary>
    /// Each crystal colour uses the same values as the matching ore colour, so changing one will
    /// not change the other.
    /// </summary>
    public static Color redOreColor = new Color(0.88671875f, 0.03125f, 0.11328125f);
    public static Color greenOreColor = new Color(0.0546875f, 0.88671875f, 0.03125f);
    public static Color blueOreColor = new Color(0.03125f, 0.296875f, 0.88671875f);

    public static Color redCrystalsColor = new Color(0.88671875f, 0.03125f, 0.11328125f);
    public static Color greenCrystalsColor = new Color(0.0546875f, 0.88671875f, 0.03125f);
    public static Color blueCrystalsColor = new Color(0.03125f, 0.296875f, 0.88671875f);

    public static Color energyColor = new Color(0.89453125f, 0.80078125f, 0.0234375f);

    public static Color negativeColor = new Color(1, 0, 0); // Red
    public static Color noneColor = new Color(0.6f, 0.6f, 0.6f); // Grey

    private void Awake()
    {
        // Each rate is recomputed from its default plus the saved upgrade, so repeated Awake calls
        // never stack upgrades. A missing key adds 0.
        baseWhiteOreProduction = defaultBaseWhiteOreProduction + PlayerPrefs.GetInt("baseOreUpgrade", 0);
        baseEnergyProduction = defaultBaseEnergyProduction + PlayerPrefs.GetInt("baseEnergyUpgrade", 0);
        miningDrillOreProduction = defaultMiningDrillOreProduction + PlayerPrefs.GetInt("miningDrillOreUpgrade", 0);
        generatorEnergyProduction = defaultGeneratorEnergyProduction + PlayerPrefs.GetInt("generatorEnergyUpgrade", 0);
        rafineryCrystalProduction = defaultRafineryCrystalProduction + PlayerPrefs.GetInt("rafineryCrystalUpgrade", 0);
    }
}
