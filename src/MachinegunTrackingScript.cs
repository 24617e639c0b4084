using UnityEngine;

/// <summary>
/// Aims at one enemy on the LitEnemies layer and fires on a timer while that target stays valid.
/// </summary>
public class MachinegunTrackingScript : MonoBehaviour {
    [SerializeField] private float firingDelay = 1f; // one bullet per second

    private Transform currentTarget;
    [SerializeField] private Transform machinegunTopPart;
    [SerializeField] private Transform bulletSpawnPoint;
    [SerializeField] private GameObject bulletPrefab;


    private void Update() {
        if (currentTarget != null) {
            // The top part's local x-axis is pointed at the target to aim it.
            machinegunTopPart.right = currentTarget.position - machinegunTopPart.position;
            if (!currentTarget.gameObject.activeSelf)
                currentTarget = null;
        }
    }
    private void OnDisable() {
        // Invokes outlive SetActive(false), so a gun whose parts go off stops firing here and
        // takes the next lit enemy that enters once it runs again.
        CancelInvoke();
        currentTarget = null;
    }
    private void OnTriggerEnter2D(Collider2D collision) {
        // A new trigger entry is ignored while a live target exists. Otherwise the old shoot
        // schedule, which may still run, is cancelled first, so only one schedule runs.
        if (currentTarget == null || !currentTarget.gameObject.activeSelf) {
            currentTarget = collision.transform;
            CancelInvoke("shoot");
            InvokeRepeating("shoot", firingDelay, firingDelay);
        }
    }
    private void search() {
        // Only the first collider found in range is taken, and when nothing is found the firing
        // schedule stops.
        Collider2D collider = Physics2D.OverlapCircle(transform.position, BuildingData.machinegunRange, LayerMask.GetMask("LitEnemies"));
        if (collider == null) {
            CancelInvoke();
            return;
        }
        currentTarget = collider.transform;
    }
    private void shoot() {
        if (currentTarget == null || !currentTarget.gameObject.activeSelf) {
            search();
            return;
        }
        // One unit of slack beyond the range keeps a target sitting on the edge from being dropped
        // at once.
        if (Vector3.Distance(currentTarget.position, transform.position) > BuildingData.machinegunRange + 1) {
            currentTarget = null;
            search();
            return;
        }
        Instantiate(bulletPrefab, bulletSpawnPoint.position, bulletSpawnPoint.rotation);
    }
}
