/*
 * Reports the machine gun's energy upkeep to the resource manager while it is enabled, and pays
 * that upkeep each production cycle once power is confirmed. Missing power or a refused payment
 * deactivates it with a warning. OnDisable then stops the schedule and, unless the app is
 * quitting, returns the reported upkeep.
 */
using UnityEngine;

public class MachinegunActiveScript : MonoBehaviour {
    [SerializeField] private PowerCounter powerCounter;
    private ResourceManagerScript resourceManager;


    private void Awake() {
        resourceManager = GameObject.Find("ResourceManager").GetComponent<ResourceManagerScript>();
    }
    private void OnEnable() {
        // The drain is reported first, so the OnDisable that follows an unpowered start gives
        // back only what was taken.
        resourceManager.energyProductionUpdate(-ResourceData.energyConsumption["machinegun"]);
        if (!powerCounter.isConnected()) {
            gameObject.SetActive(false);
            WarningSystem.displayWarning("Warning: Building does not have access to power", ResourceData.energyColor, 5f);
            return;
        }

        InvokeRepeating("consumeAndProduce", BuildingData.productionCycle, BuildingData.productionCycle);
    }
    private void OnDisable() {
        CancelInvoke();
        if (!QuitCheckerScript.AppIsQuitting)
            resourceManager.energyProductionUpdate(ResourceData.energyConsumption["machinegun"]);
    }
    private void consumeAndProduce() {
        // A false return is the only failure signal. Deactivating here runs OnDisable, which
        // restores the energy rate.
        if (!resourceManager.energyUpdate(-ResourceData.energyConsumption["machinegun"])) {
            gameObject.SetActive(false);
            WarningSystem.displayWarning("Warning: Machinegun ran out of energy", ResourceData.energyColor, 5f);
        }
    }
}
