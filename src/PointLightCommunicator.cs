/*
 * Keeps the shared point light panel in step with one light while this component is enabled.
 * OnEnable shows the panel, writes health, hands over the active parts and sets the energy text.
 * Update refreshes health on change and swaps the energy text between the "pointLight" consumption
 * and "none" as the parts switch. OnDisable hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class PointLightCommunicator : MonoBehaviour
{
    private GameObject infoPanel;
    private PointLightActiveInfo infoPanelScript;

    /// <summary>
    /// Tracks what the energy text shows, so Update rewrites it only on the frame the parts change
    /// state.
    /// </summary>
    private bool active = true;
    /// <summary>
    /// The health last written to the panel: OnEnable writes it, and Update when it changes.
    /// </summary>
    private int health = 0;



    [SerializeField]BuildingHealthScript healthScript;
    [SerializeField]GameObject activeParts;



    private void Awake() {
        // The panel is reached by name through the keeper object, which must be active when Awake
        // runs.
        infoPanel = GameObject.Find("SelectedBuildingInfo").GetComponent<SelectedBuildingInfoKeeper>().pointLightPanel;
        infoPanelScript = infoPanel.GetComponent<PointLightActiveInfo>();
    }



    void OnEnable() {
        infoPanel.SetActive(true);
        health = healthScript.getHealth();
        infoPanelScript.healthText.text = health.ToString() + " hp";
        // The panel is shared, so its buttons must be pointed at this light's parts on every
        // enable.
        infoPanelScript.setActiveParts(activeParts);

        if(activeParts.activeSelf == true) {
            active = true;
            infoPanelScript.energyText.text = ResourceData.energyConsumption["pointLight"].ToString() + " en";
            infoPanelScript.energyText.color = ResourceData.energyColor;
        }
        else {
            active = false;
            infoPanelScript.energyText.text = "none";
            infoPanelScript.energyText.color = ResourceData.noneColor;
        }
    }



    private void Update() {
        if(healthScript.getHealth() != health) {
            health = healthScript.getHealth();
            infoPanelScript.healthText.text = health.ToString() + " hp";
        }

        if(activeParts.activeSelf == false && active == true) {
            active = false;
            infoPanelScript.energyText.text = "none";
            infoPanelScript.energyText.color = ResourceData.noneColor;
        }
        else if(activeParts.activeSelf == true && active == false) {
            active = true;
            infoPanelScript.energyText.text = ResourceData.energyConsumption["pointLight"].ToString() + " en";
            infoPanelScript.energyText.color = ResourceData.energyColor;
        }
    }



    private void OnDisable() {
        // Skips a panel that Unity has already destroyed, which compares equal to null.
        if(infoPanel != null) infoPanel.SetActive(false);
    }
}
