/*
 * Fills the refinery's build-menu entry once at start. The price and energy use get their resource
 * colors; the ore consumption and crystal output amounts carry generic suffixes and keep their
 * default color.
 */
using UnityEngine;
using UnityEngine.UI;

public class RafineryInfoPanel : MonoBehaviour
{
    [SerializeField]Text oreCost, energyConsumption, oreConsumption, crystalProduction;

    // Start is called before the first frame update
    void Start() {
        oreCost.text = ResourceData.buildingPrice["rafinery"].ToString() + " wo";
        oreCost.color = ResourceData.whiteOreColor;
        energyConsumption.text = ResourceData.energyConsumption["rafinery"].ToString() + " en";
        energyConsumption.color = ResourceData.energyColor;
        oreConsumption.text = ResourceData.rafineryOreConsumption.ToString() + " ore";
        crystalProduction.text = ResourceData.rafineryCrystalProduction.ToString() + " crys.";
    }
}
