/*
 * Writes the power station's build cost and energy figure into its build-menu entry once at start,
 * each in its resource color.
 */
using UnityEngine;
using UnityEngine.UI;

public class PowerStationInfoPanel : MonoBehaviour
{
    [SerializeField]Text oreCost, energyConsumption;

    // Start is called before the first frame update
    void Start() {
        oreCost.text = ResourceData.buildingPrice["powerStation"].ToString() + " wo";
        oreCost.color = ResourceData.whiteOreColor;
        energyConsumption.text = ResourceData.energyConsumption["powerStation"].ToString() + " en";
        energyConsumption.color = ResourceData.energyColor;
    }
}
