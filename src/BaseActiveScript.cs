/*
 * Gives the base a steady income of energy and white ore each production cycle and reports those
 * rates to the shared resource manager. When it is disabled while the app is not quitting and
 * launching is enabled, it asks the manager to save crystals and exit.
 */
using UnityEngine;

public class BaseActiveScript : MonoBehaviour {
    private ResourceManagerScript resourceManager;
    [SerializeField] private bool launchingEnabled = true;

    private void OnEnable() {
        if (resourceManager == null)
            resourceManager = GameObject.Find("ResourceManager").GetComponent<ResourceManagerScript>();

        InvokeRepeating("consumeAndProduce", BuildingData.productionCycle, BuildingData.productionCycle);
        // Deferred rather than called here, so the rate report runs after enabling has finished.
        Invoke("delayedProductionUpdate", 0f);
    }
    private void delayedProductionUpdate() {
        resourceManager.energyProductionUpdate(ResourceData.baseEnergyProduction);
        resourceManager.whiteOreProductionUpdate(ResourceData.baseWhiteOreProduction);
    }
    private void OnDisable() {
        if (resourceManager != null && !QuitCheckerScript.AppIsQuitting && launchingEnabled)
            resourceManager.saveCrystalsAndExit(false);
    }
    private void consumeAndProduce() {
        resourceManager.energyUpdate(ResourceData.baseEnergyProduction);
        resourceManager.whiteOreUpdate(ResourceData.baseWhiteOreProduction);
    }
}
