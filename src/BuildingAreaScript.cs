/*
 * Adds one power connection to each PowerCounter found inside this object's box when it is
 * enabled, and removes one when it is disabled. Buildings always count unless they share this
 * object's root. Ruins and Mushrooms count only while their PlayerPrefs upgrade flag equals 1.
 * activate and deactivate run the same queries, so their effects cancel only if size, position,
 * flags and nearby objects are unchanged in between.
 */
using UnityEngine;

public class BuildingAreaScript : MonoBehaviour
{
    Vector2 buildingAreaSize;

    BoxCollider2D buildingArea;

    void Awake()
    {
        buildingArea = gameObject.GetComponent<BoxCollider2D>();
    }

    void OnEnable()
    {
        // The overlap query runs 0.01 s after enabling rather than during OnEnable itself.
        Invoke(nameof(activate), 0.01f);
    }

    private void OnDisable()
    {
        deactivate();
    }

    private void activate()
    {
        // Size is reread on each call, so a change to the collider after Awake is used.
        buildingAreaSize = buildingArea.size;
        // The box is centred on transform.position with the collider's full width and height at
        // angle 0, so the collider's offset is not applied.
        Collider2D[] buildingsInArea = Physics2D.OverlapBoxAll(transform.position, buildingAreaSize, 0, LayerMask.GetMask("Buildings"));

        foreach (Collider2D building in buildingsInArea)
        {
            // Skipping colliders under the same root keeps the area's own building and its
            // children from counting themselves.
            if (building.transform.root != transform.root)
            {
                PowerCounter buildingPowerCounter = building.gameObject.GetComponent<PowerCounter>();

                if (buildingPowerCounter != null)
                {
                    buildingPowerCounter.addConnection();
                }
            }
        }

        // With the default of 0, ruins are ignored until the key is stored as exactly 1.
        if (PlayerPrefs.GetInt("powerStationRuinActivationUpgrade", 0) == 1)
        {
            Collider2D[] ruinsInArea = Physics2D.OverlapBoxAll(transform.position, buildingAreaSize, 0, LayerMask.GetMask("Ruins"));

            foreach (Collider2D ruin in ruinsInArea)
            {
                PowerCounter buildingPowerCounter = ruin.gameObject.GetComponent<PowerCounter>();

                if (buildingPowerCounter != null)
                {
                    buildingPowerCounter.addConnection();
                }
            }
        }

        if (PlayerPrefs.GetInt("powerStationSymbiosisUpgrade", 0) == 1)
        {
            Collider2D[] mushroomsInArea = Physics2D.OverlapBoxAll(transform.position, buildingAreaSize, 0, LayerMask.GetMask("Mushrooms"));

            foreach (Collider2D mushroom in mushroomsInArea)
            {
                PowerCounter buildingPowerCounter = mushroom.gameObject.GetComponent<PowerCounter>();

                if (buildingPowerCounter != null)
                {
                    buildingPowerCounter.addConnection();
                }
            }
        }
    }

    private void deactivate()
    {
        // This must mirror activate's query so that each addConnection gets a matching
        // removeConnection.
        buildingAreaSize = buildingArea.size;
        Collider2D[] buildingsInArea = Physics2D.OverlapBoxAll(transform.position, buildingAreaSize, 0, LayerMask.GetMask("Buildings"));

        foreach (Collider2D building in buildingsInArea)
        {
            if (building.transform.root != transform.root)
            {
                PowerCounter buildingPowerCounter = building.gameObject.GetComponent<PowerCounter>();

                if (buildingPowerCounter != null)
                {
                    buildingPowerCounter.removeConnection();
                }
            }
        }

        if (PlayerPrefs.GetInt("powerStationRuinActivationUpgrade", 0) == 1)
        {
            Collider2D[] ruinsInArea = Physics2D.OverlapBoxAll(transform.position, buildingAreaSize, 0, LayerMask.GetMask("Ruins"));

            foreach (Collider2D ruin in ruinsInArea)
            {
                PowerCounter buildingPowerCounter = ruin.gameObject.GetComponent<PowerCounter>();

                if (buildingPowerCounter != null)
                {
                    buildingPowerCounter.removeConnection();
                }
            }
        }

        if (PlayerPrefs.GetInt("powerStationSymbiosisUpgrade", 0) == 1)
        {
            Collider2D[] mushroomsInArea = Physics2D.OverlapBoxAll(transform.position, buildingAreaSize, 0, LayerMask.GetMask("Mushrooms"));

            foreach (Collider2D mushroom in mushroomsInArea)
            {
                PowerCounter buildingPowerCounter = mushroom.gameObject.GetComponent<PowerCounter>();

                if (buildingPowerCounter != null)
                {
                    buildingPowerCounter.removeConnection();
                }
            }
        }
    }
}
