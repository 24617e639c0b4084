using UnityEngine;

/// <summary>
/// Keeps the point light's energy drain reported while powered and charges it every cycle.
/// </summary>
public class PointLightActiveScript : MonoBehaviour {
    [SerializeField] private PowerCounter powerCounter;
    private ResourceManagerScript resourceManager;


    private void Awake() {
        resourceManager = GameObject.Find("ResourceManager").GetComponent<ResourceManagerScript>();
    }
    private void OnEnable() {
        // An unpowered light disables itself. OnDisable then adds back a drain that was never
        // subtracted.
        if (!powerCounter.isConnected()) {
            gameObject.SetActive(false);
            WarningSystem.displayWarning("Warning: Building does not have access to power", ResourceData.energyColor, 5f);
            return;
        }

        InvokeRepeating("consumeAndProduce", BuildingData.productionCycle, BuildingData.productionCycle);
        // The drain rate is reported negative here and restored in OnDisable.
        resourceManager.energyProductionUpdate(-ResourceData.energyConsumption["pointLight"]);
    }
    private void OnDisable() {
        CancelInvoke();
        if (!QuitCheckerScript.AppIsQuitting)
            resourceManager.energyProductionUpdate(ResourceData.energyConsumption["pointLight"]);
    }
    private void consumeAndProduce() {
        // A failed withdrawal switches the light off.
        if (!resourceManager.energyUpdate(-ResourceData.energyConsumption["pointLight"])) {
            gameObject.SetActive(false);
            WarningSystem.displayWarning("Warning: Point light ran out of energy", ResourceData.energyColor, 5f);
        }
    }
}
