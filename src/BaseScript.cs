/*
 * Sizes the base's light, light collider and building area from shared building data at start,
 * adding a serialized adjustment to both light radii.
 */
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;

public class BaseScript : MonoBehaviour {
    [SerializeField] private float showcaseLightAdjustment;

    [SerializeField] private Light2D mainLight;
    [SerializeField] private CircleCollider2D mainLightCollider;
    [SerializeField] private BoxCollider2D buildingArea;
    [SerializeField] private SpriteRenderer buildingAreaHighlight;


    private void Start() {
        mainLight.pointLightOuterRadius = BuildingData.baseLightRadius + showcaseLightAdjustment;
        // The collider sits half a unit inside the light. With a base radius of 6 and no
        // adjustment, the light reaches 6 and the collider 5.5.
        mainLightCollider.radius = BuildingData.baseLightRadius - 0.5f + showcaseLightAdjustment;
        buildingArea.size = BuildingData.baseBuildingArea;
        buildingAreaHighlight.size = BuildingData.baseBuildingArea;
    }
}
