/*
 * Sweeps the spotlight's top part and lights at a steady rate until a collider enters its trigger.
 * It then aims both at that collider each frame until the same collider exits. Any other collider
 * that enters while one is tracked is ignored.
 */
using UnityEngine;

public class SpotlightRotator : MonoBehaviour {
    [SerializeField] private float rotationSpeed = 8f;
    [SerializeField] private Transform spotlightTopPart;
    [SerializeField] private Transform lights;
    
    private Transform currentTarget;

    private void Update() {
        if (currentTarget == null) {
            spotlightTopPart.transform.Rotate(0f, 0f, rotationSpeed * Time.deltaTime);
            lights.transform.Rotate(0f, 0f, rotationSpeed * Time.deltaTime);
            return;
        }
        // Setting right points each part's local x axis at the target.
        spotlightTopPart.right = currentTarget.position - spotlightTopPart.position;
        lights.right = currentTarget.position - lights.position;
    }
    private void OnTriggerEnter2D(Collider2D collision) {
        if (currentTarget == null)
            currentTarget = collision.transform;
    }
    private void OnTriggerExit2D(Collider2D collision) {
        if (currentTarget == collision.transform)
            currentTarget = null;
    }
}
