/*
 * Panel for a selected point light. Its communicator writes the texts and hands over the light's
 * active parts, which these buttons switch off, switch on, or destroy along with their parent.
 */
using UnityEngine;
using UnityEngine.UI;


public class PointLightActiveInfo : MonoBehaviour{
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
