/*
 * Counts the building areas that power this object and turns its active parts on once the count
 * reaches the required number. Awake adds the areas already overlapping its position to any
 * serialized starting count, and the two connection methods adjust the count later. Losing power
 * warns only for objects on the Buildings layer.
 */
using UnityEngine;

public class PowerCounter : MonoBehaviour {
    [SerializeField] private int connectionsCnt, connectionsRequired;
    [SerializeField] private GameObject activeParts;

    private void Awake() {
        connectionsCnt += Physics2D.OverlapPointAll(transform.position, LayerMask.GetMask("BuildingAreas")).Length;
        if (connectionsCnt >= connectionsRequired) {
            activeParts.SetActive(true);
            return;
        }
        activeParts.SetActive(false);
    }
    public void addConnection() {
        connectionsCnt++;
        // The equality check means only the step that reaches the requirement turns the parts on;
        // surplus connections do not call SetActive again.
        if (connectionsCnt == connectionsRequired)
            activeParts.SetActive(true);
    }
    public void removeConnection() {
        connectionsCnt--;
        if (!isConnected()) {
            activeParts.SetActive(false);
            if(gameObject.layer == LayerMask.NameToLayer("Buildings"))
                WarningSystem.displayWarning("Warning: Building lost access to power", ResourceData.energyColor, 5f);
        }
    }
    public bool isConnected() {
        return connectionsCnt >= connectionsRequired;
    }
}
