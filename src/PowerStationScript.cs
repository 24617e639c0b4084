/*
 * Charges the power station's white ore price when it is placed and removes it with a warning if
 * the withdrawal is refused. Otherwise it sizes the building area and its highlight from shared
 * data.
 */
using UnityEngine;

public class PowerStationScript : MonoBehaviour {
    [SerializeField] private BoxCollider2D buildingArea;
    [SerializeField] private SpriteRenderer buildingAreaHighlight;

    private void Start() {
        if (!GameObject.Find("ResourceManager").GetComponent<ResourceManagerScript>().whiteOreUpdate(-ResourceData.buildingPrice["powerStation"])) {
            Destroy(gameObject);
            WarningSystem.displayWarning("Warning: Not enough white ore to build a power station", ResourceData.whiteOreColor, 5f);
            return;
        }

        buildingArea.size = BuildingData.powerStationBuildingArea;
        buildingAreaHighlight.size = BuildingData.powerStationBuildingArea;
    }
}
