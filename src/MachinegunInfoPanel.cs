/*
 * Fills the machine gun build info with its white ore price and energy use, both read from the
 * tables under the machinegun key.
 */
using UnityEngine;
using UnityEngine.UI;

public class MachinegunInfoPanel : MonoBehaviour
{
    [SerializeField] private Text oreCost;
    [SerializeField] private Text energyConsumption;
    
    void Start()
    {
        oreCost.text = ResourceData.buildingPrice["machinegun"].ToString()+ " wo";
        oreCost.color = ResourceData.whiteOreColor;
        energyConsumption.text = ResourceData.energyConsumption["machinegun"].ToString()+" en";
        energyConsumption.color= ResourceData.energyColor;
    }
}
