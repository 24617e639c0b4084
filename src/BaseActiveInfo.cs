/*
 * Colours the base panel's labels and shows the base's fixed white ore and energy output; the
 * launch button ends the run through the resource manager.
 */
using UnityEngine;
using UnityEngine.UI;

public class BaseActiveInfo : MonoBehaviour
{
    public Text healthText;
    public Text whiteOreText;
    public Text energyText;
    ResourceManagerScript resourceManager;

    void Start()
    {
        resourceManager = GameObject.Find("ResourceManager").GetComponent<ResourceManagerScript>();
        healthText.color = BuildingData.healthColor;
        whiteOreText.color = ResourceData.whiteOreColor;
        energyText.color = ResourceData.energyColor;
        whiteOreText.text = ResourceData.baseWhiteOreProduction.ToString()+" wo";
        energyText.text = ResourceData.baseEnergyProduction+ " en";
    }

    public void LaunchButtonFunction()
    {
        // Passing true banks every crystal rather than a random share.
        resourceManager.saveCrystalsAndExit(true);
    }
}
