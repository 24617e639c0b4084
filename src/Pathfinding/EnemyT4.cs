/*
 * A hive-based scout unit rests at its spawn point, wanders when its rest timer runs out, and
 * scans for ores and buildings on timers. Each find is scored by type weight and by distance from
 * the hive, and the unit carries that score home. On arrival, or on bumping a resting unit, it
 * calls dance to offer the find to resting allies nearby. Each ally accepts if the score beats its
 * own best, or by chance otherwise, and then searches there. Update advances the state on arrival,
 * and collisions drive the hand-offs between returning and resting units.
 */
using UnityEngine;
using Pathfinding;

namespace Pathfinding
{
    public class EnemyT4 : MonoBehaviour
    {
        public enum TargetTypeT4
        {
            RedOre,
            GreenOre,
            BlueOre,
            Building,
            None
        }

        [SerializeField] private float centering = 2f;
        [SerializeField] private float maxDistance = 98f;
        private float wanderingDistanceModifier = 10f;
        /// <summary>
        /// Length of the random step taken when units bump.
        /// </summary>
        private float sidestepMagnitude = 1.5f;
        private float firingRange = 2f;
        private float firingRate = 0.6f;
        private float searchingRange = 1.5f;
        private float searchingRate = 0.5f;
        private float actionDistance = 0.2f;
        [SerializeField] private float communicationDistance = 15f;
        /// <summary>
        /// Chance that a unit with an assigned goal wanders instead of heading home.
        /// </summary>
        [SerializeField] private float randomWanderChance = 0.1f;
        /// <summary>
        /// Scales the chance of accepting information that is worse than best.
        /// </summary>
        [SerializeField] private float receiveOrderModifier = 0.3f;

        /// <summary>
        /// None means there is no goal; found uses None to mean nothing is being carried.
        /// </summary>
        private TargetTypeT4 lookingFor = TargetTypeT4.None;
        private TargetTypeT4 found = TargetTypeT4.None;
        /// <summary>
        /// A returning unit that bumps an active unit keeps 90% of its find's value. For example,
        /// 0.8 becomes 0.72.
        /// </summary>
        private float collisionOnReturningCoeficient = 0.9f;
        /// <summary>
        /// Set in Awake to twice maxDistance, which is 196 with the defaults. It normalises
        /// distance in calculateValue.
        /// </summary>
        private float orderMaxDistance;
        /// <summary>
        /// Weights indexed by type: red 1, green 2, blue 4, building 16. There is no entry for
        /// None, so calculateValue must get a real type.
        /// </summary>
        private float[] targetValues = { 1, 2, 4, 16};
        private Vector3 lookingPosition;
        private Vector3 foundPosition;
        private float foundInfoValue;
        /// <summary>
        /// Spawn position, captured in Awake; it serves both as the home destination and as the
        /// origin for scoring.
        /// </summary>
        private Vector3 hivePosition;
        [SerializeField] private float maxrestingTime = 60f;
        [SerializeField] private float minrestingTime = 10f;
        private float startedRestingAt;
        /// <summary>
        /// The highest value this unit has seen. Both assignments require a strictly larger value,
        /// so it only grows from 0.
        /// </summary>
        private float best;
        /// <summary>
        /// Radii used by adjustSpeed around the front and back markers and around the unit itself.
        /// </summary>
        private float frontRadius = 4f;
        private float backRadius = 4f;
        private float localRadius = 2f;

        private AIPath aIPath;
        private CircleManager circleManager;
        private enum State
        {
            Wandering,
            Searching,
            Attacking,
            Escaping,
            Returning,
            Resting
        }
        private State state;
        private GameObject attackingTarget;
        [SerializeField]
        private GameObject shotPrefab;
        [SerializeField]
        private Transform shotPoint;
        [SerializeField]
        private Transform front;
        [SerializeField]
        private Transform back;

        /// <summary>
        /// Baseline speed that adjustSpeed scales from.
        /// </summary>
        private float normalSpeed;

        /// <summary>
        /// hivePosition and normalSpeed are read before switchToResting, and orderMaxDistance uses
        /// the serialized maxDistance.
        /// </summary>
        void Awake()
        {
            aIPath = GetComponent<AIPath>();
            circleManager = GameObject.Find("CircleManager").GetComponent<CircleManager>();
            normalSpeed = aIPath.maxSpeed;
            hivePosition = transform.position;
            orderMaxDistance = maxDistance * 2f;
            switchToResting();
        }

        public bool isResting()
        {
            return state == State.Resting;
        }

        public bool isReturning()
        {
            return state == State.Returning;
        }

        #region [ Change State ]

        /// <summary>
        /// If the unit already seeks a building, it heads for the shooter's position. Otherwise it
        /// records the building as its find and flees, and Update turns the finished escape into a
        /// return home.
        /// </summary>
        private void OnCollisionEnter2D(Collision2D collision)
        {
            if(collision.gameObject.tag == "Bullet")
            {
                if(lookingFor == TargetTypeT4.Building)
                {
                    switchToSearching(collision.gameObject.GetComponent<BulletScript>().startingPoint);
                    return;
                }

                found = TargetTypeT4.Building;
                foundPosition = collision.gameObject.GetComponent<BulletScript>().startingPoint;
                foundInfoValue = calculateValue(found, foundPosition);
                // Flees opposite the shot by at most 10 units. For example, from (0,0) with the
                // shot from (30,0), the target is (-10,0).
                switchToEscaping(transform.position - Vector3.ClampMagnitude(collision.gameObject.GetComponent<BulletScript>().startingPoint - transform.position, 10f));
            }
            else if (collision.gameObject.tag == "Enemy" && state != State.Attacking)
            {
                // Every colliding Enemy must carry EnemyT4, or the state checks below dereference
                // null.
                EnemyT4 other = collision.gameObject.GetComponent<EnemyT4>();
                if (isReturning())
                {
                    if (other.isReturning())
                    {
                        return;
                    }
                    if (other.isResting())
                    {
                        // A returning unit meeting a resting one hands over its find on the spot.
                        dance();
                        return;
                    }
                    foundInfoValue *= collisionOnReturningCoeficient;

                }
                else if (isResting())
                {
                    // Contact among idle units keeps this one resting; startedRestingAt is left as
                    // is because the unit is already resting.
                    if (other.isResting() || other.isReturning())
                    {
                        switchToResting();
                    }
                    else
                    {
                        // An active unit pushed a resting one. The step unstops the agent, so on
                        // arrival Update's Resting case sends it home again.
                        sidestep();
                    }
                }
                else
                {
                    switchToWandering(sidestepMagnitude);
                }
            }
        }

        /// <summary>
        /// Keeps nudging a wandering unit by one unit while the contact lasts.
        /// </summary>
        private void OnCollisionStay2D(Collision2D collision)
        {
            if (collision.gameObject.tag == "Enemy" && state == State.Wandering)
            {
                sidestep(1f);
            }

        }

        #endregion

        #region [ dance, givinformation ]
        /// <summary>
        /// When no find is carried, the unit just rests.
        /// </summary>
        private void dance()
        {
            if (found != TargetTypeT4.None)
            {
                Collider2D[] cols = Physics2D.OverlapCircleAll(transform.position, communicationDistance, LayerMask.GetMask("Enemies"));
                circleManager.drawCircle(transform.position, getColor(found), communicationDistance, 1f, 0.1f);
                foreach (Collider2D col in cols)
                {
                    // This unit is still Returning while it broadcasts, so its own transferInfo,
                    // if reached, stops at the state check.
                    col.gameObject.GetComponent<EnemyT4>().transferInfo(found, foundPosition, foundInfoValue);
                }
                // Clears the goal and the find so the next trip starts without a goal or a find.
                lookingFor = TargetTypeT4.None;
                found = TargetTypeT4.None;
                foundInfoValue = 0;
            }
            switchToResting();
        }
        /// <summary>
        /// Only resting units take orders, and ore orders are refused during the first
        /// minrestingTime seconds of a rest.
        /// </summary>
        public void transferInfo(TargetTypeT4 targetType, Vector3 targetPosition, float infoValue)
        {
            
            if (state != State.Resting)
            {
                return;
            }

            if(Time.time - startedRestingAt < minrestingTime && targetType != TargetTypeT4.Building)
            {
                circleManager.drawCircle(transform.position, Color.black, 1f, 2f, 0.2f);
                return;
            }

            // Better info is always accepted. With best 0 the first test passes before the
            // division matters. Worse info is accepted with probability infoValue / best *
            // receiveOrderModifier; for example, info 1 against best 2 gives 0.15.
            if (infoValue > best || Random.Range(0f, 1f) < infoValue / best * receiveOrderModifier)
            {
                if(infoValue > best)
                {
                    best = infoValue;
                }
                circleManager.drawCircle(transform.position, getColor(targetType), 1f, 2f, 0.4f);
            }
            else
            {
                circleManager.drawCircle(transform.position, Color.black, 1f, 2f, 0.2f);
                return;
            }
            lookingFor = targetType;
            lookingPosition = targetPosition;
            switchToSearching(lookingPosition);
        }
        #endregion

        #region [ value calculation ]
        /// <summary>
        /// The value falls linearly with distance from the hive. For example, blue ore 49 units
        /// away gives (1 - 49/196) * 4 = 3.
        /// </summary>
        private float calculateValue(TargetTypeT4 targetType, Vector3 targetPosition)
        {
            return (1 - Vector3.Distance(hivePosition, targetPosition) / orderMaxDistance) * targetValues[(int)targetType];
        }
#endregion

        #region [ FSM update ]
        /// <summary>
        /// Only arrivals matter here. Searching without a find drops into wandering, and reaching
        /// the hive while Returning triggers dance.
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
                        switchToReturning();
                        break;
                    case State.Searching:
                        switchToWandering();
                        break;
                    case State.Wandering:
                        if (lookingFor != TargetTypeT4.None)
                        {
                            switchToSearching(lookingPosition);
                        }
                        else if(found != TargetTypeT4.None)
                        {
                            switchToReturning();
                        }
                        else
                        {
                            findNewMovementTarget();
                        }
                        break;
                    case State.Returning:
                        dance();
                        break;
                    case State.Resting:
                        // A resting agent is stopped, so this runs only after a sidestep has set
                        // it moving, and then the unit goes home.
                        if (!aIPath.isStopped)
                        {
                            switchToReturning();
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        #endregion

        #region [ search, attack, communicate ]

        /// <summary>
        /// Runs on a timer during searching, wandering and returning.
        /// </summary>
        private void lookForBuildings()
        {
            Collider2D hit = Physics2D.OverlapCircle(transform.position, searchingRange, LayerMask.GetMask("Buildings"));
            if(hit != null)
            {
                switchToAttacking(hit.gameObject);
            }
        }

        /// <summary>
        /// Touching any minable clears the goal, so the switchToReturning below never takes its
        /// random-wander branch. A find replaces the carried one only if its value is higher.
        /// </summary>
        private void lookForResources()
        {
            Collider2D hit2 = Physics2D.OverlapCircle(transform.position, actionDistance, LayerMask.GetMask("Minables"));
            if (hit2 != null)
            {
                lookingFor = TargetTypeT4.None;
                float value = 0f;
                switch (hit2.gameObject.tag)
                {
                    case "redOre":
                        value = calculateValue(TargetTypeT4.RedOre, hit2.transform.position);
                        if (value > foundInfoValue)
                        {
                            foundInfoValue = value;
                            foundPosition = hit2.transform.position;
                            found = TargetTypeT4.RedOre;
                            switchToReturning();
                        }
                        break;
                    case "greenOre":
                        value = calculateValue(TargetTypeT4.GreenOre, hit2.transform.position);
                        if (value > foundInfoValue)
                        {
                            foundInfoValue = value;
                            foundPosition = hit2.transform.position;
                            found = TargetTypeT4.GreenOre;
                            switchToReturning();
                        }
                        break;
                    case "blueOre":
                        value = calculateValue(TargetTypeT4.BlueOre, hit2.transform.position);
                        if (value > foundInfoValue)
                        {
                            foundInfoValue = value;
                            foundPosition = hit2.transform.position;
                            found = TargetTypeT4.BlueOre;
                            switchToReturning();
                        }
                        break;
                    default:
                        break;
                }
                // An unrecognised tag leaves value at 0, so best is unchanged.
                if(value > best)
                {
                    best = value;
                }
            }
        }

        /// <summary>
        /// Called every firingRate seconds. A destroyed target returns the unit to searching with
        /// its current destination, and a target out of firingRange is chased.
        /// </summary>
        private void attackCurrentTarget()
        {
            if (attackingTarget == null)
            {
                switchToSearching();
                return;
            }

            if(Vector3.Distance(attackingTarget.transform.position, transform.position) < firingRange)
            {
                shotPoint.right = (attackingTarget.transform.position - shotPoint.position);
                Instantiate(shotPrefab, shotPoint.position, shotPoint.rotation);
            }
            else
            {
                switchToSearching(attackingTarget.transform.position);
            }
        }

        #endregion

        #region [ States ]

        /// <summary>
        /// Cancels only the scan timers and schedules the unit to wander after maxrestingTime, 60
        /// seconds by default. The rest start time is set only when the unit is not already
        /// resting.
        /// </summary>
        private void switchToResting()
        {
            aIPath.isStopped = true;
            if (!isResting())
            {
                startedRestingAt = Time.time;
            }
            CancelInvoke("lookForBuildings");
            CancelInvoke("lookForResources");
            Invoke("switchToWandering", maxrestingTime);
            state = State.Resting;
        }
        /// <summary>
        /// On the way home only buildings are scanned for.
        /// </summary>
        private void switchToReturning()
        {
            if (lookingFor != TargetTypeT4.None && Random.Range(0f, 1f) < randomWanderChance)
            {
                switchToWandering();
                return;
            }
            aIPath.isStopped = false;
            CancelInvoke();
            InvokeRepeating("lookForBuildings", searchingRate, searchingRate);
            setNewMovementTarget(hivePosition);
            state = State.Returning;
        }


        /// <summary>
        /// No timers run while escaping, so nothing interrupts the flight.
        /// </summary>
        private void switchToEscaping(Vector3 escapingTarget)
        {
            setNewMovementTarget(escapingTarget);
            aIPath.isStopped = false;
            CancelInvoke();
            state = State.Escaping;
        }

        /// <summary>
        /// Building searches replace ore scanning with adjustSpeed, which first runs after 5
        /// seconds and then every 2.2 seconds. The building scan runs either way.
        /// </summary>
        private void switchToSearching()
        {
            aIPath.isStopped = false;
            CancelInvoke();
            if (lookingFor != TargetTypeT4.Building)
            {
                InvokeRepeating("lookForResources", searchingRate, searchingRate);
            }
            else
            {
                InvokeRepeating("adjustSpeed", 5, 2.2f);
            }
            InvokeRepeating("lookForBuildings", searchingRate, searchingRate);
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

        /// <summary>
        /// Timers and state first, then a random wander point.
        /// </summary>
        private void switchToWandering()
        {
            setWanderSettings();
            findNewMovementTarget();

        }

        private void switchToWandering(float movementDistance)
        {
            setWanderSettings();
            sidestep(movementDistance);

        }

        /// <summary>
        /// Shared setup for both wander entries: a moving agent, both scans and the Wandering
        /// state.
        /// </summary>
        private void setWanderSettings()
        {
            aIPath.isStopped = false;
            state = State.Wandering;
            CancelInvoke();
            InvokeRepeating("lookForResources", searchingRate, searchingRate);
            InvokeRepeating("lookForBuildings", searchingRate, searchingRate);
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
        /// For example, at (50,0) with offset (3,4), the clamp leaves (53,4) and the centering pull
        /// gives (51,4).
        /// </summary>
        private void findNewMovementTarget()
        {
            Vector3 randomDirection = Random.insideUnitCircle * wanderingDistanceModifier;
            aIPath.destination = (Vector3.ClampMagnitude(transform.position + randomDirection, maxDistance) - (Vector3.Normalize(transform.position) * centering));
        }

        /// <summary>
        /// Moves movementDistance along a random unit direction.
        /// </summary>
        private void sidestep(float movementDistance)
        {
            aIPath.isStopped = false;
            setNewMovementTarget(transform.position + Vector3.Normalize(Random.insideUnitCircle) * movementDistance);
        }

        private void sidestep()
        {
            aIPath.isStopped = false;
            setNewMovementTarget(transform.position + Vector3.Normalize(Random.insideUnitCircle) * sidestepMagnitude);
        }

        /// <summary>
        /// The checks run in priority order. More than one collider within localRadius restores
        /// normal speed. Otherwise a collider near the front marker raises speed by 15%, one near
        /// the back marker lowers it by 15%, and with neither the speed is unchanged.
        /// </summary>
        private void adjustSpeed()
        {
            Collider2D[] colsLocal = Physics2D.OverlapCircleAll(transform.position, localRadius);
            if (colsLocal.Length > 1)
            {
                aIPath.maxSpeed = normalSpeed;
                return;
            }

            Collider2D colFront = Physics2D.OverlapCircle(front.position, frontRadius);
            if(colFront != null)
            {
                aIPath.maxSpeed = normalSpeed * 1.15f;
                return;
            }


            Collider2D colBack = Physics2D.OverlapCircle(back.position, backRadius);
            if (colBack != null)
            {
                aIPath.maxSpeed = normalSpeed * 0.85f;
                return;
            }

        }

        /// <summary>
        /// Building and None fall through to the default branch and get noneColor.
        /// </summary>
        private Color getColor(TargetTypeT4 targetType)
        {
            switch (targetType)
            {
                case TargetTypeT4.RedOre:
                    return ResourceData.redOreColor;
                case TargetTypeT4.GreenOre:
                    return ResourceData.greenOreColor;
                case TargetTypeT4.BlueOre:
                    return ResourceData.blueOreColor;
                default:
                    return ResourceData.noneColor;
            }
        }

        /// <summary>
        /// Cancels every pending Invoke, including the scheduled switchToWandering from resting.
        /// </summary>
        private void OnDisable()
        {
            CancelInvoke();
        }
    }
}
