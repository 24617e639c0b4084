/*
 * Tracks hit points for a building, loading the maximum by name from shared data. When damage
 * brings health to zero or below, it destroys the building with a warning.
 */
using UnityEngine;

public class BuildingHealthScript : MonoBehaviour {
    [SerializeField] private string buildingName;

    private int maxHealth = 100, currentHealth = 100;

    private void Start() {
        maxHealth = BuildingData.maxHealth[buildingName];
        currentHealth = maxHealth;
    }
    public int getHealth() {
        return currentHealth;
    }
    public void takeDamage(int damage) {
        currentHealth -= damage;
        if (currentHealth <= 0) {
            // Destroy takes effect at the end of the frame, so the warning below still runs.
            Destroy(gameObject);
            WarningSystem.displayWarning(buildingName + " destroyed!", ResourceData.negativeColor, 5f);
        }
    }
}
