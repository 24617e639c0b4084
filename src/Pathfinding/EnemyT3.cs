/*
 * An ore-gathering enemy unit runs a small state machine on top of an AIPath agent. It gathers
 * ores in a fixed order (red, green, blue) and then goes after a building. Per-type arrays hold
 * the best known location and whether it is known; they are filled by its own timed scans, by
 * bullet hits and by allies through a coroutine that repeats every communicationDelay seconds.
 * Update acts only when the agent reaches its destination and picks the next state from those
 * arrays. Every state switch calls CancelInvoke before scheduling its own repeating call, so only
 * one timed behaviour runs at a time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Pathfinding;

namespace Pathfinding
{
    public class EnemyT3 : MonoBehaviour
    {
        public enum TargetTypeT3
        {
            RedOre,
            GreenOre,
            BlueOre,
            Building
        }

        /// <summary>
        /// Distance subtracted from each wander target along the direction of the unit's position
        /// from the world origin, which draws wandering back toward the origin.
        /// </summary>
        [SerializeField] private float centering = 2f;
        /// <summary>
        /// Radius around the world origin that every destination is clamped to.
        /// </summary>
        [SerializeField] private float maxDistance = 98f;
        private float wanderingDistanceModifier = 10f;
        private float firingRange = 2f;
        private float firingRate = 0.6f;
        /// <summary>
        /// Building-detection radius; ores must be within the much smaller actionDistance to count
        /// as reached.
        /// </summary>
        private float searchingRange = 1.5f;
        private float searchingRate = 0.5f;
        private float actionDistance = 0.2f;
        [SerializeField] private float communicationDistance = 15f;
        [SerializeField] private float communicationDelay = 3f;
        [SerializeField] private float randomWanderChance = 0.5f;

        /// <summary>
        /// Indexed by (int)TargetTypeT3, so the length must match the four enum members. Positive
        /// infinity makes the first real distance comparison always smaller.
        /// </summary>
        private Vector3[] bestLocation = { Vector3.positiveInfinity, Vector3.positiveInfinity, Vector3.positiveInfinity, Vector3.positiveInfinity };
        private bool[] knowsLocation = new bool[4];
        /// <summary>
        /// Set when the unit reaches an ore of the type it was looking for.
        /// </summary>
        private bool[] obtained = new bool[4];

        private AIPath aIPath;
        private CircleManager circleManager;
        private enum State
        {
            Wandering,
            Searching,
            Attacking,
            Escaping
        }
        private State state;
        private GameObject attackingTarget;
        [SerializeField]
        private GameObject shotPrefab;
        [SerializeField]
        private Transform shotPoint;

        /// <summary>
        /// Defaults to RedOre, the enum's first value, so every unit starts on the red, green,
        /// blue, building chain.
        /// </summary>
        TargetTypeT3 lookingFor;

        /// <summary>
        /// aIPath must be fetched before switchToWandering, which writes its destination.
        /// GameObject.Find needs an active scene object named "CircleManager", or GetComponent is
        /// called on null.
        /// </summary>
        void Awake()
        {
            aIPath = GetComponent<AIPath>();
            circleManager = GameObject.Find("CircleManager").GetComponent<CircleManager>();
            StartCoroutine(communicate());
            switchToWandering();
        }

        #region [ Change State ]

        /// <summary>
        /// Units that are attacking ignore bullets. Otherwise the bullet's startingPoint is treated
        /// as a building position. A building-seeking unit heads there, and a unit seeking anything
        /// else records it and flees.
        /// </summary>
        private void OnCollisionEnter2D(Collision2D collision)
        {
            if(collision.gameObject.tag == "Bullet")
            {
                if(state == State.Attacking)
                {
                    return;
                }

                Vector3 colPosition = collision.gameObject.GetComponent<BulletScript>().startingPoint;
                if (!knowsLocation[(int)TargetTypeT3.Building])
                {
                    // The large circle marks a building location this unit did not yet know.
                    circleManager.drawCircle(transform.position, getColor(TargetTypeT3.Building), 4f, 2f, 0.4f);
                }
                if (lookingFor == TargetTypeT3.Building)
                {
                    if(!knowsLocation[(int)TargetTypeT3.Building])
                    {
                        bestLocation[(int)TargetTypeT3.Building] = colPosition;
                        knowsLocation[(int)TargetTypeT3.Building] = true;
                        switchToSearching(collision.gameObject.GetComponent<BulletScript>().startingPoint);
                        return;
                    }
                    // A known building is replaced only by a strictly closer origin. For example,
                    // at (0,0) with a building known at (8,0), a shot from (5,0) gives 5 < 8, so
                    // the unit reroutes.
                    if(colPosition != bestLocation[(int)TargetTypeT3.Building] && Vector3.Distance(transform.position, colPosition) < Vector3.Distance(transform.position, bestLocation[(int)TargetTypeT3.Building]))
                    {
                        bestLocation[(int)TargetTypeT3.Building] = colPosition;
                        switchToSearching(colPosition);
                    }
                }
                else
                {
                    bestLocation[(int)TargetTypeT3.Building] = colPosition;
                    knowsLocation[(int)TargetTypeT3.Building] = true;
                    // Flees opposite the shot, at most 10 units. For example, at (0,0) with the
                    // shot from (30,0), the offset clamps to (10,0) and the target becomes
                    // (-10,0).
                    switchToEscaping(transform.position - Vector3.ClampMagnitude(colPosition - transform.position, 10f));
                }
            }
            else if(collision.gameObject.tag == "Enemy" && state != State.Attacking)
            {
                // Bumping another enemy sends the unit one unit in a random direction and restarts
                // scanning as Wandering.
                evadeByWandering(1f);
            }
        }

        /// <summary>
        /// While the unit is still pressed against an enemy during wandering, it picks a fresh
        /// wander point on every physics step of contact.
        /// </summary>
        private void OnCollisionStay2D(Collision2D collision)
        {
            if (collision.gameObject.tag == "Enemy" && state == State.Wandering)
            {
                findNewMovementTarget();
            }
        }

        #endregion

        #region [ FSM update ]
        /// <summary>
        /// Attacking never changes state here. It leaves only through attackCurrentTarget once the
        /// target is gone or out of range.
        /// </summary>
        void Update()
        {
            if (aIPath.reachedDestination)
            {
                switch (state)
                {
                    case State.Attacking:
                        break;
                    case State.Escaping:
                        // After fleeing, the unit resumes its current goal if it knows where it
                        // is, and wanders otherwise.
                        if(knowsLocation[(int)lookingFor])
                        {
                            switchToSearching(bestLocation[(int)lookingFor]);
                        }
                        else
                        {
                            switchToWandering();
                        }
                        break;
                    case State.Searching:
                        // The unit arrived but its scan never reached the target, so the location
                        // is marked stale and the forget order is broadcast. The state stays
                        // Searching, so on the next frame this branch finds the flag cleared and
                        // switches to Wandering. Clearing the flag before forgetOrder also makes
                        // the broadcast a no-op for this unit.
                        if (knowsLocation[(int)lookingFor])
                        {
                            knowsLocation[(int)lookingFor] = false;
                            forgetOrder(lookingFor, bestLocation[(int)lookingFor]);
                        }
                        else
                        {
                            switchToWandering();
                        }
                        break;
                    case State.Wandering:
                        if (knowsLocation[(int)lookingFor])
                        {
                            switchToSearching(bestLocation[(int)lookingFor]);
                        }
                        else
                        {
                            findNewMovementTarget();
                        }
                        break;
                    default:
                        break;
                }
            }
        }
        #endregion

        /// <summary>
        /// Runs every searchingRate seconds in every state except Attacking. The building check
        /// does not return, so the ore check also runs in the same call.
        /// </summary>
        private void lookForTargets()
        {
            Collider2D hit = Physics2D.OverlapCircle(transform.position, searchingRange, LayerMask.GetMask("Buildings"));
            if (hit != null)
            {
                switchToAttacking(hit.gameObject);
            }

            Collider2D hit2 = Physics2D.OverlapCircle(transform.position, actionDistance, LayerMask.GetMask("Minables"));
            if (hit2 != null)
            {
                switch (hit2.gameObject.tag)
                {
                    case "redOre":
                        if ((!knowsLocation[(int)TargetTypeT3.RedOre]))
                        {
                            circleManager.drawCircle(transform.position, getColor(TargetTypeT3.RedOre), 4f, 2f, 0.4f);
                        }
                        // The latest ore seen of this type overwrites the stored location, even if
                        // that ore is farther away.
                        bestLocation[(int)TargetTypeT3.RedOre] = hit2.gameObject.transform.position;
                        knowsLocation[(int)TargetTypeT3.RedOre] = true;
                        if(lookingFor == TargetTypeT3.RedOre)
                        {
                            obtained[(int)TargetTypeT3.RedOre] = true;
                            // Reaching the ore it was looking for advances the goal. Red leads to
                            // green, green to blue and blue to the building, which ends the chain.
                            startLookingFor(TargetTypeT3.GreenOre);
                        }
                        break;
                    case "greenOre":
                        if ((!knowsLocation[(int)TargetTypeT3.GreenOre]))
                        {
                            circleManager.drawCircle(transform.position, getColor(TargetTypeT3.GreenOre), 4f, 2f, 0.4f);
                        }
                        bestLocation[(int)TargetTypeT3.GreenOre] = hit2.gameObject.transform.position;
                        knowsLocation[(int)TargetTypeT3.GreenOre] = true;
                        if (lookingFor == TargetTypeT3.GreenOre)
                        {
                            obtained[(int)TargetTypeT3.GreenOre] = true;
                            startLookingFor(TargetTypeT3.BlueOre);
                        }
                        break;
                    case "blueOre":
                        if ((!knowsLocation[(int)TargetTypeT3.BlueOre]))
                        {
                            circleManager.drawCircle(transform.position, getColor(TargetTypeT3.BlueOre), 4f, 2f, 0.4f);
                        }
                        bestLocation[(int)TargetTypeT3.BlueOre] = hit2.gameObject.transform.position;
                        knowsLocation[(int)TargetTypeT3.BlueOre] = true;
                        if (lookingFor == TargetTypeT3.BlueOre)
                        {
                            obtained[(int)TargetTypeT3.BlueOre] = true;
                            startLookingFor(TargetTypeT3.Building);
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        #region [ Comunication ]

        /// <summary>
        /// Called by nearby allies. A known location is replaced only by a strictly closer one, and
        /// the unit reroutes only if that type is its current goal and it is not attacking.
        /// </summary>
        public void transferInfo(TargetTypeT3 targetType, Vector3 targetPosition)
        {
            // A known location changes only to a strictly closer one. The reroute happens only
            // when this type is the current goal and the unit is not firing.
            if (knowsLocation[(int)targetType])
            {
                if (Vector3.Distance(transform.position, targetPosition) < Vector3.Distance(transform.position, bestLocation[(int)targetType]))
                {
                    if (lookingFor == targetType && state != State.Attacking)
                    {
                        bestLocation[(int)targetType] = targetPosition;
                        switchToSearching(targetPosition);
                    }
                    else
                    {
                        bestLocation[(int)targetType] = targetPosition;
                    }
                    
                }
            }
            else
            {
                // After a forget, the stale position stays in bestLocation. An ally sending that
                // same position is therefore ignored, so forgotten spots are not relearned by
                // gossip.
                if (targetPosition != bestLocation[(int)targetType])
                {
                    bestLocation[(int)targetType] = targetPosition;
                    // The smaller circle marks information learned from an ally, as opposed to the
                    // unit's own finds.
                    circleManager.drawCircle(transform.position, getColor(targetType), 1f, 2f, 0.4f);
                    knowsLocation[(int)targetType] = true;
                    if (lookingFor == targetType && state != State.Attacking)
                    {                        
                        switchToSearching(targetPosition);
                    }
                }
            }
        }

        /// <summary>
        /// Sends each known location to every collider on the Enemies layer within
        /// communicationDistance, and each of them must carry EnemyT3. If this unit is reached, its
        /// own transferInfo sees a distance that is not strictly smaller and changes nothing.
        /// </summary>
        private IEnumerator communicate()
        {
            Collider2D[] cols = Physics2D.OverlapCircleAll(transform.position, communicationDistance, LayerMask.GetMask("Enemies"));

            // Enum.GetValues yields all four members, which double as array indices.
            TargetTypeT3[] targetTypes = (TargetTypeT3[])System.Enum.GetValues(typeof(TargetTypeT3));

            foreach (TargetTypeT3 targetType in targetTypes)
            {
                if (knowsLocation[(int)targetType])
                {
                    foreach (Collider2D col in cols)
                    {
                        col.gameObject.GetComponent<EnemyT3>().transferInfo(targetType, bestLocation[(int)targetType]);
                    }
                }
            }

            yield return new WaitForSeconds(communicationDelay);

            // Starts a fresh coroutine after the wait instead of looping, so the broadcast repeats
            // for as long as the object runs coroutines.
            StartCoroutine(communicate());
        }

        /// <summary>
        /// Sets the goal, then heads to its known location or wanders to find it.
        /// </summary>
        private void startLookingFor(TargetTypeT3 targetType)
        {
            lookingFor = targetType;
            if (knowsLocation[(int)targetType])
            {
                switchToSearching(bestLocation[(int)targetType]);
            }
            else
            {
                switchToWandering();
            }
            
        }

        /// <summary>
        /// Called every firingRate seconds while attacking.
        /// </summary>
        private void attackCurrentTarget()
        {
            if (attackingTarget == null)
            {
                // A destroyed target compares equal to null. The no-argument overload keeps the
                // current destination and may randomly switch to wandering.
                switchToSearching();
                return;
            }

            if (Vector3.Distance(attackingTarget.transform.position, transform.position) < firingRange)
            {
                // Points the shot point's right axis at the target so the spawned shot inherits
                // that rotation.
                shotPoint.right = (attackingTarget.transform.position - shotPoint.position);
                Instantiate(shotPrefab, shotPoint.position, shotPoint.rotation);
            }
            else
            {
                // The target moved beyond firingRange, so the unit chases its current position and
                // scans instead of firing.
                switchToSearching(attackingTarget.transform.position);
            }
        }

        #endregion

        #region [States]

        /// <summary>
        /// Escaping keeps scanning, so a building or an ore met while fleeing is still handled.
        /// </summary>
        private void switchToEscaping(Vector3 escapingTarget)
        {
            setNewMovementTarget(escapingTarget);
            aIPath.isStopped = false;
            CancelInvoke();
            InvokeRepeating("lookForTargets", searchingRate, searchingRate);
            state = State.Escaping;
        }

        private void switchToSearching()
        {
            // With randomWanderChance at 0.5, half of the ore searches are dropped in favour of
            // wandering. This also replaces any destination set by the overload. Building searches
            // never take this branch.
            if (lookingFor != TargetTypeT3.Building && Random.Range(0f, 1f) < randomWanderChance)
            {
                switchToWandering();
                return;
            }
            aIPath.isStopped = false;
            CancelInvoke();
            InvokeRepeating("lookForTargets", searchingRate, searchingRate);
            state = State.Searching;
        }

        private void switchToSearching(Vector3 searchingTarget)
        {
            setNewMovementTarget(searchingTarget);
            switchToSearching();
        }

        /// <summary>
        /// Stops the agent and swaps scanning for firing, so no scans run while attacking.
        /// </summary>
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

        /// <summary>
        /// Same setup as switchToWandering, but the destination is a single random step of
        /// movementDistance instead of a full wander point.
        /// </summary>
        private void evadeByWandering(float movementDistance)
        {
            aIPath.isStopped = false;
            state = State.Wandering;
            CancelInvoke();
            InvokeRepeating("lookForTargets", searchingRate, searchingRate);
            setNewMovementTarget(transform.position + Vector3.Normalize(Random.insideUnitCircle) * movementDistance);
        }

        #endregion

        /// <summary>
        /// The clamp is about the world origin. For example, (120,0) becomes (98,0).
        /// </summary>
        private void setNewMovementTarget(Vector3 newDestination)
        {
            aIPath.destination = Vector3.ClampMagnitude(newDestination, maxDistance);
        }

        /// <summary>
        /// Picks a random point within wanderingDistanceModifier, clamps it, then pulls it
        /// centering units toward the origin. For example, at (50,0) with offset (3,4), the clamp
        /// leaves (53,4) and subtracting (2,0) gives (51,4).
        /// </summary>
        private void findNewMovementTarget()
        {
            Vector3 randomDirection = Random.insideUnitCircle * wanderingDistanceModifier;
            aIPath.destination = (Vector3.ClampMagnitude(transform.position + randomDirection, maxDistance) - (Vector3.Normalize(transform.position) * centering));
        }

        #region [ Forget ]

        /// <summary>
        /// Acts only if the stored location equals the given one. The flag is cleared before the
        /// forget order is forwarded, so each unit forwards a given forget once and the chain of
        /// calls ends.
        /// </summary>
        public void forget(TargetTypeT3 targetType, Vector3 targetPosition)
        {
            if (knowsLocation[(int)targetType] && bestLocation[(int)targetType] == targetPosition)
            {
                knowsLocation[(int)targetType] = false;
                if(lookingFor == targetType)
                {
                    switchToWandering();
                }
                forgetOrder(targetType, targetPosition);
                // A black circle marks a forgotten location.
                circleManager.drawCircle(transform.position, Color.black, 1f, 2f, 0.1f);
            }
        }

        private void forgetOrder(TargetTypeT3 targetType, Vector3 targetPosition)
        {
            Collider2D[] cols = Physics2D.OverlapCircleAll(transform.position, communicationDistance, LayerMask.GetMask("Enemies"));
            foreach (Collider2D col in cols)
            {
                col.gameObject.GetComponent<EnemyT3>().forget(targetType, targetPosition);
            }
        }

        #endregion

        /// <summary>
        /// Building falls through to the default branch and gets noneColor.
        /// </summary>
        private Color getColor(TargetTypeT3 targetType)
        {
            switch (targetType)
            {
                case TargetTypeT3.RedOre:
                    return ResourceData.redOreColor;
                case TargetTypeT3.GreenOre:
                    return ResourceData.greenOreColor;
                case TargetTypeT3.BlueOre:
                    return ResourceData.blueOreColor;
                default:
                    return ResourceData.noneColor;
            }
        }

        /// <summary>
        /// Stops the repeating scan or fire timers when the component is disabled.
        /// </summary>
        private void OnDisable()
        {
            CancelInvoke();
        }
    }
}
