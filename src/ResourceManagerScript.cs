/*
 * Holds the run's stock and production rates for white, red, green and blue ore, the three crystal
 * colours and energy, and mirrors each number into its own UI label. Callers change values only
 * through the paired update methods, which apply a signed delta, clamp the result and rewrite the
 * label. Stock updates also refuse to go below zero and report that through their return value. At
 * the end of a run, saveCrystalsAndExit banks crystals into PlayerPrefs once and hands the totals
 * to the ending screen, which Start must have found first.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResourceManagerScript : MonoBehaviour
{
    /// <summary>
    /// Upper clamp for every stock and rate except energy; adding past it stops here, so a stock of
    /// 999999990 plus 20 becomes 999999999.
    /// </summary>
    private int maxVal = 999999999;
    /// <summary>
    /// Energy and the energy rate use this lower cap instead, so energy tops out at 10000.
    /// </summary>
    private int EnergyMaxVal = 10000;
    /// <summary>
    /// Floor for stocks only; production rates have no lower bound and may go negative.
    /// </summary>
    private int minval = 0;

    /// <summary>
    /// Serialized so starting amounts can be set in the inspector; crystal stocks and the coloured
    /// ore rates start at zero.
    /// </summary>
    [SerializeField] private int whiteOre, redOre, greenOre, blueOre;
    private int redCrystals, greenCrystals, blueCrystals;
    [SerializeField] private int energy;
    [SerializeField] private int whiteOreProduction;
    private int redOreProduction, greenOreProduction, blueOreProduction;
    private int redCrystalsProduction, greenCrystalsProduction, blueCrystalsProduction;
    [SerializeField] private int energyProduction;
    /// <summary>
    /// Guards saveCrystalsAndExit so crystals are banked and the ending shown at most once, even if
    /// both a launch and a destruction report arrive.
    /// </summary>
    private bool savedYet = false;
    
    [SerializeField] private Text whiteOreText;
    [SerializeField] private Text redOreText;
    [SerializeField] private Text greenOreText;
    [SerializeField] private Text blueOreText;
    [SerializeField] private Text redCrystalsText;
    [SerializeField] private Text greenCrystalsText;
    [SerializeField] private Text blueCrystalsText;
    [SerializeField] private Text energyText;
    [SerializeField] private Text whiteOreProductionText;
    [SerializeField] private Text redOreProductionText;
    [SerializeField] private Text greenOreProductionText;
    [SerializeField] private Text blueOreProductionText;
    [SerializeField] private Text redCrystalsProductionText;
    [SerializeField] private Text greenCrystalsProductionText;
    [SerializeField] private Text blueCrystalsProductionText;
    [SerializeField] private Text energyProductionText;
    EndingScreenScript endingScreen;

    private void Awake()
    {
        // Only the white ore label gets its starting text here; the other labels keep their scene
        // text until their first update call.
        whiteOreText.text = whiteOre.ToString();
        whiteOreText.color = ResourceData.whiteOreColor;
        redOreText.color = ResourceData.redOreColor;
        greenOreText.color = ResourceData.greenOreColor;
        blueOreText.color = ResourceData.blueOreColor;
        redCrystalsText.color = ResourceData.redCrystalsColor;
        greenCrystalsText.color = ResourceData.greenCrystalsColor;
        blueCrystalsText.color = ResourceData.blueCrystalsColor;
        energyText.color = ResourceData.energyColor;
        whiteOreProductionText.color = ResourceData.whiteOreColor;
        redOreProductionText.color = ResourceData.redOreColor;
        greenOreProductionText.color = ResourceData.greenOreColor;
        blueOreProductionText.color = ResourceData.blueOreColor;
        redCrystalsProductionText.color = ResourceData.redCrystalsColor;
        greenCrystalsProductionText.color = ResourceData.greenCrystalsColor;
        blueCrystalsProductionText.color = ResourceData.blueCrystalsColor;
        energyProductionText.color = ResourceData.energyColor;
    }

    public void Start()
    {
        // Looked up by object name, so a scene object called EndingScreen carrying that component
        // must exist before saveCrystalsAndExit runs.
        endingScreen = GameObject.Find("EndingScreen").GetComponent<EndingScreenScript>();
    }

    public void saveCrystalsAndExit(bool launched)
    {
        if (!savedYet)
        {
            savedYet=true;
            int launchRed;
            int launchGreen;
            int launchBlue;
            // A launch keeps every crystal; any other ending keeps a random 10 to 30 percent of
            // each colour, drawn separately per colour and truncated toward zero. With 50 red
            // crystals and a draw of 0.13 the result is 6.5, stored as 6.
            if (launched)
            {
                launchRed = redCrystals;
                launchGreen = greenCrystals;
                launchBlue = blueCrystals;
            }
            else
            {
                launchRed = (int)(redCrystals*Random.Range(0.1f,0.3f));
                launchGreen = (int)(greenCrystals*Random.Range(0.1f,0.3f));
                launchBlue = (int)(blueCrystals*Random.Range(0.1f,0.3f));
            }
            // Adds to the totals kept across runs rather than replacing them, reading 0 when a key
            // is not yet stored; Save writes them out before the ending screen appears.
            PlayerPrefs.SetInt("redCrystals", PlayerPrefs.GetInt("redCrystals",0) + launchRed);
            PlayerPrefs.SetInt("greenCrystals", PlayerPrefs.GetInt("greenCrystals",0) + launchGreen);
            PlayerPrefs.SetInt("blueCrystals", PlayerPrefs.GetInt("blueCrystals",0) + launchBlue);
            PlayerPrefs.Save();
            // The ending screen receives the banked amounts, not the stock held during the run.
            if (launched)
            {
                endingScreen.end("launched", launchRed, launchGreen, launchBlue);
            }
            else
            {
                endingScreen.end("destroyed", launchRed, launchGreen, launchBlue);
            }
        }
    }

    // return true if change was effeective
    public bool whiteOreUpdate(int change)
    {
        // Without a bound label the call reports failure and changes nothing. A change that would
        // drop the stock below zero is rejected whole, not partly applied: with 40 white ore, a
        // change of -50 leaves 40 and returns false, while -30 leaves 10 and returns true.
        if (whiteOreText == null){
            return false;
        } else if (whiteOre + change < minval){
            // The label is rewritten even on rejection, keeping it in step with the stored value.
            whiteOreText.text = whiteOre.ToString();
            return false;
        }
        // Additions are capped at maxVal and still count as successful.
        whiteOre = Mathf.Min(whiteOre + change, maxVal);
        whiteOreText.text = whiteOre.ToString();
        return true;
    }

    public bool redOreUpdate(int change)
    {
        if (redOreText == null){
            return false;
        } else if (redOre + change < minval){
            redOreText.text = redOre.ToString();
            return false;
        }
        redOre = Mathf.Min(redOre + change, maxVal);
        redOreText.text = redOre.ToString();
        return true;
    }

    public bool greenOreUpdate(int change)
    {
        if (greenOreText == null){
            return false;
        } else if (greenOre + change < minval){
            greenOreText.text = greenOre.ToString();
            return false;
        }
        greenOre = Mathf.Min(greenOre + change, maxVal);
        greenOreText.text = greenOre.ToString();
        return true;
    }

    public bool blueOreUpdate(int change)
    {
        if (blueOreText == null){
            return false;
        } else if (blueOre + change < minval){
            blueOreText.text = blueOre.ToString();
            return false;
        }
        blueOre = Mathf.Min(blueOre + change, maxVal);
        blueOreText.text = blueOre.ToString();
        return true;
    }

    /// <summary>
    /// Crystal stocks follow the same reject-below-zero and cap-at-maxVal rules as the ore stocks;
    /// these counts are what saveCrystalsAndExit banks.
    /// </summary>
    public bool redCrystalsUpdate(int change)
    {
        if (redCrystalsText == null){
            return false;
        } else if (redCrystals + change < minval){
            redCrystalsText.text = redCrystals.ToString();
            return false;
        }
        redCrystals = Mathf.Min(redCrystals + change, maxVal);
        redCrystalsText.text = redCrystals.ToString();
        return true;
    }

    public bool greenCrystalsUpdate(int change)
    {
        if (greenCrystalsText == null){
            return false;
        } else if (greenCrystals + change < minval){
            greenCrystalsText.text = greenCrystals.ToString();
            return false;
        }
        greenCrystals = Mathf.Min(greenCrystals + change, maxVal);
        greenCrystalsText.text = greenCrystals.ToString();
        return true;
    }

    public bool blueCrystalsUpdate(int change)
    {
        if (blueCrystalsText == null){
            return false;
        } else if (blueCrystals + change < minval){
            blueCrystalsText.text = blueCrystals.ToString();
            return false;
        }
        blueCrystals = Mathf.Min(blueCrystals + change, maxVal);
        blueCrystalsText.text = blueCrystals.ToString();
        return true;
    }

    /// <summary>
    /// Differs from the ore methods in two ways: a rejected change leaves the label untouched, and
    /// the cap is EnergyMaxVal. With 9990 energy, a change of +20 stores 10000 and still returns
    /// true.
    /// </summary>
    public bool energyUpdate(int change)
    {
        if (energyText == null){
            return false;
        } else if (energy + change < minval){
            return false;
        }
        energy = Mathf.Min(energy + change, EnergyMaxVal);
        energyText.text = energy.ToString();
        return true;
    }

    /// <summary>
    /// Rates accept any delta with no floor and fail only when the label is missing. A result below
    /// zero is shown in the negative colour, so a rate of 5 given -8 shows -3 in that colour, and
    /// it switches back to the white ore colour once it is zero or more.
    /// </summary>
    public bool whiteOreProductionUpdate(int change)
    {
        if (whiteOreProductionText == null){
            return false;
        }
        whiteOreProduction = Mathf.Min(whiteOreProduction + change, maxVal);
        whiteOreProductionText.text = whiteOreProduction.ToString();
        if (whiteOreProduction < 0){
            whiteOreProductionText.color = ResourceData.negativeColor;
        } else {
            whiteOreProductionText.color = ResourceData.whiteOreColor;
        }
        return true;
    }

    public bool redOreProductionUpdate(int change)
    {
        if (redOreProductionText == null){
            return false;
        }
        redOreProduction = Mathf.Min(redOreProduction + change, maxVal);
        redOreProductionText.text = redOreProduction.ToString();
        if (redOreProduction < 0){
            redOreProductionText.color = ResourceData.negativeColor;
        } else {
            redOreProductionText.color = ResourceData.redOreColor;
        }
        return true;
    }

    public bool greenOreProductionUpdate(int change)
    {
        if (greenOreProductionText == null){
            return false;
        }
        greenOreProduction = Mathf.Min(greenOreProduction + change, maxVal);
        greenOreProductionText.text = greenOreProduction.ToString();
        if (greenOreProduction < 0){
            greenOreProductionText.color = ResourceData.negativeColor;
        } else {
            greenOreProductionText.color = ResourceData.greenOreColor;
        }
        return true;
    }

    public bool blueOreProductionUpdate(int change)
    {
        if (blueOreProductionText == null){
            return false;
        }
        blueOreProduction = Mathf.Min(blueOreProduction + change, maxVal);
        blueOreProductionText.text = blueOreProduction.ToString();
        if (blueOreProduction < 0){
            blueOreProductionText.color = ResourceData.negativeColor;
        } else {
            blueOreProductionText.color = ResourceData.blueOreColor;
        }
        return true;
    }

    public bool redCrystalsProductionUpdate(int change)
    {
        if (redCrystalsProductionText == null){
            return false;
        }
        redCrystalsProduction = Mathf.Min(redCrystalsProduction + change, maxVal);
        redCrystalsProductionText.text = redCrystalsProduction.ToString();
        if (redCrystalsProduction < 0){
            redCrystalsProductionText.color = ResourceData.negativeColor;
        } else {
            redCrystalsProductionText.color = ResourceData.redCrystalsColor;
        }
        return true;
    }

    public bool greenCrystalsProductionUpdate(int change)
    {
        if (greenCrystalsProductionText == null){
            return false;
        }
        greenCrystalsProduction = Mathf.Min(greenCrystalsProduction + change, maxVal);
        greenCrystalsProductionText.text = greenCrystalsProduction.ToString();
        if (greenCrystalsProduction < 0){
            greenCrystalsProductionText.color = ResourceData.negativeColor;
        } else {
            greenCrystalsProductionText.color = ResourceData.greenCrystalsColor;
        }
        return true;
    }

    public bool blueCrystalsProductionUpdate(int change)
    {
        if (blueCrystalsProductionText == null){
            return false;
        }
        blueCrystalsProduction = Mathf.Min(blueCrystalsProduction + change, maxVal);
        blueCrystalsProductionText.text = blueCrystalsProduction.ToString();
        if (blueCrystalsProduction < 0){
            blueCrystalsProductionText.color = ResourceData.negativeColor;
        } else {
            blueCrystalsProductionText.color = ResourceData.blueCrystalsColor;
        }
        return true;
    }

    /// <summary>
    /// The energy rate is capped at EnergyMaxVal rather than maxVal, but like the other rates it
    /// has no lower bound.
    /// </summary>
    public bool energyProductionUpdate(int change)
    {
        if (energyProductionText == null){
            return false;
        }
        energyProduction = Mathf.Min(energyProduction + change, EnergyMaxVal);
        energyProductionText.text = energyProduction.ToString();
        if (energyProduction < 0){
            energyProductionText.color = ResourceData.negativeColor;
        } else {
            energyProductionText.color = ResourceData.energyColor;
        }
        return true;
    }
}
