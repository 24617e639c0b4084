/*
 * Panel for a selected power station. Its communicator writes the texts and hands over the active
 * parts, which these buttons switch off, switch on, or destroy with their parent.
 */
using UnityEngine;
using UnityEngine.UI;


public class PowerStationActiveInfo : MonoBehaviour{
    [SerializeField]public Text healthText, energyText;

    GameObject   activeParts;



    void Start() {
        healthText.color = BuildingData.healthColor;
    }



    public void setActiveParts(GameObject newActiveParts) {
        activeParts = newActiveParts;
    }



    public void disableButtonFunction() {
        activeParts.SetActive(false);
    }



    public void enableButtonFunction() {
        activeParts.SetActive(true);
    }



    public void destroyButtonFunction() {
        // The building is removed after a 0.01-second delay, while the panel itself hides
        // immediately.
        Destroy(activeParts.transform.parent.gameObject, 0.01f);
        gameObject.SetActive(false);
    }
}
