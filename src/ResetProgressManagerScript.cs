using UnityEngine;

/// <summary>
/// This script is responsible for resetting the player's progress.
/// This script checks if the save file exists, and if it doesn't exist or the ID is wrong, it resets all values to default.
/// </summary>
public class ResetProgressManagerScript : MonoBehaviour
{
    private void Awake()
    {
        // Default -1 stands for an absent key, so a missing save resets progress here.
        if (PlayerPrefs.GetInt("savePresent", -1) == -1) // If save file is not present (yet)
        {
            Debug.Log("No save found");
            resetProgress();
        }
        else if (PlayerPrefs.GetInt("savePresent", -1) != 122) // If the save file ID is wrong
        {
            Debug.Log("Invalid save ID");
            resetProgress();
        }
        else
        {
            Debug.Log("Save found successfully");
        }
    }

    /// <summary>
    /// Public so it can also be called on demand; it deletes every PlayerPrefs key, not just the
    /// ones it writes back.
    /// </summary>
    public void resetProgress()
    {
        PlayerPrefs.DeleteAll();
        // Writing the marker first means the next Awake accepts this save as valid.
        PlayerPrefs.SetInt("savePresent", 122);

        PlayerPrefs.SetInt("redCrystals", 0);
        PlayerPrefs.SetInt("greenCrystals", 0);
        PlayerPrefs.SetInt("blueCrystals", 0);

        // Base stats
        PlayerPrefs.SetInt("baseEnergyReachUpgradeCnt", 0);
        // Float upgrades must be written with SetFloat, because reading one back with GetInt would
        // not return the stored value.
        PlayerPrefs.SetFloat("baseEnergyReachUpgrade", 0.0f);
        PlayerPrefs.SetInt("baseLightUpgradeCnt", 0);
        PlayerPrefs.SetFloat("baseLightUpgrade", 0.0f);
        PlayerPrefs.SetInt("baseEnergyUpgradeCnt", 0);
        PlayerPrefs.SetInt("baseEnergyUpgrade", 0);
        PlayerPrefs.SetInt("baseOreUpgradeCnt", 0);
        PlayerPrefs.SetInt("baseOreUpgrade", 0);

        // Power station stats
        PlayerPrefs.SetInt("powerStationEnergyReachUpgradeCnt", 0);
        PlayerPrefs.SetFloat("powerStationEnergyReachUpgrade", 0.0f);
        PlayerPrefs.SetInt("powerStationSymbiosisUpgrade", 0);
        PlayerPrefs.SetInt("powerStationRuinActivationUpgrade", 0);

        // Mining drill stats
        PlayerPrefs.SetInt("miningDrillOreUpgradeCnt", 0);
        PlayerPrefs.SetInt("miningDrillOreUpgrade", 0);
        PlayerPrefs.SetInt("miningDrillGreenUpgrade", 0);
        PlayerPrefs.SetInt("miningDrillBlueUpgrade", 0);
        PlayerPrefs.SetInt("miningDrillLavaUpgrade", 0);

        // Light sources' stats
        PlayerPrefs.SetInt("pointLightLightUpgradeCnt", 0);
        PlayerPrefs.SetFloat("pointLightLightUpgrade", 0.0f);
        PlayerPrefs.SetInt("spotlightLightUpgradeCnt", 0);
        PlayerPrefs.SetFloat("spotlightLightUpgrade", 0.0f);

        // Machinegun stats
        PlayerPrefs.SetInt("machinegunRangeUpgradeCnt", 0);
        PlayerPrefs.SetFloat("machinegunRangeUpgrade", 0.0f);

        // Generator stats
        PlayerPrefs.SetInt("generatorEnergyUpgradeCnt", 0);
        PlayerPrefs.SetInt("generatorEnergyUpgrade", 0);

        // Rafinery stats
        PlayerPrefs.SetInt("rafineryCrystalUpgradeCnt", 0);
        PlayerPrefs.SetInt("rafineryCrystalUpgrade", 0);

        // Flushes to disk at once, so a crash right after a reset does not bring the old save
        // back.
        PlayerPrefs.Save();
    }
}
