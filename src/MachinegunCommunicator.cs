/*
 * Connects one machine gun to the shared machine gun panel: enabling shows the panel, hands it
 * this gun's active parts and fills in health and energy, and disabling hides it. Update rewrites
 * health only when it changes. It also flips the energy text between the consumption figure and
 * none whenever the parts' on state differs from the active flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class MachinegunCommunicator : MonoBehaviour
{
    GameObject infoPanel;
    MachinegunActiveInfo infoPanelScript;
    bool active = true;
    int health;
    [SerializeField] private BuildingHealthScript healthScript;
    [SerializeField] private GameObject activeParts;

    private void Awake()
    {
        infoPanel = GameObject.Find("SelectedBuildingInfo").GetComponent<SelectedBuildingInfoKeeper>().machinegunPanel;
        infoPanelScript = infoPanel.GetComponent<MachinegunActiveInfo>();
    }

    private void OnEnable()
    {
            infoPanel.SetActive(true);
            health = healthScript.getHealth();
            infoPanelScript.healthText.text = health.ToString() + " hp";
            // The panel's buttons then act on this gun's parts, since it was enabled last.
            infoPanelScript.setActiveParts(activeParts);
            if (activeParts.activeSelf)
            {
                active=true;
                infoPanelScript.energyText.text = ResourceData.energyConsumption["machinegun"].ToString()+" en";
                infoPanelScript.energyText.color = ResourceData.energyColor;
            } else
            {
                active=false;
                infoPanelScript.energyText.text = "none";
                infoPanelScript.energyText.color = ResourceData.noneColor;
            }
    }

    private void Update()
    {
        if (healthScript.getHealth() != health)
        {
            health = healthScript.getHealth();
            infoPanelScript.healthText.text = health.ToString() + " hp";
        }
        // Both directions are tracked here because the panel's enable button switches the parts
        // back on directly.
        if (!activeParts.activeSelf && active)
        {
            active=false;
            infoPanelScript.energyText.text = "none";
            infoPanelScript.energyText.color = ResourceData.noneColor;
        } else if (activeParts.activeSelf && !active)
        {
            active=true;
            infoPanelScript.energyText.text = ResourceData.energyConsumption["machinegun"].ToString() + " en";
            infoPanelScript.energyText.color = ResourceData.energyColor;
        }
    }

    private void OnDisable()
    {
        if (infoPanel != null){
            infoPanel.SetActive(false);
        }
    }
}
