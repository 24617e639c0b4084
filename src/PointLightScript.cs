/*
 * Charges the point light's white ore price when it is placed and removes it with a warning if the
 * withdrawal is refused. Otherwise it gives the light and its collider the same radius, whereas
 * the base insets its collider by half a unit.
 */
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;

public class PointLightScript : MonoBehaviour {
    [SerializeField] private Light2D mainLight;
    [SerializeField] private CircleCollider2D mainLightCollider;

    private void Start() {
        if (!GameObject.Find("ResourceManager").GetComponent<ResourceManagerScript>().whiteOreUpdate(-ResourceData.buildingPrice["pointLight"])) {
            Destroy(gameObject);
            WarningSystem.displayWarning("Warning: Not enough white ore to build a point light", ResourceData.whiteOreColor, 5f);
            return;
        }

        mainLight.pointLightOuterRadius = BuildingData.pointLightLightRadius;
        mainLightCollider.radius = BuildingData.pointLightLightRadius;
    }
}
