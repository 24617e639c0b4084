/*
 * Ties a base building to the shared base panel: enabling the component shows the panel, disabling
 * hides it, and each frame the health text is rewritten only when the health script reports a
 * changed value.
 */
using UnityEngine;
using UnityEngine.UI;

public class BaseCommunicator : MonoBehaviour
{
    GameObject infoPanel;
    BaseActiveInfo infoPanelScript;
    [SerializeField] private BuildingHealthScript healthScript;
    int health;

    private void Update()
    {
        if (healthScript.getHealth() != health)
        {
            health = healthScript.getHealth();
            infoPanelScript.healthText.text = health.ToString()+" hp";
        }
    }

    private void Awake()
    {
        infoPanel = GameObject.Find("SelectedBuildingInfo").GetComponent<SelectedBuildingInfoKeeper>().basePanel;
        infoPanelScript = infoPanel.GetComponent<BaseActiveInfo>();
    }

    private void OnEnable()
    {
        infoPanel.SetActive(true);
    }

    private void OnDisable()
    {
        if (infoPanel != null){
            infoPanel.SetActive(false);
        }
    }
}
