// Stand-in for the Unity engine, not the real thing: the objects, components and the frame loop
// that the game's scripts run in, with no rendering, sound or physics simulation.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // A destroyed object compares equal to null, as in Unity.
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();
        /// <summary>
        /// Gives the bare name; Unity's Object.ToString adds the type in parentheses.
        /// </summary>
        public override string ToString() => name;
        internal Object Clone() => (Object)MemberwiseClone();

        public static void Destroy(Object obj, float t = 0) => Engine.Destroy(obj, t);
        /// <summary>
        /// Casts to GameObject, so a component throws here; Unity accepts a component and keeps its
        /// GameObject.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent = null)
        {
            GameObject clone = Engine.Copy(original, parent);
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            return Engine.Made(clone);
        }

        public static GameObject Instantiate(GameObject original, Transform parent) => Engine.Made(Engine.Copy(original, parent));

        public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Component =>
            Engine.objects.Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        /// <summary>
        /// Any string is accepted; Unity throws when a tag not defined in the project is assigned.
        /// </summary>
        public string tag = "Untagged";
        public bool activeSelf { get; internal set; } = true;
        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            components.Add(c);
            if (!Engine.loading && activeInHierarchy) Engine.Wake(this);
            return c;
        }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf = value;
            if (was && !activeInHierarchy) Engine.Disable(this);
            if (!was && activeInHierarchy && !Engine.loading) Engine.Wake(this);
        }

        public bool CompareTag(string t) => tag == t;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>() where T : class =>
            GetComponent<T>() ?? transform.children.Where(c => c.gameObject.activeInHierarchy)
                .Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);

        public static GameObject[] FindGameObjectsWithTag(string t) =>
            Engine.objects.Where(g => g.activeInHierarchy && g.tag == t).ToArray();

        // Calls the named message on every script of this object, as the engine does for contacts.
        public void SendMessage(string methodName, object value)
        {
            // A script without the method is skipped silently; Unity's SendMessage by default logs
            // an error when no script on the object receives it.
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList()) Engine.Call(b, methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() where T : class => gameObject.GetComponentInChildren<T>();
        public bool CompareTag(string t) => gameObject.CompareTag(t);
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field: switching it calls no OnEnable or OnDisable, unlike Unity's enabled
        /// property.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awake, started;
        public static void print(object message) => Debug.Log(message);
    }

    /// <summary>Positions are kept relative to the parent; rotation is about z only, as in 2D.</summary>
    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion rotation;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Vector3 position
        {
            // World position is the parent's position plus the local one, ignoring the parent's
            // rotation and scale; in Unity the local position is rotated and scaled by the parent.
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value + -parentTransform.position;
        }

        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 world = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = world;
            }
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation.eulerAngles = value; }
        public Vector3 up => rotation * new Vector3(0, 1, 0);
        public Vector3 forward => rotation * new Vector3(0, 0, 1);
        public Transform GetChild(int index) => children[index];
        public void Translate(Vector3 translation) => position += rotation * translation;
        public void Rotate(Vector3 eulers) => rotation.eulerAngles += eulers;
    }

    /// <summary>
    /// The player loop: loads the registered scenes, runs Awake, Start and Update as Unity does and
    /// carries out destruction at the end of each frame. The start drives it with Step.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static readonly List<(Object obj, float time)> doomed = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        internal static bool loading;
        internal static int pendingScene = -1;

        /// <summary>Set by Application.Quit.</summary>
        public static bool Quit { get; internal set; }

        /// <summary>Destroys every object, kept ones too, and clears the frame state.</summary>
        public static void Reset()
        {
            foreach (GameObject g in objects.Where(g => g.transform.parent == null).ToList()) Kill(g);
            doomed.Clear();
            pendingScene = -1;
            Time.timeScale = 1;
            Quit = false;
            Input.Clear();
        }

        /// <summary>Runs one frame that lasts the given seconds of real time.</summary>
        public static void Step(float seconds)
        {
            if (pendingScene >= 0) Load();
            Time.unscaledDeltaTime = seconds;
            Time.deltaTime = seconds * Time.timeScale;
            StartNew();
            foreach (MonoBehaviour b in Live().ToList()) if (Runs(b)) Call(b, "Update");
            for (int i = doomed.Count - 1; i >= 0; i--)
            {
                (Object obj, float time) = doomed[i];
                if (time > 0) { doomed[i] = (obj, time - Time.deltaTime); continue; }
                doomed.RemoveAt(i);
                Kill(obj);
            }
            // What this frame made starts now, as Unity starts it before the next physics step.
            StartNew();
            Input.Clear();
        }

        static void StartNew()
        {
            List<MonoBehaviour> fresh;
            while ((fresh = Live().Where(b => !b.started).ToList()).Count > 0)
                foreach (MonoBehaviour b in fresh.Where(Runs)) { b.started = true; Call(b, "Start"); }
        }

        static IEnumerable<MonoBehaviour> Live() =>
            objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.awake && b.enabled);

        static bool Runs(MonoBehaviour b) => b && b.enabled && b.gameObject.activeInHierarchy;

        static void Load()
        {
            int index = pendingScene;
            pendingScene = -1;
            foreach (GameObject g in objects.Where(g => g.transform.parent == null && !g.kept).ToList()) Kill(g);
            loading = true;
            scenes[index]();
            loading = false;
            foreach (GameObject g in objects.Where(g => g.transform.parent == null && g.activeSelf).ToList()) Wake(g);
        }

        /// <summary>Calls a message method by name, public or private; an exception is logged and the frame goes on.</summary>
        internal static void Call(MonoBehaviour b, string name, object arg = null)
        {
            if (!messages.TryGetValue((b.GetType(), name), out MethodInfo m))
                messages[(b.GetType(), name)] = m = b.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null) return;
            try { m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
        }

        internal static void Wake(GameObject g)
        {
            // Only Awake runs; OnEnable is never called in this stub, while Unity calls it after
            // Awake and on every reactivation.
            foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().Where(b => !b.awake).ToList()) { b.awake = true; Call(b, "Awake"); }
            foreach (Transform c in g.transform.children.Where(c => c.gameObject.activeSelf).ToList()) Wake(c.gameObject);
        }

        internal static void Disable(GameObject g)
        {
            foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().Where(b => b.awake && b.enabled).ToList()) Call(b, "OnDisable");
            foreach (Transform c in g.transform.children.Where(c => c.gameObject.activeSelf).ToList()) Disable(c.gameObject);
        }

        internal static void Destroy(Object obj, float time)
        {
            if (obj) doomed.Add((obj, time));
        }

        static void Kill(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject g)
            {
                if (g.activeInHierarchy) Disable(g);
                g.transform.parent?.children.Remove(g.transform);
                Mark(g);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour b && b.awake)
                {
                    if (b.enabled && c.gameObject.activeInHierarchy) Call(b, "OnDisable");
                    Call(b, "OnDestroy");
                }
                c.gameObject.components.Remove(c);
            }
            obj.destroyed = true;
        }

        static void Mark(GameObject g)
        {
            g.destroyed = true;
            objects.Remove(g);
            foreach (Component c in g.components)
            {
                if (c is MonoBehaviour b && b.awake) Call(b, "OnDestroy");
                c.destroyed = true;
            }
            foreach (Transform c in g.transform.children) Mark(c.gameObject);
        }

        /// <summary>Clones an object with its children and components; references inside the original point at the clone's parts.</summary>
        internal static GameObject Copy(GameObject original, Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            GameObject clone = CopyTree(original, parent, map);
            clone.name = original.name + "(Clone)";
            foreach (Component c in map.Values.OfType<Component>())
                for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.GetValue(c) is Object o && map.TryGetValue(o, out Object mine)) f.SetValue(c, mine);
            return clone;
        }

        static GameObject CopyTree(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            var g = new GameObject(original.name) { tag = original.tag, activeSelf = original.activeSelf };
            g.transform.parent = parent;
            g.transform.localPosition = original.transform.localPosition;
            g.transform.rotation = original.transform.rotation;
            g.transform.localScale = original.transform.localScale;
            map[original] = g;
            map[original.transform] = g.transform;
            foreach (Component c in original.components.Where(c => !(c is Transform)))
            {
                var mine = (Component)c.Clone();
                mine.gameObject = g;
                if (mine is MonoBehaviour b) b.awake = b.started = false;
                g.components.Add(mine);
                map[c] = mine;
            }
            foreach (Transform child in original.transform.children) CopyTree(child.gameObject, g.transform, map);
            return g;
        }

        /// <summary>An object made at run time gets Awake at once.</summary>
        internal static GameObject Made(GameObject g)
        {
            if (!loading && g.activeInHierarchy) Wake(g);
            return g;
        }
    }
}
