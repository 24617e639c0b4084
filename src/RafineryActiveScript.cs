/*
 * Runs a refinery that turns one ore type into matching crystals each production cycle, while a
 * separate schedule charges its energy upkeep. Each setProductionTo method withdraws the previous
 * ore drain and crystal rate, reports the new pair and restarts only the ore schedule. Awake
 * starts on red ore before OnEnable checks power. An unpowered start, a refused ore withdrawal or
 * a refused upkeep payment deactivates the refinery, and OnDisable then cancels both schedules and
 * withdraws its reported rates.
 */
using UnityEngine;

public class RafineryActiveScript : MonoBehaviour {
    [SerializeField] private PowerCounter powerCounter;

    private ResourceManagerScript resourceManager;
    /// <summary>
    /// Records the ore whose drain and crystal rate are currently reported; none means there is
    /// nothing to withdraw.
    /// </summary>
    private string currentOre = "none";


    private void Awake() {
        resourceManager = GameObject.Find("ResourceManager").GetComponent<ResourceManagerScript>();
        // Runs before OnEnable, so the red ore rates exist even if the power check then
        // deactivates the object; OnDisable takes them back.
        setProductionToRedOre();
    }
    private void OnEnable() {
        // The drain is reported first, so the OnDisable that follows an unpowered start gives
        // back only what was taken.
        resourceManager.energyProductionUpdate(-ResourceData.energyConsumption["rafinery"]);
        if (!powerCounter.isConnected()) {
            gameObject.SetActive(false);
            WarningSystem.displayWarning("Warning: Building does not have access to power", ResourceData.energyColor, 5f);
            return;
        }

        // Upkeep runs under its own method name, so cancelOreCycle can stop ore work without
        // touching it.
        InvokeRepeating("consumeEnergy", BuildingData.productionCycle, BuildingData.productionCycle);
    }
    private void OnDisable() {
        CancelInvoke();
        if (!QuitCheckerScript.AppIsQuitting) {
            undoOreConsumption();
            currentOre = "none";
            resourceManager.energyProductionUpdate(ResourceData.energyConsumption["rafinery"]);
        }
    }
    public void setProductionToRedOre() {
        // Only the ore cycle is cancelled; the energy upkeep keeps its own schedule.
        cancelOreCycle();
        // Returns the old ore drain and crystal rate first. On the first call currentOre is none,
        // so nothing changes.
        undoOreConsumption();

        currentOre = "redOre";
        resourceManager.redOreProductionUpdate(-ResourceData.rafineryOreConsumption);
        // The ore drain and crystal gain are reported as a pair, and undoOreConsumption reverses
        // both.
        resourceManager.redCrystalsProductionUpdate(ResourceData.rafineryCrystalProduction);
        // cancelOreCycle above ensures this is the only ore schedule running.
        InvokeRepeating("consumeRedOreAndProduce", BuildingData.productionCycle, BuildingData.productionCycle);
    }
    public void setProductionToGreenOre() {
        cancelOreCycle();
        undoOreConsumption();

        currentOre = "greenOre";
        resourceManager.greenOreProductionUpdate(-ResourceData.rafineryOreConsumption);
        resourceManager.greenCrystalsProductionUpdate(ResourceData.rafineryCrystalProduction);
        InvokeRepeating("consumeGreenOreAndProduce", BuildingData.productionCycle, BuildingData.productionCycle);
    }
    public void setProductionToBlueOre() {
        cancelOreCycle();
        undoOreConsumption();

        currentOre = "blueOre";
        resourceManager.blueOreProductionUpdate(-ResourceData.rafineryOreConsumption);
        resourceManager.blueCrystalsProductionUpdate(ResourceData.rafineryCrystalProduction);
        InvokeRepeating("consumeBlueOreAndProduce", BuildingData.productionCycle, BuildingData.productionCycle);
    }
    /// <summary>
    /// Cancels by name so the consumeEnergy schedule survives; calling CancelInvoke with no name
    /// would stop the upkeep too.
    /// </summary>
    private void cancelOreCycle() {
        CancelInvoke("consumeRedOreAndProduce");
        CancelInvoke("consumeGreenOreAndProduce");
        CancelInvoke("consumeBlueOreAndProduce");
    }
    private void consumeRedOreAndProduce() {
        // When the ore withdrawal is refused, no crystals are added and deactivating runs
        // OnDisable.
        if (!resourceManager.redOreUpdate(-ResourceData.rafineryOreConsumption)) {
            gameObject.SetActive(false);
            WarningSystem.displayWarning("Warning: Rafinery ran out of red ore", ResourceData.redOreColor, 5f);
            return;
        }

        resourceManager.redCrystalsUpdate(ResourceData.rafineryCrystalProduction);
    }
    private void consumeGreenOreAndProduce() {
        if (!resourceManager.greenOreUpdate(-ResourceData.rafineryOreConsumption)) {
            gameObject.SetActive(false);
            WarningSystem.displayWarning("Warning: Rafinery ran out of green ore", ResourceData.greenOreColor, 5f);
            return;
        }

        resourceManager.greenCrystalsUpdate(ResourceData.rafineryCrystalProduction);
    }
    private void consumeBlueOreAndProduce() {
        if (!resourceManager.blueOreUpdate(-ResourceData.rafineryOreConsumption)) {
            gameObject.SetActive(false);
            WarningSystem.displayWarning("Warning: Rafinery ran out of blue ore", ResourceData.blueOreColor, 5f);
            return;
        }

        resourceManager.blueCrystalsUpdate(ResourceData.rafineryCrystalProduction);
    }
    /// <summary>
    /// A refused upkeep payment stops the refinery even when ore remains.
    /// </summary>
    private void consumeEnergy() {
        if (!resourceManager.energyUpdate(-ResourceData.energyConsumption["rafinery"])) {
            gameObject.SetActive(false);
            WarningSystem.displayWarning("Warning: Rafinery ran out of energy", ResourceData.energyColor, 5f);
        }
    }
    /// <summary>
    /// The signs are the reverse of the setters. With a consumption of 4 and a production of 1,
    /// switching from red to green moves red ore by +4 and red crystals by -1, then green ore by -4
    /// and green crystals by +1.
    /// </summary>
    private void undoOreConsumption() {
        switch (currentOre) {
            case "redOre":
                resourceManager.redOreProductionUpdate(ResourceData.rafineryOreConsumption);
                resourceManager.redCrystalsProductionUpdate(-ResourceData.rafineryCrystalProduction);
                break;
            case "greenOre":
                resourceManager.greenOreProductionUpdate(ResourceData.rafineryOreConsumption);
                resourceManager.greenCrystalsProductionUpdate(-ResourceData.rafineryCrystalProduction);
                break;
            case "blueOre":
                resourceManager.blueOreProductionUpdate(ResourceData.rafineryOreConsumption);
                resourceManager.blueCrystalsProductionUpdate(-ResourceData.rafineryCrystalProduction);
                break;
            case "none": break;
        }
        currentOre = "none";
    }
}
