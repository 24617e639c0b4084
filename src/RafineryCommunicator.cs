/*
 * Links one refinery to the shared refinery panel and remembers which ore it refines. Awake finds
 * the panel. OnEnable shows it, registers this communicator and the parts, and writes health plus
 * either the texts for the stored ore or "none". Start then selects red ore. The ore methods,
 * called from panel buttons, store the ore, turn the parts on, set production and rewrite the
 * texts. Update refreshes health and blanks the texts when the parts go off.
 */
using UnityEngine;
using UnityEngine.UI;

public class RafineryCommunicator : MonoBehaviour
{
    private GameObject infoPanel;
    private RafineryActiveInfo infoPanelScript;
    
    /// <summary>
    /// Mirrors whether the panel shows running texts. Update blanks them only while this is true
    /// and the parts are off.
    /// </summary>
    private bool active = true;
    /// <summary>
    /// Starts as "red" until a button picks another ore; OnEnable uses it to redraw the texts when
    /// this refinery is selected again.
    /// </summary>
    private string ore = "red";
    /// <summary>
    /// Cached so Update rebuilds the health text only when getHealth returns a different number.
    /// </summary>
    private int health = 0;



    [SerializeField]BuildingHealthScript healthScript;
    [SerializeField]GameObject activeParts;
    [SerializeField]RafineryActiveScript activeScript;



    private void Start() {
        // Runs once, after Awake and the first OnEnable, so every powered refinery begins
        // producing red ore with its parts on, replacing what OnEnable showed.
        redOreProduce();
    }



    private void Update() {
        if(healthScript.getHealth() != health) {
            health = healthScript.getHealth();
            infoPanelScript.healthText.text = health.ToString() + " hp";
        }

        // There is no branch for the parts coming back on; the ore methods write the texts
        // themselves when they turn the parts on.
        if(activeParts.activeSelf == false && active == true) {
            active = false;
            infoPanelScript.oreText.text = "none";
            infoPanelScript.oreText.color = ResourceData.noneColor;
            infoPanelScript.energyText.text = "none";
            infoPanelScript.energyText.color = ResourceData.noneColor;
            infoPanelScript.crystalsText.text = "none";
            infoPanelScript.crystalsText.color = ResourceData.noneColor;
        }
    }



    private void Awake() {
        // Find sees only active objects, so the keeper must be active when the refinery wakes.
        infoPanel = GameObject.Find("SelectedBuildingInfo").GetComponent<SelectedBuildingInfoKeeper>().rafineryPanel;
        infoPanelScript = infoPanel.GetComponent<RafineryActiveInfo>();
    }



    private void OnEnable() {
        infoPanel.SetActive(true);
        health = healthScript.getHealth();
        infoPanelScript.healthText.text = health.ToString() + " hp";
        // Registering here points the shared panel's ore buttons at this refinery.
        infoPanelScript.setRafineryCommunicator(this);
        infoPanelScript.setActiveParts(activeParts);

        if(activeParts.activeSelf == false) {
            active = false;
            infoPanelScript.oreText.text = "none";
            infoPanelScript.oreText.color = ResourceData.noneColor;
            infoPanelScript.energyText.text = "none";
            infoPanelScript.energyText.color = ResourceData.noneColor;
            infoPanelScript.crystalsText.text = "none";
            infoPanelScript.crystalsText.color = ResourceData.noneColor;
        }
        else {
            // The three cases share the consumption, energy and production amounts and differ only
            // in suffix and color. An unrecognized ore leaves the texts unchanged.
            switch(ore) {
                case "red": {
                    infoPanelScript.oreText.text = ResourceData.rafineryOreConsumption.ToString() + " ro";
                    infoPanelScript.oreText.color = ResourceData.redOreColor;
                    infoPanelScript.energyText.text = ResourceData.energyConsumption["rafinery"].ToString() + " en";
                    infoPanelScript.energyText.color = ResourceData.energyColor;
                    infoPanelScript.crystalsText.text = ResourceData.rafineryCrystalProduction.ToString() + " rc";
                    infoPanelScript.crystalsText.color = ResourceData.redCrystalsColor;
                    break;
                }
                case "green": {
                    infoPanelScript.oreText.text = ResourceData.rafineryOreConsumption.ToString() + " go";
                    infoPanelScript.oreText.color = ResourceData.greenOreColor;
                    infoPanelScript.energyText.text = ResourceData.energyConsumption["rafinery"].ToString() + " en";
                    infoPanelScript.energyText.color = ResourceData.energyColor;
                    infoPanelScript.crystalsText.text = ResourceData.rafineryCrystalProduction.ToString() + " gc";
                    infoPanelScript.crystalsText.color = ResourceData.greenCrystalsColor;
                    break;
                }
                case "blue": {
                    infoPanelScript.oreText.text = ResourceData.rafineryOreConsumption.ToString() + " bo";
                    infoPanelScript.oreText.color = ResourceData.blueOreColor;
                    infoPanelScript.energyText.text = ResourceData.energyConsumption["rafinery"].ToString() + " en";
                    infoPanelScript.energyText.color = ResourceData.energyColor;
                    infoPanelScript.crystalsText.text = ResourceData.rafineryCrystalProduction.ToString() + " bc";
                    infoPanelScript.crystalsText.color = ResourceData.blueCrystalsColor;
                    break;
                }
            }
        }
    }



    private void OnDisable() {
        // Skips a panel Unity has already destroyed, which its == reports as null.
        if(infoPanel != null) infoPanel.SetActive(false);
    }



    /// <summary>
    /// Picking an ore also switches off parts back on; without power they stay off, no production
    /// starts and Update blanks the texts. Setting active first keeps Update from blanking the
    /// texts written below.
    /// </summary>
    public void redOreProduce() {
        ore = "red";
        active = true;
        activeParts.SetActive(true);
        // This catches parts that something switched back off while SetActive(true) ran. The ore
        // stays stored, but production and texts are left alone.
        if(activeParts.activeSelf == false) return;
        activeScript.setProductionToRedOre();

        infoPanelScript.oreText.text = ResourceData.rafineryOreConsumption.ToString() + " ro";
        infoPanelScript.oreText.color = ResourceData.redOreColor;
        infoPanelScript.energyText.text = ResourceData.energyConsumption["rafinery"].ToString() + " en";
        infoPanelScript.energyText.color = ResourceData.energyColor;
        infoPanelScript.crystalsText.text = ResourceData.rafineryCrystalProduction.ToString() + " rc";
        infoPanelScript.crystalsText.color = ResourceData.redCrystalsColor;
    }



    /// <summary>
    /// Same steps as redOreProduce, for green ore with the "go" and "gc" suffixes and green colors.
    /// </summary>
    public void greenOreProduce() {
        ore = "green";
        active = true;
        activeParts.SetActive(true);
        if(activeParts.activeSelf == false) return;
        activeScript.setProductionToGreenOre();

        infoPanelScript.oreText.text = ResourceData.rafineryOreConsumption.ToString() + " go";
        infoPanelScript.oreText.color = ResourceData.greenOreColor;
        infoPanelScript.energyText.text = ResourceData.energyConsumption["rafinery"].ToString() + " en";
        infoPanelScript.energyText.color = ResourceData.energyColor;
        infoPanelScript.crystalsText.text = ResourceData.rafineryCrystalProduction.ToString() + " gc";
        infoPanelScript.crystalsText.color = ResourceData.greenCrystalsColor;
    }



    /// <summary>
    /// Same steps as redOreProduce, for blue ore with the "bo" and "bc" suffixes and blue colors.
    /// </summary>
    public void blueOreProduce() {
        ore = "blue";
        active = true;
        activeParts.SetActive(true);
        if(activeParts.activeSelf == false) return;
        activeScript.setProductionToBlueOre();

        infoPanelScript.oreText.text = ResourceData.rafineryOreConsumption.ToString() + " bo";
        infoPanelScript.oreText.color = ResourceData.blueOreColor;
        infoPanelScript.energyText.text = ResourceData.energyConsumption["rafinery"].ToString() + " en";
        infoPanelScript.energyText.color = ResourceData.energyColor;
        infoPanelScript.crystalsText.text = ResourceData.rafineryCrystalProduction.ToString() + " bc";
        infoPanelScript.crystalsText.color = ResourceData.blueCrystalsColor;
    }
}
