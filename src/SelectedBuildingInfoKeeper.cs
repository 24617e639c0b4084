/*
 * Holds the one shared info panel per building type; communicators find this object by name and
 * take their panel from it.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectedBuildingInfoKeeper : MonoBehaviour
{
    // so far used only as container
    public GameObject powerStationPanel;
    public GameObject pointLightPanel;
    public GameObject miningDrillPanel;
    public GameObject spotlightPanel;
    public GameObject machinegunPanel;
    public GameObject generatorPanel;
    public GameObject rafineryPanel;
    public GameObject basePanel;
}
