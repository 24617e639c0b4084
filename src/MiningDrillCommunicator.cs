/*
 * Keeps the shared mining drill panel in step with one drill while this component is enabled.
 * Awake finds the panel through the SelectedBuildingInfo keeper. OnEnable shows it, writes health,
 * hands over the drill's active parts and fills the energy and output texts from the drill's
 * product. Update rewrites health when it changes and swaps the texts between "none" and the
 * running values when the parts are toggled. OnDisable hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class MiningDrillCommunicator : MonoBehaviour
{
    private GameObject infoPanel;
    private MiningDrillActiveInfo infoPanelScript;

    /// <summary>
    /// Records whether the panel shows running texts. Update compares it with
    /// activeParts.activeSelf so the texts are rewritten only on the frame the parts toggle.
    /// </summary>
    private bool active = true;
    /// <summary>
    /// Refreshed from the active script on every enable; it selects the output label and color.
    /// </summary>
    private string product = "none";
    /// <summary>
    /// The health last written to the panel: OnEnable writes it, and Update when it changes.
    /// </summary>
    private int health = 0;



    [SerializeField]BuildingHealthScript healthScript;
    [SerializeField]GameObject activeParts;
    [SerializeField]MiningDrillActiveScript activeScript;



    private void Awake() {
        // GameObject.Find sees only active objects, so SelectedBuildingInfo must be active when a
        // drill wakes; otherwise Find returns null and the GetComponent call throws.
        infoPanel = GameObject.Find("SelectedBuildingInfo").GetComponent<SelectedBuildingInfoKeeper>().miningDrillPanel;
        infoPanelScript = infoPanel.GetComponent<MiningDrillActiveInfo>();
    }



    void OnEnable() {
        // Fetched first so the switch below reflects this drill's current product and not a stale
        // one.
        product = activeScript.getProduct();
        
        infoPanel.SetActive(true);
        health = healthScript.getHealth();
        infoPanelScript.healthText.text = health.ToString() + " hp";
        // One panel serves every drill, so each enable points its buttons at this drill's parts.
        infoPanelScript.setActiveParts(activeParts);

        // activeSelf reads the parts' own flag. Parts switched off through the panel therefore
        // show "none" for both energy and output.
        if(activeParts.activeSelf == false) {
            active = false;
            
            infoPanelScript.energyText.text = "none";
            infoPanelScript.energyText.color = ResourceData.noneColor;
            infoPanelScript.oreText.text = "none";
            infoPanelScript.oreText.color = ResourceData.noneColor;
        }
        else {
            active = true;

            infoPanelScript.energyText.text = ResourceData.energyConsumption["miningDrill"].ToString() + " en";
            infoPanelScript.energyText.color = ResourceData.energyColor;


            // A lava drill shows energy produced instead of ore. A product outside these five
            // cases leaves the output text as it already was.
            switch(product) {
                case "whiteOre": {
                    infoPanelScript.oreText.text = ResourceData.miningDrillOreProduction.ToString() + " wo";
                    infoPanelScript.oreText.color = ResourceData.whiteOreColor;
                    break;
                }
                case "redOre": {
                    infoPanelScript.oreText.text = ResourceData.miningDrillOreProduction.ToString() + " ro";
                    infoPanelScript.oreText.color = ResourceData.redOreColor;
                    break;
                }
                case "greenOre": {
                    infoPanelScript.oreText.text = ResourceData.miningDrillOreProduction.ToString() + " go";
                    infoPanelScript.oreText.color = ResourceData.greenOreColor;
                    break;
                }
                case "blueOre": {
                    infoPanelScript.oreText.text = ResourceData.miningDrillOreProduction.ToString() + " bo";
                    infoPanelScript.oreText.color = ResourceData.blueOreColor;
                    break;
                }
                case "lava": {
                    infoPanelScript.oreText.text = ResourceData.miningDrillEnergyProduction.ToString() + " en";
                    infoPanelScript.oreText.color = ResourceData.energyColor;
                    break;
                }
            }
        }
    }



    private void Update() {
        // Comparing against the cached value keeps the text from being rebuilt every frame.
        if(healthScript.getHealth() != health) {
            health = healthScript.getHealth();
            infoPanelScript.healthText.text = health.ToString() + " hp";
        }

        // Only a mismatch between the parts' state and active triggers a rewrite. Switching back
        // on repeats the same product choice as OnEnable.
        if(activeParts.activeSelf == false && active == true) {
            active = false;
            
            infoPanelScript.energyText.text = "none";
            infoPanelScript.energyText.color = ResourceData.noneColor;
            infoPanelScript.oreText.text = "none";
            infoPanelScript.oreText.color = ResourceData.noneColor;
        }
        else if(activeParts.activeSelf == true && active == false) {
            active = true;

            infoPanelScript.energyText.text = ResourceData.energyConsumption["miningDrill"].ToString() + " en";
            infoPanelScript.energyText.color = ResourceData.energyColor;


            switch(product) {
                case "whiteOre": {
                    infoPanelScript.oreText.text = ResourceData.miningDrillOreProduction.ToString() + " wo";
                    infoPanelScript.oreText.color = ResourceData.whiteOreColor;
                    break;
                }
                case "redOre": {
                    infoPanelScript.oreText.text = ResourceData.miningDrillOreProduction.ToString() + " ro";
                    infoPanelScript.oreText.color = ResourceData.redOreColor;
                    break;
                }
                case "greenOre": {
                    infoPanelScript.oreText.text = ResourceData.miningDrillOreProduction.ToString() + " go";
                    infoPanelScript.oreText.color = ResourceData.greenOreColor;
                    break;
                }
                case "blueOre": {
                    infoPanelScript.oreText.text = ResourceData.miningDrillOreProduction.ToString() + " bo";
                    infoPanelScript.oreText.color = ResourceData.blueOreColor;
                    break;
                }
                case "lava": {
                    infoPanelScript.oreText.text = ResourceData.miningDrillEnergyProduction.ToString() + " en";
                    infoPanelScript.oreText.color = ResourceData.energyColor;
                    break;
                }
            }
        }
    }



    private void OnDisable() {
        // The check skips a panel that Unity has already destroyed, which its overloaded ==
        // reports as null.
        if(infoPanel != null) infoPanel.SetActive(false);
    }
}
