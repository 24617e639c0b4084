/*
 * Runs the same wander, search and attack cycle with an added escape state and group decisions
 * when a bullet hits. On such a hit the enemy counts colliders on the Enemies layer within
 * communicationDistance. If there are too few, it flees away from the bullet's startingPoint. If
 * there are enough while it is wandering, it calls searchOrder on each of them so the group
 * converges on the shooter. A CircleManager found by object name draws a white or red circle for
 * each decision, and escaping or searching ends in wandering once the destination is reached.
 */
using UnityEngine;

namespace Pathfinding
{
    public class EnemyT2 : MonoBehaviour
    {
        enum State { Wandering, Searching, Attacking, Escaping};

        [SerializeField] private float centering =2f;
        [SerializeField] private float maxDistance = 90f;
        private float wanderingDistanceModifier = 10f; 
        private float firingRange = 2f;
        private float firingRate = .6f;
        private float searchingRange = 1.5f;
        private float searchingRate = .5f;
        [SerializeField] private float communicationDistance = 10;
        /// <summary>
        /// These thresholds are compared with the neighbour count: a wandering enemy needs at least
        /// 6 to rally the group, and a searching one flees only when fewer than 3 are near.
        /// </summary>
        [SerializeField] private int wanderingFriendRequirement = 6;
        [SerializeField] private int searchingFriendRequirement = 3;

        private AIPath aIPath;
        private CircleManager circleManager;
        [SerializeField] private Transform shotPoint;
        [SerializeField] private GameObject shotPrefab;

        private State state;
        private GameObject attackingTarget;

        private void Awake()
        {
            aIPath = GetComponent<AIPath>();
            // Requires a scene object named CircleManager carrying that component; each enemy
            // looks it up once here.
            circleManager = GameObject.Find("CircleManager").GetComponent<CircleManager>();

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
                    {
                        // The count covers every collider on the Enemies layer inside the radius,
                        // and the same array is reused as the list of enemies to give orders to.
                        Collider2D[] friendList = Physics2D.OverlapCircleAll(transform.position, communicationDistance, LayerMask.GetMask("Enemies"));
                        if(friendList.Length< wanderingFriendRequirement)
                        {
                            circleManager.drawCircle(transform.position, Color.white, communicationDistance, .8f, .08f);
                            // The escape point is the shooter's direction reversed and capped at
                            // 10 units. At (0,0) shot from (30,0), the offset (30,0) clamps to
                            // (10,0), giving (-10,0).
                            switchToEscaping(transform.position - Vector3.ClampMagnitude(collision.gameObject.GetComponent<BulletScript>().startingPoint - transform.position, 10));
                        }
                        else
                        {
                            circleManager.drawCircle(transform.position, Color.red, communicationDistance, .8f, .08f);
                            Vector3 attackTargetPosition = collision.gameObject.GetComponent<BulletScript>().startingPoint;
                            foreach(Collider2D friend in friendList)
                            {
                                // searchOrder is private, but C# lets one EnemyT2 call it on
                                // another instance; each listed collider's object must carry an
                                // EnemyT2.
                                friend.gameObject.GetComponent<EnemyT2>().searchOrder(attackTargetPosition);
                            }
                        }
                    }
                    break;
                case State.Searching:
                    if (collision.gameObject.tag == "Bullet")
                    {
                        Collider2D[] friendList = Physics2D.OverlapCircleAll(transform.position, communicationDistance, LayerMask.GetMask("Enemies"));
                        // With 3 or more nearby, a searching enemy ignores the hit and keeps its
                        // current search point.
                        if (friendList.Length < searchingFriendRequirement)
                        {
                            circleManager.drawCircle(transform.position, Color.white, communicationDistance, .8f, .08f);
                            switchToEscaping(transform.position - Vector3.ClampMagnitude(collision.gameObject.GetComponent<BulletScript>().startingPoint - transform.position, 10));
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// The reroll repeats on every physics step while touching another Enemy, so wandering
        /// enemies keep picking new points until they separate.
        /// </summary>
        private void OnCollisionStay2D(Collision2D collision)
        {
            if (state == State.Wandering)
            {
                if (collision.gameObject.tag == "Enemy")
                    findNewMovementTarget();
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
                // Reaching the escape point hands control back to wandering, which picks a fresh
                // random destination.
                case State.Escaping:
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
            Collider2D unitCollider = Physics2D.OverlapCircle(transform.position, searchingRange, LayerMask.GetMask("Buildings"));
            if (unitCollider != null)
            {
                switchToAttacking(unitCollider.gameObject);
            }
        }

        private void attackCurrentTarget()
        {
            if (attackingTarget == null)
            {
                switchToSearching();
            }
            else if (Vector3.Distance(attackingTarget.transform.position, transform.position) < firingRange)
            {
                shotPoint.right = attackingTarget.transform.position - shotPoint.position;
                Instantiate(shotPrefab, shotPoint.position, shotPoint.rotation);
            }
            else
            {
                switchToSearching(attackingTarget.transform.position);
            }
        }

        private void searchOrder(Vector3 searchingTarget)
        {
            // Marks the receiving enemy with its own small red circle before redirecting it.
            circleManager.drawCircle(transform.position, Color.red, 1.5f, 2, .4f);
            switchToSearching(searchingTarget);
        }

        private void switchToEscaping(Vector3 escapingTarget)
        {
            setNewMovementTarget(escapingTarget);

            aIPath.isStopped = false;
            CancelInvoke();
            // Target scanning continues while fleeing, so a building met on the way still triggers
            // an attack.
            InvokeRepeating("lookForTargets", searchingRate, searchingRate);
            state = State.Escaping;
        }

        private void switchToSearching()
        {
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
            // Every explicit destination, including escape and search points, is capped at
            // maxDistance from the world origin.
            aIPath.destination = Vector3.ClampMagnitude(newDestination, maxDistance);
        }

        private void findNewMovementTarget()
        {
            Vector3 randomDirection = Random.insideUnitCircle * wanderingDistanceModifier;
            Vector3 newDestination = transform.position + randomDirection;
            // The pull toward the origin uses the serialized centering value. At (0,50) with
            // offset (0,-3), the point (0,47) is within 90, and subtracting (0,1) times 2 gives
            // (0,45).
            aIPath.destination = Vector3.ClampMagnitude(newDestination, maxDistance) - Vector3.Normalize(transform.position) * centering;
        }
    }
}
