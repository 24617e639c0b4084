/*
 * Charges the spotlight's white ore price when it is placed. If that succeeds, it sets the light's
 * outer radius from BuildingData. Otherwise it removes the new building and shows a warning.
 */
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;

public class SpotlightScript : MonoBehaviour
{
    [SerializeField]
    Light2D mainLight;
    [SerializeField]
    Transform mainLightColliderTransform;

    void Start()
    {
        if (GameObject.Find("ResourceManager").GetComponent<ResourceManagerScript>().whiteOreUpdate(-ResourceData.buildingPrice["spotlight"]))
        {
            mainLight.pointLightOuterRadius = BuildingData.spotlightLightRadius;
            // The collider's scale equals the radius, e.g. 8.5 with no upgrade, so it tracks the
            // light upgrades.
            mainLightColliderTransform.localScale = new Vector3(BuildingData.spotlightLightRadius, BuildingData.spotlightLightRadius, 1);
            return;
        }

        Destroy(gameObject);
        WarningSystem.displayWarning("Warning: Not enough white ore to build a spotlight", ResourceData.whiteOreColor);
    }
}
