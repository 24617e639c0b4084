/*
 * Charges the rafinery's white ore price when it is placed. If whiteOreUpdate reports failure, it
 * removes the new building and shows a warning. A ResourceManager object must exist in the scene.
 */
using UnityEngine;

public class RafineryScript : MonoBehaviour
{
    void Start()
    {
        if (GameObject.Find("ResourceManager").GetComponent<ResourceManagerScript>().whiteOreUpdate(-ResourceData.buildingPrice["rafinery"]))
        {
            return;
        }

        Destroy(gameObject);
        WarningSystem.displayWarning("Warning: Not enough white ore to build a rafinery", ResourceData.whiteOreColor);
    }
}
