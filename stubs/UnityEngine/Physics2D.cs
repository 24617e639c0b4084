// Stand-in for the Unity engine (not the real engine): layers, 2D colliders (boxes stay axis-aligned, offsets
// turn with the object), overlap queries, rigidbody motion and trigger/collision messages. No collision response.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };

        public static int NameToLayer(string layerName) => Array.IndexOf(EngineHost.layerNames, layerName);

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string name in layerNames)
                if (NameToLayer(name) >= 0) mask |= 1 << NameToLayer(name);
            return mask;
        }
    }

    public class Collider2D : Behaviour
    {
        [SerializeField] bool m_IsTrigger;
        [SerializeField] Vector2 m_Offset;
        public bool isTrigger { get => m_IsTrigger; set => m_IsTrigger = value; }
        public Vector2 offset { get => m_Offset; set => m_Offset = value; }
        internal Vector2 center => transform.TransformPoint(m_Offset);
        internal bool Active => !destroyed && gameObject.activeInHierarchy;
    }

    public class BoxCollider2D : Collider2D
    {
        [SerializeField] Vector2 m_Size = new Vector2(1, 1);
        public Vector2 size { get => m_Size; set => m_Size = value; }
        internal Vector2 HalfExtents
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Vector2(Math.Abs(m_Size.x * s.x) / 2, Math.Abs(m_Size.y * s.y) / 2);
            }
        }
    }

    public class CircleCollider2D : Collider2D
    {
        [SerializeField] float m_Radius = 0.5f;
        public float radius { get => m_Radius; set => m_Radius = value; }
        internal float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return m_Radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
            }
        }
    }

    public class Rigidbody2D : Component
    {
        /// <summary>
        /// Only a velocity: Step moves the object by velocity times the frame's time, with no
        /// gravity, mass or drag, unlike Unity, where gravity pulls a dynamic body by default.
        /// </summary>
        public Vector2 velocity { get; set; }
    }

    public class Collision2D
    {
        readonly Collider2D other;
        public GameObject gameObject => other.gameObject;
        internal Collision2D(Collider2D other) { this.other = other; }
    }

    public static class Physics2D
    {
        static readonly bool[,] ignored = new bool[32, 32];
        internal static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
        /// <summary>A project setting: whether the overlap queries find trigger colliders.</summary>
        public static bool queriesHitTriggers { get; set; } = true;

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
            => ignored[layer1, layer2] = ignored[layer2, layer1] = ignore;

        static IEnumerable<Collider2D> Query(int layerMask, Func<Collider2D, bool> hit)
        {
            foreach (Collider2D c in EngineHost.colliders.ToArray())
                if (c.Active && (queriesHitTriggers || !c.isTrigger) && (layerMask & (1 << c.gameObject.layer)) != 0 && hit(c)) yield return c;
        }
        static Collider2D First(IEnumerable<Collider2D> found)
        {
            foreach (Collider2D c in found) return c;
            return null;
        }

        public static Collider2D OverlapPoint(Vector2 point, int layerMask = -1) => First(OverlapPointQuery(point, layerMask));
        public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask = -1) => new List<Collider2D>(OverlapPointQuery(point, layerMask)).ToArray();
        static IEnumerable<Collider2D> OverlapPointQuery(Vector2 point, int layerMask) => Query(layerMask, c => BoxTouches(c, point, Vector2.zero));

        /// <summary>
        /// The angle is ignored and the box stays axis-aligned, unlike Unity, which rotates the
        /// query box by that angle.
        /// </summary>
        public static Collider2D OverlapBox(Vector2 point, Vector2 size, float angle, int layerMask = -1) => First(Query(layerMask, c => BoxTouches(c, point, size * 0.5f)));
        public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle, int layerMask = -1)
            => new List<Collider2D>(Query(layerMask, c => BoxTouches(c, point, size * 0.5f))).ToArray();

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = -1) => First(Query(layerMask, c => CircleTouches(c, point, radius)));
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = -1)
            => new List<Collider2D>(Query(layerMask, c => CircleTouches(c, point, radius))).ToArray();

        /// <summary>Strict overlap of a collider with an axis-aligned box (a point is a box of no size).</summary>
        static bool BoxTouches(Collider2D c, Vector2 center, Vector2 half)
        {
            if (c is CircleCollider2D circle) return CircleBox(circle.center, circle.WorldRadius, center, half);
            Vector2 h = ((BoxCollider2D)c).HalfExtents, d = c.center - center;
            return Math.Abs(d.x) < h.x + half.x && Math.Abs(d.y) < h.y + half.y;
        }

        static bool CircleTouches(Collider2D c, Vector2 center, float radius)
        {
            if (c is BoxCollider2D box) return CircleBox(center, radius, box.center, box.HalfExtents);
            return (((CircleCollider2D)c).center - center).magnitude < ((CircleCollider2D)c).WorldRadius + radius;
        }

        static bool CircleBox(Vector2 circle, float radius, Vector2 box, Vector2 half)
        {
            float dx = Math.Max(Math.Abs(circle.x - box.x) - half.x, 0), dy = Math.Max(Math.Abs(circle.y - box.y) - half.y, 0);
            if (dx == 0 && dy == 0) return true;
            return dx * dx + dy * dy < radius * radius;
        }

        static bool Touch(Collider2D a, Collider2D b)
            => b is BoxCollider2D box ? BoxTouches(a, box.center, box.HalfExtents) : CircleTouches(a, b.center, ((CircleCollider2D)b).WorldRadius);

        /// <summary>Moves the rigidbodies, then sends Enter/Stay/Exit for the pairs on layers that touch.</summary>
        internal static void Step(float dt)
        {
            foreach (GameObject o in EngineHost.objects.ToArray())
                if (o.activeInHierarchy && o.GetComponent<Rigidbody2D>() is Rigidbody2D body && body.velocity != Vector2.zero)
                    o.transform.position += (Vector3)(body.velocity * dt);

            // Pairs are formed from any two colliders, with or without a Rigidbody2D; Unity sends
            // contact and trigger messages only when at least one of the pair has a Rigidbody2D.
            var active = EngineHost.colliders.FindAll(c => c.Active && TouchesAnyLayer(c.gameObject.layer));
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < active.Count; i++)
                for (int j = i + 1; j < active.Count; j++)
                {
                    Collider2D a = active[i], b = active[j];
                    if (a.gameObject != b.gameObject && !ignored[a.gameObject.layer, b.gameObject.layer] && Touch(a, b)) now.Add((a, b));
                }
            foreach (var pair in now)
            {
                bool trigger = pair.Item1.isTrigger || pair.Item2.isTrigger;
                // No OnTriggerStay2D is sent while a trigger pair keeps overlapping, unlike Unity,
                // which sends it each physics step.
                if (!contacts.Contains(pair)) Send(pair, trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", trigger);
                else if (!trigger) Send(pair, "OnCollisionStay2D", false);
            }
            foreach (var pair in contacts)
                if (!now.Contains(pair))
                {
                    bool trigger = pair.Item1.isTrigger || pair.Item2.isTrigger;
                    Send(pair, trigger ? "OnTriggerExit2D" : "OnCollisionExit2D", trigger);
                }
            contacts = now;
        }

        static bool TouchesAnyLayer(int layer)
        {
            for (int i = 0; i < 32; i++)
                if (!ignored[layer, i]) return true;
            return false;
        }

        static void Send((Collider2D a, Collider2D b) pair, string message, bool trigger)
        {
            SendTo(pair.a, pair.b, message, trigger);
            SendTo(pair.b, pair.a, message, trigger);
        }

        static void SendTo(Collider2D receiver, Collider2D other, string message, bool trigger)
        {
            if (!receiver.Active) return;
            object argument = trigger ? other : new Collision2D(other);
            foreach (Component c in receiver.gameObject.components.ToArray())
                if (c is MonoBehaviour && !c.destroyed && receiver.gameObject.activeInHierarchy) EngineHost.Call(c, message, argument);
        }
    }
}
