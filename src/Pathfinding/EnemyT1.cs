/*
 * Drives one enemy through three states on an AIPath agent: wandering to random nearby points,
 * searching toward a given position, and standing still to shoot at a building. Each switch method
 * sets the state field, toggles the path's isStopped flag and replaces the single repeating timer,
 * so either lookForTargets or attackCurrentTarget runs on a fixed interval. A bullet hit while
 * wandering sends the enemy searching toward the bullet's startingPoint. Reaching a search point
 * returns it to wandering.
 */
using UnityEngine;

namespace Pathfinding
{
    public class EnemyT1 : MonoBehaviour
    {
        enum State { Wandering, Searching, Attacking };

        private AIPath aIPath;

        private float maxDistance = 90f; 
        private float wanderingDistanceModifier = 10f;

        private float firingRange = 2f;
        private float firingRate = .6f;
        private float searchingRange = 1.5f;
        private float searchingRate = .5f;

        private State state;
        private GameObject attackingTarget;
        [SerializeField] private GameObject shotPrefab;
        [SerializeField] private Transform shotPoint;

        private void Awake()
        {
            aIPath = GetComponent<AIPath>();

            // The AIPath must already be fetched because switchToWandering uses it; this call also
            // starts the repeating target scan.
            switchToWandering();
        }

        private void OnCollisionEnter2D(Collision2D collision)
        {
            switch (state)
            {
                case State.Wandering:
                    if (collision.gameObject.tag == "Enemy")
                        findNewMovementTarget();
                    if (collision.gameObject.tag == "Bullet")
                        switchToSearching(collision.gameObject.GetComponent<BulletScript>().startingPoint);
                    break;
            }
        }

        private void Update()
        {
            switch (state)
            {
                case State.Wandering:
                    if (aIPath.reachedDestination)
                    {
                        findNewMovementTarget();
                        break;
                    }

                    break;
                case State.Searching:
                    if (aIPath.reachedDestination)
                    {
                        switchToWandering();
                        break;
                    }

                    break;
            }
        }

        private void lookForTargets()
        {
            // Only one collider on the Buildings layer within 1.5 units is taken. Because that
            // radius is below firingRange (2), a building found here is in range on the first
            // attack tick unless either of them moves.
            Collider2D unitCollider = Physics2D.OverlapCircle(transform.position, searchingRange, LayerMask.GetMask("Buildings"));
            if (unitCollider != null)
            {
                switchToAttacking(unitCollider.gameObject);
            }
        }

        private void attackCurrentTarget()
        {
            // A destroyed target compares equal to null in Unity, so the enemy resumes searching
            // while keeping its current destination.
            if (attackingTarget == null)
            {
                switchToSearching();
            }
            else if (Vector3.Distance(attackingTarget.transform.position, transform.position) < firingRange)
            {
                // Pointing the shot point's right axis at the target makes the spawned shot take
                // that rotation.
                shotPoint.right = attackingTarget.transform.position - shotPoint.position;
                Instantiate(shotPrefab, shotPoint.position, shotPoint.rotation);
            }
            else
            {
                switchToSearching(attackingTarget.transform.position);
            }
        }

        private void switchToSearching()
        {
            aIPath.isStopped = false;
            // CancelInvoke clears every pending invoke on this component, so a state switch never
            // leaves an old lookForTargets or attackCurrentTarget loop running beside the new one.
            CancelInvoke();
            InvokeRepeating("lookForTargets", searchingRate, searchingRate);
            state = State.Searching;
        }

        private void switchToSearching(Vector3 searchingTarget)
        {
            setNewMovementTarget(searchingTarget);
            switchToSearching();
        }

        private void switchToAttacking()
        {
            aIPath.isStopped = true;
            CancelInvoke();
            InvokeRepeating("attackCurrentTarget", firingRate, firingRate);
            state = State.Attacking;
        }

        private void switchToAttacking(GameObject attackingTarget)
        {
            this.attackingTarget = attackingTarget;
            switchToAttacking();
        }

        private void switchToWandering() 
        {
            aIPath.isStopped = false;
            state = State.Wandering;

            CancelInvoke();
            InvokeRepeating("lookForTargets", searchingRate, searchingRate);

            findNewMovementTarget();
        }

        private void setNewMovementTarget(Vector3 newDestination)
        {
            aIPath.destination = newDestination;
        }

        private void findNewMovementTarget()
        {
            Vector3 randomDirection = Random.insideUnitCircle * wanderingDistanceModifier;
            Vector3 newDestination = transform.position + randomDirection;
            // The point is clamped to 90 units from the world origin, then pulled 2 units toward
            // it. For example, at (89,0) with offset (5,0), the point (94,0) clamps to (90,0), and
            // subtracting (2,0) gives (88,0).
            Vector3 clampedDestination = Vector3.ClampMagnitude(newDestination, maxDistance) - Vector3.Normalize(transform.position) * 2;
            aIPath.destination = clampedDestination;
        }
    }
}
