/*
 * Drives one button in the upgrade menu. Awake labels the button with its text and crystal prices,
 * then reads PlayerPrefs to decide whether it is locked, available or already bought. onClick pays
 * through UpgradeMenuScript and records the purchase. A solo upgrade is a single flag key set to
 * 1. A tiered upgrade adds its value to a running total under upgradeName and counts purchases
 * under upgradeName plus "Cnt", with each tier button holding its position in upgradeIndex.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeButtonScript : MonoBehaviour
{
    [SerializeField] private int redCrystalsPrice;
    [SerializeField] private int greenCrystalsPrice;
    [SerializeField] private int blueCrystalsPrice;
    [SerializeField] private Text redCrystalsText;
    [SerializeField] private Text greenCrystalsText;
    [SerializeField] private Text blueCrystalsText;
    [SerializeField] private Text buttonText;

    [SerializeField] private string description;
    [SerializeField] private bool soloUpgrade;

    [SerializeField] private string upgradeName;
    [SerializeField] private int upgradeValueInt;
    [SerializeField] private float upgradeValueFloat;
    [SerializeField] private int upgradeIndex;

    private Button thisButton;
    [SerializeField] private Button nextButton;
    [SerializeField] private Image tick;
    private UpgradeMenuScript manager;

    private void Awake()
    {
        thisButton = gameObject.GetComponent<Button>();
        manager = GameObject.Find("UpgradeMenu").GetComponent<UpgradeMenuScript>();

        if (soloUpgrade)
        {
            buttonText.text = description;
        }
        else
        {
            // A nonzero int value wins; the float is shown, and later added, only when
            // upgradeValueInt is 0.
            if (upgradeValueInt != 0)
                buttonText.text = description + " +" + upgradeValueInt;
            else
                buttonText.text = description + " +" + upgradeValueFloat;
        }

        redCrystalsText.text = redCrystalsPrice.ToString();
        greenCrystalsText.text = greenCrystalsPrice.ToString();
        blueCrystalsText.text = blueCrystalsPrice.ToString();

        redCrystalsText.color = ResourceData.redCrystalsColor;
        greenCrystalsText.color = ResourceData.greenCrystalsColor;
        blueCrystalsText.color = ResourceData.blueCrystalsColor;

        if (soloUpgrade)
        {
            if (PlayerPrefs.GetInt(upgradeName, -1) == 1)
            {
                thisButton.interactable = false;
                tick.gameObject.SetActive(true);
            }        
        }
        else
        {
            // Only the tier whose index equals the purchase count is clickable. With a count of 1,
            // index 0 shows a tick, index 1 is enabled, and index 2 stays locked without a tick.
            int currentStat = PlayerPrefs.GetInt(upgradeName + "Cnt", 0);
            if (currentStat != upgradeIndex)
            {
                thisButton.interactable = false;
                if (currentStat > upgradeIndex)
                {
                    tick.gameObject.SetActive(true);
                }
            }
        }
    }

    public void onClick()
    {
        // Crystals are taken from the menu's totals, and both they and the upgrade keys are
        // saved as soon as the purchase is made.
        if (manager.spendCrystals(redCrystalsPrice, greenCrystalsPrice, blueCrystalsPrice))
        {
            if (soloUpgrade)
            {
                PlayerPrefs.SetInt(upgradeName, 1);
            }
            else
            {
                // GetInt and GetFloat without a default return 0, so the first purchase stores
                // just the upgrade's value.
                if (upgradeValueInt != 0)
                    PlayerPrefs.SetInt(upgradeName, PlayerPrefs.GetInt(upgradeName) + upgradeValueInt);
                else
                    PlayerPrefs.SetFloat(upgradeName, PlayerPrefs.GetFloat(upgradeName) + upgradeValueFloat);

                PlayerPrefs.SetInt(upgradeName + "Cnt", PlayerPrefs.GetInt(upgradeName + "Cnt") + 1);
            }

            thisButton.interactable = false;
            tick.gameObject.SetActive(true);

            // The next tier's index is one above this one, matching the count just incremented, so
            // unlocking it follows the same rule Awake applies on reload.
            if (nextButton != null)
                nextButton.interactable = true;

            manager.saveCrystals();
        }
        else
        {
            WarningSystem.displayWarning("Not enough crystals");
        }
    }
}
