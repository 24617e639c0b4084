/*
 * Connects one generator building to the generator info panel that all generators share. Awake
 * fetches that panel, each enable shows it and rebinds its buttons to this generator, and
 * disabling hides it. The current ore choice and an active flag are kept here so the panel can be
 * refilled when the building is selected again. Update rewrites health when it changes and shows
 * none once the generator's parts are switched off.
 */
using UnityEngine;
using UnityEngine.UI;

public class GeneratorCommunicator : MonoBehaviour
{
    GameObject infoPanel;
    GeneratorActiveInfo infoPanelScript;
    /// <summary>
    /// Mirrors whether the panel currently shows production; it lets Update write the none texts
    /// once per switch-off instead of every frame.
    /// </summary>
    bool active = true;
    /// <summary>
    /// Remembered ore choice, one of red, green or blue, used by OnEnable to pick the panel texts.
    /// </summary>
    string ore = "red";
    [SerializeField] private BuildingHealthScript healthScript;
    [SerializeField] private GameObject activeParts;
    [SerializeField] private GeneratorActiveScript activeScript;
    /// <summary>
    /// Last health written to the panel; Update compares against it so the text is rewritten only
    /// when health changes.
    /// </summary>
    int health;

    private void Start()
    {
        // Every generator starts burning red ore, which also re-enables its active parts when it
        // has power.
        redOreProduce();
    }

    private void Update()
    {
        if (healthScript.getHealth() != health)
        {
            health = healthScript.getHealth();
            infoPanelScript.healthText.text = health.ToString() + " hp";
        }
        // Catches parts switched off from outside, such as by the panel's disable button.
        // Switching back on goes through an ore method, which sets active again.
        if (!activeParts.activeSelf && active)
        {
            active=false;
            infoPanelScript.oreText.text = "none";
            infoPanelScript.oreText.color = ResourceData.noneColor;
            infoPanelScript.energyText.text = "none";
            infoPanelScript.energyText.color = ResourceData.noneColor;
        }
    }

    private void Awake()
    {
        // Awake runs before OnEnable, so the panel is known by the time it must be shown.
        infoPanel = GameObject.Find("SelectedBuildingInfo").GetComponent<SelectedBuildingInfoKeeper>().generatorPanel;
        infoPanelScript = infoPanel.GetComponent<GeneratorActiveInfo>();
    }

    private void OnEnable()
    {
        infoPanel.SetActive(true);
        health = healthScript.getHealth();
        infoPanelScript.healthText.text = health.ToString() + " hp";
        // The panel is shared, so its buttons act on whichever generator was enabled last.
        infoPanelScript.setGeneratorCommunicator(this);
        infoPanelScript.setActiveParts(activeParts);
        // On first enable this runs before Start, so it reflects the parts' state before the
        // initial red ore choice is applied.
        if (!activeParts.activeSelf)
        {
            active=false;
            infoPanelScript.oreText.text = "none";
            infoPanelScript.oreText.color= ResourceData.noneColor;
            infoPanelScript.energyText.text = "none";
            infoPanelScript.energyText.color = ResourceData.noneColor;
        } else
        {
            switch (ore)
            {
                case "red":
                    infoPanelScript.oreText.text = ResourceData.generatorOreConsumption.ToString()+" ro";
                    infoPanelScript.oreText.color = ResourceData.redOreColor;
                    infoPanelScript.energyText.text = activeScript.getProduction().ToString()+"en ";
                    infoPanelScript.energyText.color = ResourceData.energyColor;
                    break;
                case "green":
                    infoPanelScript.oreText.text = ResourceData.generatorOreConsumption.ToString()+" go";
                    infoPanelScript.oreText.color = ResourceData.greenOreColor;
                    infoPanelScript.energyText.text = activeScript.getProduction().ToString()+"en ";
                    infoPanelScript.energyText.color = ResourceData.energyColor;
                    break;
                case "blue":
                    infoPanelScript.oreText.text = ResourceData.generatorOreConsumption.ToString()+" bo";
                    infoPanelScript.oreText.color = ResourceData.blueOreColor;
                    infoPanelScript.energyText.text = activeScript.getProduction().ToString()+"en ";
                    infoPanelScript.energyText.color = ResourceData.energyColor;
                    break;
            }
        }
    }

    private void OnDisable()
    {
        // Skips the call when the panel is already destroyed, which Unity's null check also
        // reports as null.
        if (infoPanel != null)
        {
            infoPanel.SetActive(false);
        }
    }

    /// <summary>
    /// Choosing an ore also switches the generator back on; when it has no power, its parts stay
    /// off and no production starts. The panel text is written even when this generator is not
    /// the selected one.
    /// </summary>
    public void redOreProduce()
    {
        ore = "red";
        active = true;
        // Setting active before the check means that if the parts stay off, Update flips it back
        // next frame and the panel shows none; the ore is still remembered for the next selection.
        activeParts.SetActive(true);
        if (!activeParts.activeSelf) return;
        activeScript.setProductionToRedOre();
        infoPanelScript.oreText.text = ResourceData.generatorOreConsumption.ToString()+" ro";
        infoPanelScript.oreText.color = ResourceData.redOreColor;
        infoPanelScript.energyText.text = activeScript.getProduction().ToString()+"en ";
        infoPanelScript.energyText.color = ResourceData.energyColor;
    }

    public void greenOreProduce()
    {
        ore = "green";
        active = true;
        activeParts.SetActive(true);
        if (!activeParts.activeSelf) return;
        activeScript.setProductionToGreenOre();
        infoPanelScript.oreText.text = ResourceData.generatorOreConsumption.ToString()+" go";
        infoPanelScript.oreText.color = ResourceData.greenOreColor;
        infoPanelScript.energyText.text = activeScript.getProduction().ToString()+"en ";
        infoPanelScript.energyText.color = ResourceData.energyColor;
    }

    public void blueOreProduce()
    {
        ore = "blue";
        active = true;
        activeParts.SetActive(true);
        if (!activeParts.activeSelf) return;
        activeScript.setProductionToBlueOre();
        infoPanelScript.oreText.text = ResourceData.generatorOreConsumption.ToString()+" bo";
        infoPanelScript.oreText.color = ResourceData.blueOreColor;
        infoPanelScript.energyText.text = activeScript.getProduction().ToString()+"en ";
        infoPanelScript.energyText.color = ResourceData.energyColor;
    }
}
