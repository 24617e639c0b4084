/*
 * Charges the mining drill's white ore price when it is placed. If the withdrawal is refused, it
 * removes the drill with a warning.
 */
using UnityEngine;

public class MiningDrillScript : MonoBehaviour {
    private void Start() {
        if (!GameObject.Find("ResourceManager").GetComponent<ResourceManagerScript>().whiteOreUpdate(-ResourceData.buildingPrice["miningDrill"])) {
            Destroy(gameObject);
            WarningSystem.displayWarning("Warning: Not enough white ore to build a mining drill", ResourceData.whiteOreColor, 5f);
            return;
        }
    }
}
