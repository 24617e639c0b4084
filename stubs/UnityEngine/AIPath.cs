// Stand-in for the pathfinding asset's AIPath (not the real asset): no graph, it moves its object straight
// toward the destination at maxSpeed while not stopped.
using UnityEngine;

namespace Pathfinding
{
    public class AIPath : MonoBehaviour
    {
        public float maxSpeed = 2;
        public float endReachedDistance = 0.2f;
        public bool isStopped { get; set; }
        public Vector3 destination { get; set; } = Vector3.positiveInfinity;

        bool HasDestination => !float.IsInfinity(destination.x) && !float.IsNaN(destination.x);
        Vector2 ToDestination => (Vector2)destination - (Vector2)transform.position;
        public bool reachedDestination => HasDestination && ToDestination.magnitude <= endReachedDistance;

        void Update()
        {
            if (isStopped || !HasDestination) return;
            Vector2 toDestination = ToDestination;
            float step = maxSpeed * Time.deltaTime, distance = toDestination.magnitude;
            if (distance < 1e-6f) return;
            transform.position += (Vector3)(toDestination * (step >= distance ? 1 : step / distance));
        }
    }
}
