/*
 * Backs the buttons of the generator panel that all generators share. The communicator of
 * whichever generator was enabled last hands in itself and its active parts. The ore buttons then
 * forward to that communicator, and disable and destroy act on those parts; Start only sets text
 * colours.
 */
using UnityEngine;
using UnityEngine.UI;

public class GeneratorActiveInfo : MonoBehaviour
{
    public Text healthText;
    public Text oreText;
    public Text energyText;
    public Text redOreButtonText;
    public Text greenOreButtonText;
    public Text blueOreButtonText;
    GeneratorCommunicator generatorCommunicator;
    GameObject activeParts;

    private void Start()
    {
        healthText.color = BuildingData.healthColor;
        energyText.color = ResourceData.energyColor;
        redOreButtonText.color = ResourceData.redOreColor;
        greenOreButtonText.color = ResourceData.greenOreColor;
        blueOreButtonText.color = ResourceData.blueOreColor;    
    }

    public void setGeneratorCommunicator(GeneratorCommunicator newGeneratorCommunicator)
    {
        generatorCommunicator = newGeneratorCommunicator;
    }

    public void setActiveParts(GameObject newActiveParts)
    {
        activeParts = newActiveParts;
    }

    public void redOreButtonFunction()
    {
        generatorCommunicator.redOreProduce();
    }

    public void greenOreButtonFunction()
    {
        generatorCommunicator.greenOreProduce();
    }

    public void blueOreButtonFunction()
    {
        generatorCommunicator.blueOreProduce();
    }

    public void disableButtonFunction()
    {
        // Switching the parts off is picked up by the communicator's Update, which then shows none
        // on the panel.
        activeParts.SetActive(false);
    }

    public void destroyButtonFunction()
    {
        // The active parts are a child of the generator's root object, so destroying their parent
        // removes the whole building; the panel then hides itself.
        Destroy(activeParts.transform.parent.gameObject);
        gameObject.SetActive(false);
    }
}
