/*
 * Runs a generator that burns one ore type each production cycle to make energy, and reports its
 * energy rate and ore drain to the resource manager. Each setProductionTo method swaps those
 * reported rates and restarts the single burn schedule. undoOreConsumption and the production
 * field let every switch, and OnDisable, take back exactly what was reported. An unpowered enable
 * or a refused ore withdrawal deactivates the building, and OnDisable then withdraws its rates.
 */
using UnityEngine;

public class GeneratorActiveScript : MonoBehaviour {
    [SerializeField] private PowerCounter powerCounter;

    private ResourceManagerScript resourceManager;
    /// <summary>
    /// Records which ore's drain is currently reported; none means there is nothing to give back.
    /// </summary>
    private string currentOre = "none";
    /// <summary>
    /// Energy per cycle for the current ore, which is also the amount currently counted in the
    /// manager's energy rate.
    /// </summary>
    private int production;


    private void Awake() {
        resourceManager = GameObject.Find("ResourceManager").GetComponent<ResourceManagerScript>();
        // Awake runs before OnEnable, so the red ore rates and burn schedule already exist when
        // the power check runs.
        setProductionToRedOre();
    }
    private void OnEnable() {
        // Only checks power. Deactivating here triggers OnDisable, which withdraws the rates set
        // in Awake.
        if (!powerCounter.isConnected()) {
            gameObject.SetActive(false);
            WarningSystem.displayWarning("Warning: Building does not have access to power", ResourceData.energyColor, 5f);
            return;
        }
    }
    private void OnDisable() {
        // Stops the burn schedule so no ore is taken while the generator is inactive.
        CancelInvoke();
        if (!QuitCheckerScript.AppIsQuitting) {
            undoOreConsumption();
            resourceManager.energyProductionUpdate(-production);
        }
        // Cleared so that a later switch reports the full new rate as a change from zero.
        production = 0;
    }
    public void setProductionToRedOre() {
        CancelInvoke();
        // The cast truncates. With a base of 10 and a multiplier of 1.5 this gives 15, and with
        // 1.25 it gives 12.
        int newProduction = (int) (ResourceData.generatorEnergyProduction * ResourceData.generatorRedOreEnergyMultiplier);

        // Only the difference is reported, so switching from 15 to 12 reports -3 and the manager
        // never counts this generator twice.
        resourceManager.energyProductionUpdate(newProduction - production);
        production = newProduction;

        // Returns the previous ore's drain before the new one is charged. On the first call
        // currentOre is none, so nothing is returned.
        undoOreConsumption();
        currentOre = "redOre";
        resourceManager.redOreProductionUpdate(-ResourceData.generatorOreConsumption);
        // The CancelInvoke above keeps this the only burn schedule running.
        InvokeRepeating("consumeRedOreAndProduce", BuildingData.productionCycle, BuildingData.productionCycle);
    }
    public void setProductionToGreenOre() {
        CancelInvoke();
        int newProduction = (int) (ResourceData.generatorEnergyProduction * ResourceData.generatorGreenOreEnergyMultiplier);

        resourceManager.energyProductionUpdate(newProduction - production);
        production = newProduction;

        undoOreConsumption();
        currentOre = "greenOre";
        resourceManager.greenOreProductionUpdate(-ResourceData.generatorOreConsumption);
        InvokeRepeating("consumeGreenOreAndProduce", BuildingData.productionCycle, BuildingData.productionCycle);
    }
    public void setProductionToBlueOre() {
        CancelInvoke();
        int newProduction = (int) (ResourceData.generatorEnergyProduction * ResourceData.generatorBlueOreEnergyMultiplier);

        resourceManager.energyProductionUpdate(newProduction - production);
        production = newProduction;

        undoOreConsumption();
        currentOre = "blueOre";
        resourceManager.blueOreProductionUpdate(-ResourceData.generatorOreConsumption);
        InvokeRepeating("consumeBlueOreAndProduce", BuildingData.productionCycle, BuildingData.productionCycle);
    }
    private void consumeRedOreAndProduce() {
        // When the withdrawal returns false, no energy is paid for that cycle and deactivating
        // runs OnDisable.
        if (!resourceManager.redOreUpdate(-ResourceData.generatorOreConsumption)) {
            gameObject.SetActive(false);
            WarningSystem.displayWarning("Warning: Generator ran out of red ore", ResourceData.redOreColor, 5f);
            return;
        }

        resourceManager.energyUpdate(production);
    }
    private void consumeGreenOreAndProduce() {
        if (!resourceManager.greenOreUpdate(-ResourceData.generatorOreConsumption)) {
            gameObject.SetActive(false);
            WarningSystem.displayWarning("Warning: Generator ran out of green ore", ResourceData.greenOreColor, 5f);
            return;
        }

        resourceManager.energyUpdate(production);
    }
    private void consumeBlueOreAndProduce() {
        if (!resourceManager.blueOreUpdate(-ResourceData.generatorOreConsumption)) {
            gameObject.SetActive(false);
            WarningSystem.displayWarning("Warning: Generator ran out of blue ore", ResourceData.blueOreColor, 5f);
            return;
        }

        resourceManager.energyUpdate(production);
    }
    /// <summary>
    /// Adds back exactly the drain the matching setter charged, then marks no ore as reported.
    /// </summary>
    private void undoOreConsumption() {
        switch (currentOre) {
            case "redOre": resourceManager.redOreProductionUpdate(ResourceData.generatorOreConsumption); break;
            case "greenOre": resourceManager.greenOreProductionUpdate(ResourceData.generatorOreConsumption); break;
            case "blueOre": resourceManager.blueOreProductionUpdate(ResourceData.generatorOreConsumption); break;
            case "none": break;
        }
        currentOre = "none";
    }

    public int getProduction() {
        return production;
    }
}
