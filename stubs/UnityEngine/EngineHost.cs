// Stand-in for the Unity engine (not the real engine): the player loop. Scenes are built by code that the
// host registers, frames are fixed steps of 0.02 s, and the host drives input and quitting from outside.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal sealed class ScheduledInvoke
        {
            public MonoBehaviour owner;
            public string method;
            public float due, repeatRate;
        }

        sealed class RunningCoroutine
        {
            public MonoBehaviour owner;
            public IEnumerator routine;
            public float resumeAt;
            public int frame;
        }

        public const float FrameTime = 0.02f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Collider2D> colliders = new List<Collider2D>();
        internal static readonly List<ScheduledInvoke> invokes = new List<ScheduledInvoke>();
        static readonly List<RunningCoroutine> coroutines = new List<RunningCoroutine>();
        static readonly List<(GameObject target, float due)> delayedDestroys = new List<(GameObject, float)>();
        static readonly List<GameObject> pendingDestroys = new List<GameObject>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static readonly string[] layerNames = new string[32];
        internal static bool loading;
        static string pendingScene;
        static bool quitRequested;
        static int frameCount;

        /// <summary>How many exceptions the scripts' callbacks have thrown since the last start.</summary>
        public static int ExceptionCount { get; private set; }
        public static bool HasQuit { get; private set; }
        /// <summary>A script has asked the application to close at the end of the frame.</summary>
        public static bool QuitRequested => quitRequested;
        public static string ActiveScene { get; private set; }
        public static IReadOnlyList<GameObject> Objects => objects;

        public static void SetLayerName(int layer, string name) => layerNames[layer] = name;
        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        /// <summary>Clears what a run leaves behind (objects, time, input, counts) and loads the first scene.</summary>
        public static void Start(string firstScene)
        {
            UnloadScene();
            InputSystem.InputAction.enabledActions.Clear();
            Time.ResetClock();
            Time.timeScale = 1;
            ExceptionCount = 0;
            HasQuit = quitRequested = false;
            pendingScene = null;
            LoadScene(firstScene);
        }

        public static void RunFrame()
        {
            if (HasQuit) return;
            frameCount++;
            Time.Advance(FrameTime);
            if (Time.deltaTime > 0)
            {
                int steps = (int)Math.Ceiling(Time.deltaTime / FrameTime - 1e-4);
                for (int i = 0; i < steps; i++) Physics2D.Step(Time.deltaTime / steps);
            }
            foreach (Component c in LiveBehaviours())
                if (!c.started && Alive(c)) { c.started = true; Call(c, "Start"); }
            // RunFrame sends only Start and Update to scripts. Unity also calls FixedUpdate with
            // each physics step and LateUpdate after Update.
            foreach (Component c in LiveBehaviours())
                if (c.started && Alive(c)) Call(c, "Update");
            RunInvokes();
            RunCoroutines();
            foreach (var d in delayedDestroys.ToArray())
                if (d.due <= Time.time) { delayedDestroys.Remove(d); Destroy(d.target, 0); }
            EndOfFrame();
        }

        public static void Wait(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / FrameTime) && !HasQuit; i++) RunFrame();
        }

        /// <summary>Sends OnApplicationQuit, unloads the scene and saves the prefs, as the engine does when it closes.</summary>
        public static void Quit()
        {
            if (HasQuit) return;
            foreach (Component c in LiveBehaviours()) Call(c, "OnApplicationQuit");
            UnloadScene();
            PlayerPrefs.Save();
            HasQuit = true;
        }

        internal static void RequestQuit() => quitRequested = true;
        internal static void RequestScene(string name) => pendingScene = name;

        static void EndOfFrame()
        {
            foreach (GameObject o in pendingDestroys.ToArray()) DestroyNow(o);
            pendingDestroys.Clear();
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                LoadScene(name);
            }
            if (quitRequested) Quit();
        }

        static void LoadScene(string name)
        {
            if (!scenes.TryGetValue(name, out Action build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            UnloadScene();
            ActiveScene = name;
            Time.LevelLoaded();
            loading = true;
            try { build(); }
            finally { loading = false; }
            foreach (GameObject root in objects.FindAll(o => o.transform.parent is null)) Wake(root);
        }

        static void UnloadScene()
        {
            // Every root object is destroyed when a scene unloads, and none is kept across loads.
            // Unity keeps objects marked DontDestroyOnLoad.
            foreach (GameObject o in objects.FindAll(o => o.transform.parent is null)) DestroyNow(o);
            invokes.Clear();
            coroutines.Clear();
            delayedDestroys.Clear();
            pendingDestroys.Clear();
            Physics2D.contacts.Clear();
        }

        static List<Component> LiveBehaviours()
        {
            var list = new List<Component>();
            foreach (GameObject o in objects)
                if (o.activeInHierarchy)
                    foreach (Component c in o.components)
                        if (c is MonoBehaviour && c.enabledState) list.Add(c);
            return list;
        }

        static bool Alive(Component c) => !c.destroyed && c.enabledState && c.gameObject.activeInHierarchy;

        /// <summary>Awake (first time) and OnEnable through a subtree that has become active, parents first.</summary>
        internal static void Wake(GameObject go)
        {
            if (go.destroyed || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour) || c.destroyed) continue;
                if (!c.awoken) { c.awoken = true; Call(c, "Awake"); }
                if (!go.activeInHierarchy) return;
                if (!c.enabledState) { c.enabledState = true; Call(c, "OnEnable"); }
                if (!go.activeInHierarchy) return;
            }
            foreach (Transform child in go.transform.children.ToArray()) Wake(child.gameObject);
        }

        /// <summary>OnDisable through a subtree that has gone inactive, for what was enabled.</summary>
        internal static void Sleep(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (c.enabledState) { c.enabledState = false; Call(c, "OnDisable"); }
            foreach (Transform child in go.transform.children.ToArray()) Sleep(child.gameObject);
        }

        internal static void Destroy(Object obj, float t)
        {
            // Passing a component destroys its whole game object. In Unity, destroying a component
            // removes only that component.
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go == null) return;
            if (t > 0) delayedDestroys.Add((go, Time.time + t));
            else if (!pendingDestroys.Contains(go)) pendingDestroys.Add(go);
        }

        static void DestroyNow(GameObject go)
        {
            if (go.destroyed) return;
            if (go.activeInHierarchy) Sleep(go);
            go.transform.parent?.children.Remove(go.transform);
            MarkDestroyed(go);
        }

        static void MarkDestroyed(GameObject go)
        {
            // No OnDestroy message is sent to the destroyed scripts. Unity calls OnDestroy on
            // destroyed scripts that had been awake.
            go.destroyed = true;
            objects.Remove(go);
            foreach (Component c in go.components)
            {
                c.destroyed = true;
                if (c is Collider2D collider) colliders.Remove(collider);
            }
            invokes.RemoveAll(i => i.owner.gameObject == (object)go);
            coroutines.RemoveAll(r => r.owner.gameObject == (object)go);
            foreach (Transform child in go.transform.children) MarkDestroyed(child.gameObject);
        }

        /// <summary>New components for every object of the original's tree, serialized fields copied, references
        /// into the tree pointed at the copies; the copy wakes at once.</summary>
        internal static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var pairs = new List<(Component from, Component to)>();
            bool wasLoading = loading;
            loading = true;
            GameObject copy;
            try
            {
                copy = CopyTree(source, null, map, pairs);
                copy.name = source.name + "(Clone)";
                foreach (var (from, to) in pairs) CopySerializedFields(from, to, map);
                copy.transform.position = position;
                copy.transform.rotation = rotation;
            }
            finally { loading = wasLoading; }
            if (!loading) Wake(copy);
            return map[original];
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            if (!source.activeSelf) copy.SetActive(false);
            copy.transform.SetParent(parent, false);
            map[source] = copy;
            map[source.transform] = copy.transform;
            pairs.Add((source.transform, copy.transform));
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                var component = (Component)Activator.CreateInstance(c.GetType());
                copy.Attach(component);
                map[c] = component;
                pairs.Add((c, component));
            }
            foreach (Transform child in source.transform.children) CopyTree(child.gameObject, copy.transform, map, pairs);
            return copy;
        }

        static void CopySerializedFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsNotSerialized || f.IsInitOnly) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object copy) ? copy : o;
            if (value is Array array)
            {
                var result = (Array)array.Clone();
                for (int i = 0; i < result.Length; i++) result.SetValue(Remap(array.GetValue(i), map), i);
                return result;
            }
            // Any other reference value, such as a List<T> or an instance of a serializable class,
            // is shared between the original and the copy, and Object references inside it are not
            // remapped. Unity copies serialized lists and classes into the clone.
            return value;
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeatRate)
            => invokes.Add(new ScheduledInvoke { owner = owner, method = method, due = Time.time + time, repeatRate = repeatRate });

        static void RunInvokes()
        {
            while (true)
            {
                ScheduledInvoke next = null;
                foreach (ScheduledInvoke i in invokes)
                    if (i.due <= Time.time && (next == null || i.due < next.due)) next = i;
                if (next == null) return;
                if (next.repeatRate > 0) next.due += next.repeatRate;
                else invokes.Remove(next);
                Call(next.owner, next.method);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var running = new RunningCoroutine { owner = owner, routine = routine };
            if (Step(running)) coroutines.Add(running);
            return new Coroutine();
        }

        static bool Step(RunningCoroutine running)
        {
            bool more;
            try { more = running.routine.MoveNext(); }
            catch (Exception e) { LogException(e); return false; }
            if (!more) return false;
            running.frame = frameCount;
            // Only WaitForSeconds delays the next step. Any other yielded value, including a
            // Coroutine, resumes on the next frame, whereas Unity waits for a yielded coroutine to
            // finish.
            running.resumeAt = Time.time + (running.routine.Current is WaitForSeconds w ? w.seconds : 0);
            return true;
        }

        static void RunCoroutines()
        {
            foreach (RunningCoroutine r in coroutines.ToArray())
            {
                if (!coroutines.Contains(r) || r.frame == frameCount || r.resumeAt > Time.time) continue;
                if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy) { coroutines.Remove(r); continue; }
                if (!Step(r)) coroutines.Remove(r);
            }
        }

        /// <summary>Calls a script's message by name, as the engine does, logging what it throws.</summary>
        internal static void Call(object target, string name, params object[] args)
        {
            Type type = target.GetType();
            if (!methods.TryGetValue((type, name), out MethodInfo method))
            {
                for (Type t = type; method == null && t != null; t = t.BaseType)
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (m.Name == name && (m.GetParameters().Length == args.Length || method == null && m.GetParameters().Length == 0)) method = m;
                methods[(type, name)] = method;
            }
            if (method == null) return;
            try { method.Invoke(target, method.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e) { LogException(e.InnerException); }
            catch (Exception e) { LogException(e); }
        }

        internal static void LogException(Exception e)
        {
            ExceptionCount++;
            Console.WriteLine(e.GetType().Name + ": " + e.Message + Environment.NewLine + e.StackTrace);
        }
    }
}
