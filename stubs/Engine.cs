// Stand-in for the Unity engine's object model and frame loop (objects, components, coroutines,
// time, level loading, prefs). The engine cannot run here: this plain host runs the game's scripts
// instead. Host is the small static part that the example program drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // A destroyed or missing object tests false and equals null, as in the engine.
        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
        public static bool operator ==(Object a, Object b) { return ReferenceEquals(a, b) || (!a && !b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }

        /// <summary>
        /// Only a GameObject can be passed, since a component throws an invalid cast here, while
        /// Unity also destroys single components; as in Unity, removal happens at the end of the
        /// frame.
        /// </summary>
        public static void Destroy(Object obj) { Host.doomed.Add((GameObject)obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            var o = target as GameObject ?? ((Component)target).gameObject;
            while (o.transform.parent != null) o = o.transform.parent.gameObject;
            o.kept = true;
        }

        public static T[] FindObjectsOfType<T>() where T : Component
        {
            return Host.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();
        }

        /// <summary>
        /// Copies the object with its children at position, moving the children along, and points
        /// references inside the copy at the copy.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var source = (GameObject)original;
            var map = new Dictionary<Object, Object>();
            var copy = Copy(source, map);
            foreach (var t in map.Values.OfType<Transform>()) t.position += position - source.transform.position;
            copy.transform.rotation = rotation;
            foreach (var c in map.Values.OfType<Component>())
                for (var type = c.GetType(); type != null; type = type.BaseType)
                    foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = f.GetValue(c);
                        if (value is Object o && map.ContainsKey(o)) f.SetValue(c, map[o]);
                        else if (value is Object[] items)
                        {
                            var relinked = (Object[])items.Clone();
                            for (int i = 0; i < items.Length; i++)
                                if (items[i] is Object item && map.ContainsKey(item)) relinked[i] = map[item];
                            f.SetValue(c, relinked);
                        }
                    }
            return copy;
        }

        static GameObject Copy(GameObject source, Dictionary<Object, Object> map)
        {
            // The copy keeps the source's name, without the "(Clone)" suffix that Unity adds.
            var copy = new GameObject(source.name) { tag = source.tag };
            copy.SetActive(source.activeSelf);
            copy.transform.position = source.transform.position;
            copy.transform.rotation = source.transform.rotation;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (var c in source.components.Skip(1))
            {
                // MemberwiseClone copies every field, private and non-serialized ones included,
                // whereas Unity copies only serialized data.
                var clone = (Component)c.Clone();
                clone.gameObject = copy;
                // Unity runs Awake on active copies during Instantiate; here Awake and Start wait
                // for the next Host.Frame.
                if (clone is MonoBehaviour b) b.awoken = b.started = false;
                copy.components.Add(clone);
                map[c] = clone;
            }
            foreach (var child in source.transform.children) Copy(child.gameObject, map).transform.parent = copy.transform;
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        public string tag = "Untagged";
        public readonly Transform transform;
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy { get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Host.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        /// <summary>
        /// Only sets the flag: no OnEnable or OnDisable is sent as in Unity, and Awake waits for
        /// the next frame.
        /// </summary>
        public void SetActive(bool value) { activeSelf = value; }

        /// <summary>
        /// Calls the named method, public or not, on each behaviour of the object.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            // Unlike Unity, no error is raised when no behaviour has the method, and inactive
            // objects still get the message.
            foreach (var b in components.OfType<MonoBehaviour>().ToList()) Host.Call(b, methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public bool CompareTag(string tag) { return gameObject.tag == tag; }
        internal object Clone() { return MemberwiseClone(); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void StartCoroutine(IEnumerator routine) { Host.StartRoutine(this, routine, null); }

        public void StartCoroutine(string methodName)
        {
            var m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            Host.StartRoutine(this, (IEnumerator)m.Invoke(this, null), methodName);
        }

        public void StopCoroutine(string methodName) { Host.routines.RemoveAll(r => r.owner == this && r.name == methodName); }
    }

    /// <summary>
    /// Position and rotation are kept as given: no parent-child space maths.
    /// </summary>
    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                if (parentTransform != null) parentTransform.children.Remove(this);
                parentTransform = value;
                if (value != null) value.children.Add(this);
            }
        }

        public Quaternion localRotation { get { return rotation; } set { rotation = value; } }
        public Vector3 localEulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public Transform FindChild(string name) { return children.FirstOrDefault(c => c.gameObject.name == name); }
        public void Translate(Vector3 translation) { position += rotation * translation; }
        public void Rotate(Vector3 axis, float angle) { rotation = rotation * Quaternion.AngleAxis(angle, axis); }
        public void LookAt(Transform target) { LookAt(target.position, Vector3.up); }

        /// <summary>
        /// Points forward at the target with the world's up: worldUp is taken as Vector3.up.
        /// </summary>
        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            var d = worldPosition - position;
            rotation = Quaternion.Euler(-(float)Math.Atan2(d.y, Math.Sqrt(d.x * d.x + d.z * d.z)) * Mathf.Rad2Deg, (float)Math.Atan2(d.x, d.z) * Mathf.Rad2Deg, 0);
        }
    }

    public class AsyncOperation
    {
        public bool isDone;
        internal string level;
        internal float remaining;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Application
    {
        /// <summary>
        /// Unloads all but the DontDestroyOnLoad objects and builds the level once Host.loadTime
        /// has passed.
        /// </summary>
        public static AsyncOperation LoadLevelAsync(string levelName)
        {
            return Host.loading = new AsyncOperation { level = levelName, remaining = Host.loadTime };
        }

        public static bool isLoadingLevel { get { return Host.loading != null; } }

        // A browser is a host program: the address is printed.
        public static void OpenURL(string url) { Host.Print("open " + url); }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Kept in memory only and cleared by Host.Reset, while Unity's prefs persist between runs.
        /// </summary>
        internal static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        public static int GetInt(string key, int defaultValue = 0) { return ints.TryGetValue(key, out int v) ? v : defaultValue; }
        public static void SetInt(string key, int value) { ints[key] = value; }
    }

    public static class Screen
    {
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }

    /// <summary>
    /// The host's side of the engine: registers levels, keeps prefabs out of the level and runs
    /// frames. What the stand-ins print is kept in printed.
    /// </summary>
    public static class Host
    {
        public static float frameTime = 0.02f;
        public static float loadTime = 1;
        public static readonly Dictionary<string, Action> levels = new Dictionary<string, Action>();
        public static readonly List<string> printed = new List<string>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> doomed = new List<GameObject>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static AsyncOperation loading;
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static int frame;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public string name;
            public int frame;
            public float wait;
        }

        public static void Print(string line) { printed.Add(line); }

        /// <summary>
        /// Ends the session: every object is destroyed and prefs, time and loading start anew.
        /// </summary>
        public static void Reset()
        {
            foreach (var o in objects.ToList()) Kill(o);
            doomed.Clear(); routines.Clear(); levels.Clear(); printed.Clear(); touching.Clear();
            PlayerPrefs.ints.Clear();
            loading = null;
            Time.timeScale = 1;
            Time.time = 0;
        }

        public static void Prefab(GameObject root)
        {
            objects.Remove(root);
            foreach (var child in root.transform.children) Prefab(child.gameObject);
        }

        public static void Run(float seconds)
        {
            for (float t = frameTime / 2; t < seconds; t += frameTime) Frame();
        }

        public static void Frame()
        {
            frame++;
            Time.unscaledDeltaTime = frameTime;
            Time.deltaTime = frameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            // Loading counts down in unscaled frame time; when it ends, every object whose root is
            // not kept is destroyed and the level builder runs at the start of the frame, before
            // any Awake.
            if (loading != null && (loading.remaining -= frameTime) <= 0)
            {
                foreach (var o in objects.ToList()) if (!Root(o).kept) Kill(o);
                var done = loading;
                loading = null;
                levels[done.level]();
                done.isDone = true;
            }
            foreach (var b in Behaviours()) Wake(b);
            foreach (var b in Behaviours())
                if (Live(b) && !b.started)
                {
                    Wake(b);
                    b.started = true;
                    Call(b, "Start");
                }
            foreach (var b in Behaviours()) if (Live(b) && b.started) Call(b, "Update");
            foreach (var r in routines.ToList())
            {
                if (!routines.Contains(r) || r.frame == frame) continue;
                if (r.owner.destroyed) routines.Remove(r);
                else if ((r.body.Current is AsyncOperation op ? op.isDone : (r.wait -= Time.deltaTime) <= 0) && !Step(r)) routines.Remove(r);
            }
            // Trigger contacts are checked after Update and coroutines and need no Rigidbody,
            // unlike Unity, which steps physics before Update and sends trigger messages only when
            // one of the pair has a Rigidbody.
            Touch();
            foreach (var o in doomed.ToList()) Kill(o);
            doomed.Clear();
        }

        /// <summary>
        /// Sends OnTriggerEnter to both objects when a collider starts to overlap a trigger.
        /// </summary>
        static void Touch()
        {
            var colliders = Object.FindObjectsOfType<Collider>();
            var now = new HashSet<(Collider, Collider)>();
            foreach (var t in colliders.Where(c => c.isTrigger))
                foreach (var c in colliders)
                    if (c != t && Collider.Overlap(t, c) && now.Add((t, c)) && !touching.Contains((t, c)))
                    {
                        t.gameObject.SendMessage("OnTriggerEnter", c);
                        c.gameObject.SendMessage("OnTriggerEnter", t);
                    }
            touching = now;
        }

        internal static void StartRoutine(MonoBehaviour owner, IEnumerator body, string name)
        {
            var r = new Routine { owner = owner, body = body, name = name, frame = frame };
            if (Step(r)) routines.Add(r);
        }

        static bool Step(Routine r)
        {
            if (!r.body.MoveNext()) return false;
            r.wait = r.body.Current is WaitForSeconds w ? w.seconds : 0;
            return true;
        }

        internal static void Call(MonoBehaviour b, string name, object value = null)
        {
            var key = (b.GetType(), name);
            if (!methods.TryGetValue(key, out var m))
                methods[key] = m = b.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            // Exceptions from Awake, Start, Update or messages propagate and abort the rest of the
            // frame, whereas Unity logs them and carries on.
            if (m != null) m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { value }, null);
        }

        static MonoBehaviour[] Behaviours() { return Object.FindObjectsOfType<MonoBehaviour>(); }
        static bool Live(MonoBehaviour b) { return b.enabled && b.gameObject.activeInHierarchy; }
        static GameObject Root(GameObject o) { return o.transform.parent == null ? o : Root(o.transform.parent.gameObject); }

        static void Wake(MonoBehaviour b)
        {
            if (b.awoken || !b.gameObject.activeInHierarchy) return;
            b.awoken = true;
            Call(b, "Awake");
        }

        static void Kill(GameObject o)
        {
            o.destroyed = true;
            foreach (var c in o.components) c.destroyed = true;
            objects.Remove(o);
            foreach (var child in o.transform.children) Kill(child.gameObject);
        }
    }
}
