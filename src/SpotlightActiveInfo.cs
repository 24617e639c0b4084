/*
 * Panel for a selected spotlight. Its communicator writes the texts and hands over the active
 * parts, which these buttons switch off, switch on, or destroy with their parent.
 */
using UnityEngine;
using UnityEngine.UI;


public class SpotlightActiveInfo : MonoBehaviour{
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
        Destroy(activeParts.transform.parent.gameObject);
        gameObject.SetActive(false);
    }
}
