// Stand-in for the Unity engine, which can't be had here: only the types and members the game's
// scripts call, and the engine's part that runs them (lifecycle messages, frames, coroutines,
// Invoke, scaled time, scene loads, tag look-ups). Nothing is drawn: art is a blank placeholder,
// and animations and sounds are logged. Engine is the host's side: scene registry and frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();
        /// <summary>
        /// Destruction is immediate here, not at the end of the frame as in Unity, and only a
        /// GameObject can be passed; a component fails the cast, where Unity removes just that
        /// component. OnDestroy is never sent.
        /// </summary>
        public static void Destroy(Object o) => Engine.Destroy((GameObject)o);
        /// <summary>
        /// Only a GameObject is accepted here; Unity also takes a component and keeps its object.
        /// </summary>
        public static void DontDestroyOnLoad(Object o) => ((GameObject)o).persistent = true;
        /// <summary>
        /// The clone copies only name and tag, with no components, children or position, unlike
        /// Unity, which copies the whole object.
        /// </summary>
        public static Object Instantiate(Object o) => new GameObject(o.name + "(Clone)") { tag = ((GameObject)o).tag };
        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        internal bool awake, on, started;
    }

    public class MonoBehaviour : Behaviour
    {
        public static void print(object message) => Debug.Log(message);
        public void StartCoroutine(IEnumerator routine) => Engine.Step(new Engine.Routine { owner = this, it = routine });
        public void InvokeRepeating(string method, float delay, float rate) =>
            Engine.invokes.Add(new Engine.Routine { owner = this, method = method, wake = Time.time + delay, rate = rate });
        public void CancelInvoke() => Engine.invokes.RemoveAll(i => i.owner == this);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool persistent, activeSelf = true;
        public string tag = "Untagged";
        public readonly Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this, name = name };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component
        {
            var c = (T)Activator.CreateInstance(typeof(T), true);
            c.gameObject = this;
            c.name = name;
            components.Add(c);
            Engine.Refresh(this);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value)
        {
            activeSelf = value;
            Engine.Refresh(this);
        }

        /// <summary>Calls the method, private ones too, on each script of an active object.</summary>
        public void SendMessage(string method, object value = null)
        {
            // An object with no matching method is passed over silently, where Unity's default
            // logs an error for a message without a receiver.
            if (activeInHierarchy)
                foreach (var b in components.OfType<MonoBehaviour>().ToArray()) Engine.Call(b, method, value);
        }

        public static GameObject FindWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);
        /// <summary>
        /// An undefined tag gives an empty result here, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Transform parent;
        internal readonly List<Transform> children = new List<Transform>();
        /// <summary>
        /// The old parent keeps this child in its list, unlike Unity, where reparenting moves it.
        /// </summary>
        public void SetParent(Transform p) { parent = p; p.children.Add(this); }
        public Transform GetChild(int index) => children[index];
        public Vector3 forward => rotation * new Vector3(0, 0, 1);
        public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => a + -b;
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        /// <summary>Turn about y towards the direction, then tilt about x; up stays up.</summary>
        public static Quaternion LookRotation(Vector3 f)
        {
            double yaw = Math.Atan2(f.x, f.z) / 2, pitch = -Math.Atan2(f.y, Math.Sqrt(f.x * f.x + f.z * f.z)) / 2;
            return new Quaternion((float)(Math.Cos(yaw) * Math.Sin(pitch)), (float)(Math.Sin(yaw) * Math.Cos(pitch)),
                (float)(-Math.Sin(yaw) * Math.Sin(pitch)), (float)(Math.Cos(yaw) * Math.Cos(pitch)));
        }

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var u = new Vector3(q.x, q.y, q.z);
            var t = Vector3.Cross(u, v) * 2;
            return v + t * q.w + Vector3.Cross(u, t);
        }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color red => new Color(1, 0, 0, 1);
        public static Color white => new Color(1, 1, 1, 1);
        public override string ToString() => $"RGBA({r}, {g}, {b}, {a})";
    }

    public static class Time
    {
        public static float timeScale = 1, deltaTime, time;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public enum RuntimePlatform { Android }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum KeyCode { Escape }

    public static class Application
    {
        /// <summary>
        /// Always Android here, whatever the host.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static int loadedLevel => Engine.active;
        public static void LoadLevel(int index) => Engine.Load(index);
        /// <summary>
        /// Progress stays at 0.9 even after isDone, where Unity reports 1 once the load is done.
        /// </summary>
        public static AsyncOperation LoadLevelAsync(string name) => Engine.Load(Engine.names.IndexOf(name), new AsyncOperation { progress = 0.9f });
        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            foreach (var g in Engine.objects.ToArray()) g.SendMessage("OnApplicationQuit");
            Engine.quit = true;
        }
    }

    public static class Input
    {
        /// <summary>
        /// True only during the frame after a key command, since Frame clears key; Unity reports a
        /// held key every frame.
        /// </summary>
        public static bool GetKey(KeyCode key) => Engine.key == key;
    }

    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.txt";
        /// <summary>
        /// Values live in a text file in the working directory and each SetInt writes it at once,
        /// where Unity writes to disk on Save or quit; only int values are kept.
        /// </summary>
        static readonly Dictionary<string, int> values = File.Exists(FileName)
            ? File.ReadAllLines(FileName).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetInt(string key, int value) { values[key] = value; Save(); }
        public static void DeleteAll() { values.Clear(); Save(); }
        static void Save() => File.WriteAllLines(FileName, values.Select(p => p.Key + "=" + p.Value));
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Resources
    {
        /// <summary>Missing art: a blank material, or an empty prefab that is in no scene.</summary>
        public static Object Load(string path, Type type = null)
        {
            // Never null: any path gives a blank object, where Unity returns null for a missing
            // asset.
            if (type == typeof(Material)) return new Material { name = path };
            var prefab = new GameObject(path);
            Engine.objects.Remove(prefab);
            return prefab;
        }
    }

    public static class AudioListener { public static bool pause; }
    public static class Social
    {
        public static ISocialPlatform Active;
        public static ILocalUser localUser => Active.localUser;
        public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
    }

    public class Camera : Behaviour
    {
        public static Camera main => GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>();
    }

    public class AudioClip : Object { }
    public class Sprite : Object { }
    public class Material : Object { }
    public class Collider : Component { }
    public class Renderer : Component { public Material material; }

    public class AudioSource : Behaviour
    {
        public void Play() => Debug.Log(name + " plays");
        public void PlayOneShot(AudioClip clip) => Debug.Log(name + " plays " + clip.name);
    }

    public class Animator : Behaviour
    {
        public void SetBool(string parameter, bool value) => Debug.Log(name + " animator: " + parameter + " = " + value);
        public void Play(string state) => Debug.Log(name + " animator plays " + state);
    }

    public class WaitForSeconds
    {
        public readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation
    {
        public float progress;
        public bool isDone;
    }

    public class HeaderAttribute : Attribute
    {
        public int order;
        public HeaderAttribute(string header) { }
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    /// <summary>
    /// The host's side of the engine: scenes are registered by index and name and built in code;
    /// Frame runs one frame of FrameTime seconds, scaled by Time.timeScale.
    /// </summary>
    public static class Engine
    {
        public const float FrameTime = 0.125f;
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static KeyCode? key;
        public static bool quit;
        internal static readonly List<string> names = new List<string>();
        internal static readonly List<Routine> routines = new List<Routine>(), invokes = new List<Routine>();
        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        internal static int active;
        static int? pending;
        static AsyncOperation pendingOperation;
        static int framesToWait;
        static bool loading;

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator it;
            public string method;
            public float wake, rate;
            public AsyncOperation operation;
        }

        public static void Register(int index, string name, Action build)
        {
            while (names.Count <= index) names.Add(null);
            names[index] = name;
            scenes[index] = build;
        }

        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds; t += FrameTime) Frame();
        }

        public static void Frame()
        {
            // Every frame advances game time by the same FrameTime scaled by timeScale, where
            // Unity's step follows real time.
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            var all = StartNew();
            // Only Update is sent; LateUpdate and FixedUpdate, which Unity also calls, are not.
            foreach (var b in all.Where(b => Live(b) && b.started)) Call(b, "Update");
            invokes.RemoveAll(i => i.owner.destroyed);
            foreach (var i in invokes.Where(i => Time.time >= i.wake).ToArray()) { i.wake += i.rate; Call(i.owner, i.method); }
            routines.RemoveAll(r => !r.owner.gameObject.activeInHierarchy);
            foreach (var r in routines.Where(r => Time.time >= r.wake && (r.operation == null || r.operation.isDone)).ToArray()) Step(r);
            key = null;
            // A load waits for the end of the frame; an async one shows its progress one frame more.
            if (pending.HasValue && framesToWait-- == 0) LoadNow(pending.Value);
        }

        internal static AsyncOperation Load(int index, AsyncOperation operation = null)
        {
            pending = index;
            pendingOperation = operation;
            framesToWait = operation == null ? 0 : 1;
            return operation;
        }

        static void LoadNow(int index)
        {
            pending = null;
            foreach (var g in objects.Where(g => g.transform.parent == null && !g.persistent).ToArray()) Destroy(g);
            active = index;
            Debug.Log("Scene " + index + " " + names[index] + " loaded");
            loading = true;
            scenes[index]();
            loading = false;
            if (pendingOperation != null) pendingOperation.isDone = true;
            foreach (var g in objects.Where(g => g.transform.parent == null).ToArray()) Refresh(g);
            // Starts the new scene's scripts now, as Unity does before any input of the next frame.
            StartNew();
        }

        static List<MonoBehaviour> StartNew()
        {
            var all = objects.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
            foreach (var b in all.Where(b => Live(b) && !b.started)) { b.started = true; Call(b, "Start"); }
            return all;
        }

        static bool Live(Behaviour b) => b.on && b.enabled && !b.destroyed;

        /// <summary>Sends Awake and OnEnable to scripts that became active, OnDisable to those that stopped.</summary>
        internal static void Refresh(GameObject g)
        {
            if (loading) return;
            foreach (var b in g.components.OfType<MonoBehaviour>().ToArray())
            {
                if (g.activeInHierarchy && !b.on)
                {
                    if (!b.awake) { b.awake = true; Call(b, "Awake"); }
                    if (!g.destroyed) { b.on = true; Call(b, "OnEnable"); }
                }
                else if (!g.activeInHierarchy && b.on) { b.on = false; Call(b, "OnDisable"); }
            }
            foreach (var t in g.transform.children.ToArray()) Refresh(t.gameObject);
        }

        internal static void Destroy(GameObject g)
        {
            g.SetActive(false);
            foreach (var t in g.transform.children.ToArray()) Destroy(t.gameObject);
            foreach (var c in g.components) c.destroyed = true;
            g.destroyed = true;
            objects.Remove(g);
        }

        internal static void Call(MonoBehaviour b, string method, object value = null)
        {
            var m = b.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == (value == null ? 0 : 1));
            if (m != null) Guard(() => m.Invoke(b, value == null ? null : new[] { value }));
        }

        /// <summary>Runs a coroutine to its next yield and keeps it while it has more.</summary>
        internal static void Step(Routine r)
        {
            routines.Remove(r);
            bool more = false;
            Guard(() => more = r.it.MoveNext());
            if (!more) return;
            r.wake = r.it.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
            r.operation = r.it.Current as AsyncOperation;
            routines.Add(r);
        }

        static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e) { Debug.Log("Exception: " + (e.InnerException ?? e)); }
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
        public Color color = Color.white;
    }

    public class Image : Behaviour { public Sprite sprite; }
    public class Slider : Behaviour { public float value; }
    public class Button : Behaviour { public bool interactable = true; }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene { public int buildIndex; }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { buildIndex = Engine.active };
        public static void LoadScene(int index) => Engine.Load(index);
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
    }
}

namespace UnityEngine.Advertisements { }
