// Stand-in for the Unity engine (UnityEngine), which cannot run here: the types the scripts use,
// and the engine's own part (Awake, OnEnable, OnDisable, Start, Update, coroutines, SendMessage).
// Engine.RunFrame plays one frame; there is no physics, rendering or sound.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>The host's side: the live objects and the frame loop.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();

        /// <summary>Runs one frame of the given length: Start once, then Update, then coroutines.</summary>
        public static void RunFrame(float seconds)
        {
            Time.deltaTime = seconds;
            foreach (var b in Behaviours().Where(b => !b.started))
            {
                b.started = true;
                b.Call("Start");
            }
            foreach (var b in Behaviours()) b.Call("Update");
            foreach (var b in Behaviours()) b.ResumeCoroutines(seconds);
        }

        /// <summary>Drops every object, as a new scene would.</summary>
        public static void Reset() { objects.Clear(); }

        /// <summary>
        /// Only the object's own activeSelf is checked, unlike Unity, which also stops behaviours
        /// whose parent is inactive.
        /// </summary>
        static List<MonoBehaviour> Behaviours()
        {
            return objects.ToList().Where(o => o.activeSelf)
                .SelectMany(o => o.components.OfType<MonoBehaviour>().ToList()).Where(b => !b.destroyed).ToList();
        }
    }

    public class Object
    {
        internal bool destroyed;

        public string name { get; set; }

        /// <summary>
        /// Only the object's own components are copied, by shallow memberwise clone; unlike Unity,
        /// child objects are not instantiated.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            var copy = new GameObject(original.name) { tag = original.tag };
            copy.SetActive(false);
            copy.transform.parent = parent;
            copy.transform.localPosition = original.transform.localPosition;
            foreach (var c in original.components.Where(c => !(c is Transform)))
            {
                copy.Attach((Component)c.MemberwiseClone());
            }
            copy.SetActive(original.activeSelf);
            return copy;
        }

        /// <summary>
        /// The object is removed at once, unlike Unity, which destroys at the end of the frame;
        /// destroying a GameObject here leaves its children alive, whereas Unity destroys them too.
        /// </summary>
        public static void Destroy(Object obj)
        {
            obj.destroyed = true;
            if (obj is Component c)
            {
                c.gameObject.components.Remove(c);
            }
            else if (obj is GameObject go)
            {
                Engine.objects.Remove(go);
                go.components.ForEach(x => x.destroyed = true);
            }
        }

        // As in the engine, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public override bool Equals(object other) { return other is Object o && this == o; }

        public override int GetHashCode() { return base.GetHashCode(); }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            Attach(new Transform());
            Engine.objects.Add(this);
        }

        public Transform transform { get; private set; }

        public string tag { get; set; } = "Untagged";

        public bool activeSelf { get; private set; } = true;

        /// <summary>
        /// The change reaches only this object's behaviours, unlike Unity, where deactivating a
        /// parent also disables the behaviours of its children.
        /// </summary>
        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            activeSelf = value;
            foreach (var b in components.OfType<MonoBehaviour>().ToList())
            {
                if (value) b.Enable();
                else b.Call("OnDisable");
            }
        }

        /// <summary>A Transform subtype such as RectTransform takes the place of the transform.</summary>
        public T AddComponent<T>() where T : Component, new()
        {
            return (T)Attach(new T());
        }

        internal Component Attach(Component c)
        {
            c.gameObject = this;
            c.destroyed = false;
            if (c is Transform t)
            {
                if (transform != null)
                {
                    components.Remove(transform);
                }
                transform = t;
            }
            components.Add(c);
            if (c is MonoBehaviour b)
            {
                b.awoken = b.started = false;
                b.routines = new List<MonoBehaviour.Routine>();
                if (activeSelf) b.Enable();
            }
            return c;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>Calls the named method on this active object's behaviours.</summary>
        public void SendMessage(string methodName, object value)
        {
            if (!activeSelf) return;
            foreach (var b in components.OfType<MonoBehaviour>().ToList())
            {
                b.Call(methodName, value);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public string tag { get { return gameObject.tag; } }

        public bool CompareTag(string tag) { return gameObject.tag == tag; }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

        /// <summary>This object's component or the first found among its children; as in the engine,
        /// inactive objects are skipped unless includeInactive is true.</summary>
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            if (!includeInactive && !gameObject.activeSelf) return default(T);
            var own = GetComponent<T>();
            if (own != null) return own;
            return transform.children.Select(c => c.GetComponentInChildren<T>(includeInactive)).FirstOrDefault(c => c != null);
        }
    }

    /// <summary>Position only: no rotation or scale.</summary>
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Vector3 localPosition { get; set; }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        /// <summary>Setting it keeps the world position.</summary>
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                var world = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = world;
            }
        }

        /// <summary>
        /// Only direct children are matched by exact name, unlike Unity's Find, which also accepts
        /// slash-separated paths.
        /// </summary>
        public Transform FindChild(string name)
        {
            return children.FirstOrDefault(c => c.gameObject.name == name);
        }
    }

    public class RectTransform : Transform { }

    public class MonoBehaviour : Component
    {
        internal class Routine
        {
            public IEnumerator steps;
            public float wait;
        }

        internal bool awoken, started;
        internal List<Routine> routines = new List<Routine>();

        /// <summary>Runs to the first yield now; null waits a frame, WaitForSeconds its time.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            var r = new Routine { steps = routine };
            if (Step(r)) routines.Add(r);
        }

        static bool Step(Routine r)
        {
            if (!r.steps.MoveNext()) return false;
            r.wait = r.steps.Current is WaitForSeconds w ? w.seconds : 0f;
            return true;
        }

        internal void ResumeCoroutines(float seconds)
        {
            foreach (var r in routines.ToList())
            {
                r.wait -= seconds;
                if (r.wait <= 0f && !Step(r)) routines.Remove(r);
            }
        }

        internal void Enable()
        {
            if (!awoken)
            {
                awoken = true;
                Call("Awake");
            }
            Call("OnEnable");
        }

        internal void Call(string methodName, object value = null)
        {
            if (destroyed) return;
            var method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null) return;
            try
            {
                method.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new()
        {
            return new T();
        }
    }

    public class Collider : Component { }

    public class Terrain : Component { }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    /// <summary>Plays nothing: it keeps the clips it was asked to play.</summary>
    public class AudioSource : Component
    {
        public readonly List<AudioClip> played = new List<AudioClip>();

        public void PlayOneShot(AudioClip clip) { played.Add(clip); }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0f); }

        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z = 0f) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }

        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            t = Math.Clamp(t, 0f, 1f);
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    /// <summary>Log lines go to standard error.</summary>
    public static class Debug
    {
        /// <summary>False, as in a release player; a test may set it.</summary>
        public static bool isDebugBuild { get; set; }

        public static void Log(object message) { Console.Error.WriteLine(message); }

        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
    }

    public static class Application
    {
        /// <summary>The folder named by UNITY_PERSISTENT_DATA_PATH, else one in the user's data folder.</summary>
        public static string persistentDataPath
        {
            get
            {
                var path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "UnityStandIn");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static bool isPlaying { get { return true; } }
    }

    /// <summary>Kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, string> values = new Dictionary<string, string>();

        public static void SetString(string key, string value) { values[key] = value; }

        public static string GetString(string key, string defaultValue = "")
        {
            return values.TryGetValue(key, out var value) ? value : defaultValue;
        }

        public static void DeleteAll() { values.Clear(); }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class SerializeField : Attribute { }

    public class HideInInspector : Attribute { }

    public class ExecuteInEditMode : Attribute { }

    public class ContextMenu : Attribute
    {
        public ContextMenu(string itemName) { }
    }
}
