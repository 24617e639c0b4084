/*
 * Runs the end-of-run screen. end shows the screen, pauses the game by zeroing the time scale and
 * freezes the highlighter. It then picks a message from the status string and lists the three
 * crystal counts, each in its resource color. exitButtonFunction lifts the pause and loads the
 * "Upgrades menu" scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class EndingScreenScript : MonoBehaviour
{
    [SerializeField]GameObject endingScreen;
    [SerializeField]HighlighterScript highlighter;
    [SerializeField]Text statusText;
    [SerializeField]Text redCrystalsText, greenCrystalsText, blueCrystalsText;



    // status - launched/destroyed
    public void end(string status, int redCrystals, int greenCrystals, int blueCrystals) {
        endingScreen.SetActive(true);
        // With a zero time scale, scaled-time movement and physics stop while the screen is up, so
        // exitButtonFunction has to restore it.
        Time.timeScale = 0;
        highlighter.Freeze();

        // Only "launched" and "destroyed" get their own wording; any other string, an empty one
        // included, falls to the generic message.
        switch (status) {
            case "launched": {
                statusText.text = "Well done captain, you have successfully launched the base module and secured the following amount of resources:";
                break;
            }
            case "destroyed": {
                statusText.text = "Our base module has been destroyed! We have managed to salvage the following amount of resources:";
                break;
            }
            default: {
                statusText.text = "Run ended, resources gained:";
                break;
            }
        }

        redCrystalsText.text = "Red crystals: " + (redCrystals).ToString();
        redCrystalsText.color = ResourceData.redCrystalsColor;
        greenCrystalsText.text = "Green crystals: " + (greenCrystals).ToString();
        greenCrystalsText.color = ResourceData.greenCrystalsColor;
        blueCrystalsText.text = "Blue crystals: " + (blueCrystals).ToString();
        blueCrystalsText.color = ResourceData.blueCrystalsColor;
    }



    public void exitButtonFunction() {
        // Time.timeScale is global and stays set across scene loads, so without this the upgrades
        // menu would open paused.
        Time.timeScale = 1;
        SceneManager.LoadScene("Upgrades menu");
    }
}
