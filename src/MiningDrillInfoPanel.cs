/*
 * Fills the mining drill's build-menu entry once at start with its price, energy use and ore
 * output from ResourceData.
 */
using UnityEngine;
using UnityEngine.UI;

public class MiningDrillInfoPanel : MonoBehaviour
{
    [SerializeField]Text oreCost, energyConsumption, oreProduction;

    
    
    // Start is called before the first frame update
    void Start() {
        oreCost.text = ResourceData.buildingPrice["miningDrill"].ToString() + " wo";
        oreCost.color = ResourceData.whiteOreColor;
        energyConsumption.text = ResourceData.energyConsumption["miningDrill"].ToString() + " en";
        energyConsumption.color = ResourceData.energyColor;
        // The output uses a generic " ore" suffix and keeps its default color.
        oreProduction.text = ResourceData.miningDrillOreProduction.ToString() + " ore";
    }
}
