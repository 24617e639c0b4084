/*
 * Charges the generator's white ore price when it is placed. If the resource manager refuses the
 * withdrawal, it removes the generator with a warning.
 */
using UnityEngine;

public class GeneratorScript : MonoBehaviour {
    private void Start() {
        if (!GameObject.Find("ResourceManager").GetComponent<ResourceManagerScript>().whiteOreUpdate(-ResourceData.buildingPrice["generator"])) {
            Destroy(gameObject);
            WarningSystem.displayWarning("Warning: Not enough white ore to build a generator", ResourceData.whiteOreColor, 5f);
            return;
        }
    }
}
