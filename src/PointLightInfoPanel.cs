/*
 * Writes the point light's build cost and energy use into its build-menu entry once at start, each
 * in its resource color.
 */
using UnityEngine;
using UnityEngine.UI;

public class PointLightInfoPanel : MonoBehaviour
{
    [SerializeField]Text oreCost, energyConsumption;

    
    
    // Start is called before the first frame update
    void Start() {
        oreCost.text = ResourceData.buildingPrice["pointLight"].ToString() + " wo";
        oreCost.color = ResourceData.whiteOreColor;
        energyConsumption.text = ResourceData.energyConsumption["pointLight"].ToString() + " en";
        energyConsumption.color = ResourceData.energyColor;
    }
}
