/*
 * Fills the generator build info once at Start with the ore consumed, the white ore price taken
 * from the price table under the generator key, and the energy produced; the consumption label
 * names no ore colour.
 */
using UnityEngine;
using UnityEngine.UI;

public class GeneratorInfoPanel : MonoBehaviour
{
    [SerializeField] private Text oreConsumption;
    [SerializeField] private Text oreCost;
    [SerializeField] private Text energyProduction;

    void Start()
    {
        oreConsumption.text = ResourceData.generatorOreConsumption.ToString()+" ore";
        oreCost.text = ResourceData.buildingPrice["generator"].ToString()+ " wo";
        oreCost.color = ResourceData.whiteOreColor;
        energyProduction.text = ResourceData.generatorEnergyProduction.ToString()+" en";
        energyProduction.color = ResourceData.energyColor;
    }
}
