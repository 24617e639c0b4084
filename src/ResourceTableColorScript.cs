/*
 * Colours the eight labels of a resource table with the shared palette in Awake; it writes no
 * numbers, so the label text must come from another script or the scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResourceTableColorScript : MonoBehaviour
{
    [SerializeField] private Text whiteOreText;
    [SerializeField] private Text redOreText;
    [SerializeField] private Text greenOreText;
    [SerializeField] private Text blueOreText;
    [SerializeField] private Text redCrystalsText;
    [SerializeField] private Text greenCrystalsText;
    [SerializeField] private Text blueCrystalsText;
    [SerializeField] private Text energyText;
    
    void Awake()
    {
        whiteOreText.color = ResourceData.whiteOreColor;
        redOreText.color = ResourceData.redOreColor;
        greenOreText.color = ResourceData.greenOreColor;
        blueOreText.color = ResourceData.blueOreColor;
        redCrystalsText.color = ResourceData.redCrystalsColor;
        greenCrystalsText.color = ResourceData.greenCrystalsColor;
        blueCrystalsText.color = ResourceData.blueCrystalsColor;
        energyText.color = ResourceData.energyColor;
    }
}
