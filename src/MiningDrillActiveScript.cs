/*
 * Runs a mining drill that reads the minable tile under it once on enable. After that, one
 * schedule adds the tile's resource to the resource manager each production cycle while a second
 * schedule charges the energy upkeep. White and red ore need no unlock, but green ore, blue ore
 * and lava each need a saved upgrade flag, and lava yields energy instead of ore. The product
 * field records which rate was reported, so OnDisable withdraws exactly that rate along with the
 * energy drain.
 */
using UnityEngine;

public class MiningDrillActiveScript : MonoBehaviour {
    [SerializeField] private PowerCounter powerCounter;
    private ResourceManagerScript resourceManager;
    /// <summary>
    /// Records which resource rate this drill has reported; none means only the energy drain needs
    /// undoing.
    /// </summary>
    private string product = "none";


    private void Awake() {
        resourceManager = GameObject.Find("ResourceManager").GetComponent<ResourceManagerScript>();
    }
    private void OnEnable() {
        // The energy drain is charged before the power and tile checks, and OnDisable restores it
        // on every exit path, including the early ones. No product is counted until one is chosen.
        resourceManager.energyProductionUpdate(-ResourceData.energyConsumption["miningDrill"]);
        product = "none";
        if (!powerCounter.isConnected()) {
            gameObject.SetActive(false);
            WarningSystem.displayWarning("Warning: Building does not have access to power", ResourceData.energyColor, 5f);
            return;
        }

        // Only colliders on the Minables layer at the drill's exact position count, and
        // OverlapPoint yields just one of them even if several overlap.
        Collider2D collider = Physics2D.OverlapPoint(transform.position, LayerMask.GetMask("Minables"));
        if (collider == null) {
            WarningSystem.displayWarning("Warning: There are no minable resources at this tile", 5f);
            gameObject.SetActive(false);
            return;
        }
        // Tags are compared as exact strings. A tag that matches no branch falls to the final else
        // and deactivates the drill.
        if (collider.tag == "whiteOre") {
            product = "whiteOre";
            InvokeRepeating("mineWhiteOre", BuildingData.productionCycle, BuildingData.productionCycle);

            // The rate is reported at the same time as mining is scheduled, and OnDisable's switch
            // on product takes it back.
            resourceManager.whiteOreProductionUpdate(ResourceData.miningDrillOreProduction);
        }
        else if (collider.tag == "redOre") {
            product = "redOre";
            InvokeRepeating("mineRedOre", BuildingData.productionCycle, BuildingData.productionCycle);

            resourceManager.redOreProductionUpdate(ResourceData.miningDrillOreProduction);
        }
        else if (collider.tag == "greenOre") {
            // GetInt returns 0 for a key that was never saved, so green ore stays locked until the
            // upgrade flag is stored.
            if (PlayerPrefs.GetInt("miningDrillGreenUpgrade") > 0) {
                product = "greenOre";
                InvokeRepeating("mineGreenOre", BuildingData.productionCycle, BuildingData.productionCycle);

                resourceManager.greenOreProductionUpdate(ResourceData.miningDrillOreProduction);
            }
            else {
                WarningSystem.displayWarning("Warning: You do not have the upgrade needed to mine green ore", ResourceData.greenOreColor, 5f);
                gameObject.SetActive(false);
                return;
            }
        }
        else if (collider.tag == "blueOre") {
            if (PlayerPrefs.GetInt("miningDrillBlueUpgrade") > 0) {
                product = "blueOre";
                InvokeRepeating("mineBlueOre", BuildingData.productionCycle, BuildingData.productionCycle);

                resourceManager.blueOreProductionUpdate(ResourceData.miningDrillOreProduction);
            }
            else {
                WarningSystem.displayWarning("Warning: You do not have the upgrade needed to mine blue ore", ResourceData.blueOreColor, 5f);
                gameObject.SetActive(false);
                return;
            }
        }
        else if (collider.tag == "lava") {
            if (PlayerPrefs.GetInt("miningDrillLavaUpgrade") > 0) {
                product = "lava";
                InvokeRepeating("mineLava", BuildingData.productionCycle, BuildingData.productionCycle);

                // Lava adds to the energy rate. With an upkeep of 2 and a lava production of 5,
                // the drill moves the net rate by +3.
                resourceManager.energyProductionUpdate(ResourceData.miningDrillEnergyProduction);
            }
            else {
                WarningSystem.displayWarning("Warning: You do not have the upgrade needed to mine lava", ResourceData.energyColor, 5f);
                gameObject.SetActive(false);
                return;
            }
        }
        else {
            // This path deactivates the drill without showing a warning.
            gameObject.SetActive(false);
            return;
        }
        // Reached only after a product is chosen. The upkeep runs on its own schedule beside the
        // mining one.
        InvokeRepeating("consumeAndProduce", BuildingData.productionCycle, BuildingData.productionCycle);
    }
    private void OnDisable() {
        // Stops both the mining schedule and the upkeep schedule.
        CancelInvoke();

        if (!QuitCheckerScript.AppIsQuitting) {
            resourceManager.energyProductionUpdate(ResourceData.energyConsumption["miningDrill"]);
            // There is no case for none, so a drill that never chose a product gets only its
            // energy drain back.
            switch (product) {
                case "whiteOre": resourceManager.whiteOreProductionUpdate(-ResourceData.miningDrillOreProduction); break;
                case "redOre": resourceManager.redOreProductionUpdate(-ResourceData.miningDrillOreProduction); break;
                case "greenOre": resourceManager.greenOreProductionUpdate(-ResourceData.miningDrillOreProduction); break;
                case "blueOre": resourceManager.blueOreProductionUpdate(-ResourceData.miningDrillOreProduction); break;
                case "lava": resourceManager.energyProductionUpdate(-ResourceData.miningDrillEnergyProduction); break;
            }
        }
    }
    /// <summary>
    /// Returns none after an early exit from OnEnable; otherwise it returns the last product
    /// chosen, even after the drill is disabled.
    /// </summary>
    public string getProduct() {
        return product;
    }
    /// <summary>
    /// A refused upkeep payment deactivates the drill, and OnDisable then cancels mining as well.
    /// </summary>
    private void consumeAndProduce() {
        if (!resourceManager.energyUpdate(-ResourceData.energyConsumption["miningDrill"])) {
            gameObject.SetActive(false);
            WarningSystem.displayWarning("Warning: Mining drill ran out of energy", ResourceData.energyColor, 5f);
        }
    }
    /// <summary>
    /// Each mining method adds the fixed per-cycle amount and ignores the manager's return value.
    /// </summary>
    private void mineRedOre() {
        resourceManager.redOreUpdate(ResourceData.miningDrillOreProduction);
    }
    private void mineWhiteOre() {
        resourceManager.whiteOreUpdate(ResourceData.miningDrillOreProduction);
    }
    private void mineGreenOre() {
        resourceManager.greenOreUpdate(ResourceData.miningDrillOreProduction);
    }
    private void mineBlueOre() {
        resourceManager.blueOreUpdate(ResourceData.miningDrillOreProduction);
    }
    /// <summary>
    /// Lava income goes to energy, matching the rate reported in OnEnable.
    /// </summary>
    private void mineLava() {
        resourceManager.energyUpdate(ResourceData.miningDrillEnergyProduction);
    }
}
