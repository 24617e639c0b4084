/*
 * Charges the machine gun's white ore price when it is placed and removes it with a warning if the
 * withdrawal is refused. Otherwise it sets the trigger range from shared building data.
 */
using UnityEngine;

public class MachinegunScript : MonoBehaviour {
    [SerializeField] private CircleCollider2D firingRangeCollider;

    private void Start() {
        if (!GameObject.Find("ResourceManager").GetComponent<ResourceManagerScript>().whiteOreUpdate(-ResourceData.buildingPrice["machinegun"])) {
            Destroy(gameObject);
            WarningSystem.displayWarning("Warning: Not enough white ore to build a machinegun", ResourceData.whiteOreColor, 5f);
            return;
        }

        firingRangeCollider.radius = BuildingData.machinegunRange;
    }
}
