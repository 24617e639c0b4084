/*
 * Spins the drill's top part about the z axis at 30 degrees per second, scaled by frame time.
 */
using UnityEngine;

public class MiningDrillTopRotator : MonoBehaviour {
    private float rotationSpeed = 30f;
    [SerializeField] private Transform miningDrillTop;

    private void Update() {
        miningDrillTop.transform.Rotate(0f, 0f, rotationSpeed * Time.deltaTime);
    }
}
