/*
 * Backs the shared machine gun panel's buttons, which switch on, switch off or destroy the parts
 * last handed in by a communicator; destroying removes the parts' parent object and then hides the
 * panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class MachinegunActiveInfo : MonoBehaviour
{
    public Text healthText;
    public Text energyText;
    GameObject activeParts;

    private void Start()
    {
        healthText.color = BuildingData.healthColor;
    }

    public void setActiveParts(GameObject newActiveParts)
    {
        activeParts = newActiveParts;
    }

    public void disableButtonFunction()
    {
        activeParts.SetActive(false);
    }

    public void enableButtonFunction()
    {
        activeParts.SetActive(true);
    }

    public void destroyButtonFunction()
    {
        Destroy(activeParts.transform.parent.gameObject);
        gameObject.SetActive(false);
    }
}
