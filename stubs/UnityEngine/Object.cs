// Stand-in for the Unity engine (not the real engine): objects, components, the hierarchy and MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }

    public class Object
    {
        internal bool destroyed;
        string objectName;
        public virtual string name { get => objectName; set => objectName = value; }

        /// <summary>A destroyed object compares equal to null, as in the engine.</summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other) || other is null && destroyed;
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

        public static void Destroy(Object obj, float t = 0f) => EngineHost.Destroy(obj, t);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
            => (T)EngineHost.Instantiate(original, position, rotation);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            EngineHost.objects.Add(this);
        }

        internal void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            if (component is Collider2D collider) EngineHost.colliders.Add(collider);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            Attach(component);
            if (!EngineHost.loading) EngineHost.Wake(this);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T found) return found;
            return default;
        }

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            bool wasActive = activeInHierarchy;
            activeSelf = value;
            if (EngineHost.loading || destroyed) return;
            if (value) EngineHost.Wake(this);
            else if (wasActive) EngineHost.Sleep(this);
        }

        /// <summary>Active objects only, the first made.</summary>
        public static GameObject Find(string name)
        {
            // Compares the whole name only, so a "/"-separated path matches nothing unless an
            // object is named that way; Unity's GameObject.Find walks such a path through the
            // hierarchy.
            foreach (GameObject o in EngineHost.objects)
                if (o.name == name && o.activeInHierarchy) return o;
            return null;
        }

        /// <summary>
        /// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws
        /// for it.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
            => EngineHost.objects.FindAll(o => o.tag == tag && o.activeInHierarchy).ToArray();
    }

    public class Component : Object
    {
        internal bool awoken, enabledState, started;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time) => EngineHost.AddInvoke(this, methodName, time, -1);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => EngineHost.AddInvoke(this, methodName, time, repeatRate);
        public void CancelInvoke() => EngineHost.invokes.RemoveAll(i => i.owner == (object)this);
        public void CancelInvoke(string methodName) => EngineHost.invokes.RemoveAll(i => i.owner == (object)this && i.method == methodName);
        public Coroutine StartCoroutine(IEnumerator routine) => EngineHost.StartCoroutine(this, routine);
    }

    public class YieldInstruction { }
    public sealed class Coroutine : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>Position, rotation about z and scale, each taken from the parent.</summary>
    public sealed class Transform : Component
    {
        [SerializeField] Vector3 m_LocalPosition;
        [SerializeField] float m_LocalAngle;
        [SerializeField] Vector3 m_LocalScale = Vector3.one;
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent => parentTransform;
        public Transform root => parentTransform is null ? this : parentTransform.root;

        public Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }
        public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }
        internal Vector3 lossyScale
        {
            get
            {
                if (parentTransform is null) return m_LocalScale;
                Vector3 p = parentTransform.lossyScale;
                return new Vector3(p.x * m_LocalScale.x, p.y * m_LocalScale.y, p.z * m_LocalScale.z);
            }
        }
        float angle => (parentTransform is null ? 0 : parentTransform.angle) + m_LocalAngle;

        public Vector3 position
        {
            get => parentTransform is null ? m_LocalPosition : parentTransform.TransformPoint(m_LocalPosition);
            set => m_LocalPosition = parentTransform is null ? value : parentTransform.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => Quaternion.Euler(0, 0, angle);
            set => m_LocalAngle += value.eulerAngles.z - angle;
        }
        public Vector3 eulerAngles => new Vector3(0, 0, Mathf.Repeat(angle, 360));
        public Vector3 right
        {
            get => TransformDirection(new Vector3(1, 0, 0));
            set => m_LocalAngle += (float)(Math.Atan2(value.y, value.x) * 180 / Math.PI) - angle;
        }

        internal Vector3 TransformDirection(Vector3 v)
        {
            double a = angle * Math.PI / 180, c = Math.Cos(a), s = Math.Sin(a);
            return new Vector3((float)(v.x * c - v.y * s), (float)(v.x * s + v.y * c), v.z);
        }
        internal Vector3 TransformPoint(Vector3 local)
        {
            Vector3 s = lossyScale;
            return position + TransformDirection(new Vector3(local.x * s.x, local.y * s.y, local.z * s.z));
        }
        internal Vector3 InverseTransformPoint(Vector3 world)
        {
            Vector3 d = world - position, s = lossyScale;
            double a = -angle * Math.PI / 180, c = Math.Cos(a), sn = Math.Sin(a);
            return new Vector3((float)((d.x * c - d.y * sn) / s.x), (float)((d.x * sn + d.y * c) / s.y), d.z / s.z);
        }

        /// <summary>
        /// Only the z angle is used and the x and y angles are dropped, unlike Unity, which rotates
        /// about all three axes.
        /// </summary>
        public void Rotate(float xAngle, float yAngle, float zAngle) => m_LocalAngle += zAngle;
        public void Translate(Vector3 translation) => position += TransformDirection(translation);

        /// <summary>
        /// With worldPositionStays the stub keeps the world position and the z angle but leaves
        /// localScale as it is, so the world scale follows the new parent; Unity also changes
        /// localScale to keep the world scale.
        /// </summary>
        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 world = position;
            float worldAngle = angle;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays)
            {
                position = world;
                m_LocalAngle += worldAngle - angle;
            }
        }

        /// <summary>A direct child by name, active or not.</summary>
        public Transform Find(string childName)
        {
            // Matches a direct child's name only; Unity's Transform.Find also takes a
            // "/"-separated path down through children.
            foreach (Transform child in children)
                if (child.name == childName) return child;
            return null;
        }
    }
}
