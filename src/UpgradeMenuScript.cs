/*
 * Holds the player's red, green and blue crystal totals for the upgrade menu, loaded from
 * PlayerPrefs in Awake and shown in colored text. Purchases go through spendCrystals, which
 * changes only the in-memory totals and labels. saveCrystals writes the totals back and is called
 * before either scene change. Start hides every entry of panels and shows the first, so the array
 * needs at least one element.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UpgradeMenuScript : MonoBehaviour
{
    private int redCrystals;
    private int greenCrystals;
    private int blueCrystals;

    [SerializeField] private Text redCrystalsText;
    [SerializeField] private Text greenCrystalsText;
    [SerializeField] private Text blueCrystalsText;
    [SerializeField] private Text redCrystalsNumber;
    [SerializeField] private Text greenCrystalsNumber;
    [SerializeField] private Text blueCrystalsNumber;

    [SerializeField] private GameObject[] panels;

    private void Awake()
    {
        // A missing key loads as -1, which fails every spendCrystals check, even for a price of 0,
        // since -1 minus 0 is below 0.
        redCrystals = PlayerPrefs.GetInt("redCrystals",-1);
        greenCrystals = PlayerPrefs.GetInt("greenCrystals", -1);
        blueCrystals = PlayerPrefs.GetInt("blueCrystals", -1);

        redCrystalsText.color = ResourceData.redCrystalsColor;
        greenCrystalsText.color = ResourceData.greenCrystalsColor;
        blueCrystalsText.color = ResourceData.blueCrystalsColor;
        redCrystalsNumber.color = ResourceData.redCrystalsColor;
        greenCrystalsNumber.color = ResourceData.greenCrystalsColor;
        blueCrystalsNumber.color = ResourceData.blueCrystalsColor;

        redCrystalsNumber.text = redCrystals.ToString();
        greenCrystalsNumber.text = greenCrystals.ToString();
        blueCrystalsNumber.text = blueCrystals.ToString();
    }

    private void Start()
    {
        disableAllPanels();
        panels[0].SetActive(true);
    }

    public void MainMenuButtonFunction()
    {
        saveCrystals();

        SceneManager.LoadScene("Main menu");
    }

    public void LaunchAgainButtonFunction()
    {
        saveCrystals();

        SceneManager.LoadScene("Map one");
    }

    public void saveCrystals()
    {
        PlayerPrefs.SetInt("redCrystals", redCrystals);
        PlayerPrefs.SetInt("greenCrystals", greenCrystals);
        PlayerPrefs.SetInt("blueCrystals", blueCrystals);
        PlayerPrefs.Save();
    }

    public bool spendCrystals(int red, int green, int blue)
    {
        // All three totals are checked before any is reduced, so a failed purchase changes
        // nothing. With 5 red crystals, a red price of 6 returns false even if green and blue
        // suffice.
        if (redCrystals - red >= 0 && greenCrystals - green >= 0 && blueCrystals - blue >= 0)
        {
            redCrystals -= red;
            greenCrystals -= green;
            blueCrystals -= blue;

            redCrystalsNumber.text = redCrystals.ToString();
            greenCrystalsNumber.text = greenCrystals.ToString();
            blueCrystalsNumber.text = blueCrystals.ToString();
            return true;
        }
        else
        {
            return false;
        }
    }

    public void disableAllPanels()
    {
        foreach (GameObject panel in panels)
        {
            panel.SetActive(false);
        }
    }
}
