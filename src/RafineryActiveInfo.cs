/*
 * Panel for a selected refinery. On enable its communicator registers itself and the active parts
 * here. The three ore buttons forward to that communicator, which sets production and turns the
 * parts on. The remaining buttons switch the parts off or destroy the building.
 */
using UnityEngine;
using UnityEngine.UI;


public class RafineryActiveInfo : MonoBehaviour{
    [SerializeField]public Text healthText, oreText, energyText, crystalsText;
    [SerializeField]public Text redOreButtonText, greenOreButtonText, blueOreButtonText;

    RafineryCommunicator rafineryCommunicator;
    GameObject activeParts;



    private void Start() {
        healthText.color = BuildingData.healthColor;
        // The communicator rewrites this color whenever it shows "none" or a value; this sets only
        // the starting color.
        energyText.color = ResourceData.energyColor;
        redOreButtonText.color = ResourceData.redOreColor;
        greenOreButtonText.color = ResourceData.greenOreColor;
        blueOreButtonText.color = ResourceData.blueOreColor;
    }



    public void setRafineryCommunicator(RafineryCommunicator newRafineryCommunicator) {
        rafineryCommunicator = newRafineryCommunicator;
    }



    public void setActiveParts(GameObject newActiveParts) {
        activeParts = newActiveParts;
    }



    public void redOreButtonFunction() {
        // Each refinery re-registers itself on this shared panel in OnEnable, so the call reaches
        // whichever refinery was enabled last.
        rafineryCommunicator.redOreProduce();
    }



    public void greenOreButtonFunction() {
        rafineryCommunicator.greenOreProduce();
    }



    public void blueOreButtonFunction() {
        rafineryCommunicator.blueOreProduce();
    }
    


    public void disableButtonFunction() {
        activeParts.SetActive(false);
    }



    public void destroyButtonFunction() {
        Destroy(activeParts.transform.parent.gameObject);
        gameObject.SetActive(false);
    }
}
