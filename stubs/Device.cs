// Stand-in for the engine's player loop, one per phone: its scene, life cycle, timers, PlayerPrefs,
// input and screen state; plus Time, Input, PlayerPrefs, Application, Debug, SceneManager, Resources.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>One phone running the game. Every static engine API answers for the current device.</summary>
    public sealed class Device
    {
        public static Device Current;
        public static readonly List<Device> All = new List<Device>();

        public readonly int number;
        public readonly string dataFolder;
        public string sceneName;
        public bool stopped;
        /// <summary>Ads on screen: "banner", "interstitial".</summary>
        public readonly List<string> ads = new List<string>();
        public readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
        internal readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal readonly List<Touch> touches = new List<Touch>();
        public Vector3 acceleration;
        public float volume = 1f;
        public LightmapData[] lightmaps;
        public Material skybox;
        internal readonly List<GameObject> objects = new List<GameObject>();
        internal readonly List<Object> destroyQueue = new List<Object>();
        internal readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
        internal readonly List<Action> frameEnd = new List<Action>();
        internal readonly List<Action> inbox = new List<Action>();
        internal bool building, inFixed;
        internal readonly Networking.NetState net = new Networking.NetState();
        /// <summary>Where the device listens on the in-memory network.</summary>
        public string address { get { return "127.0.0." + number; } }
        string pendingScene;
        Action afterLoad;
        double fixedTime;
        readonly HashSet<string> reported = new HashSet<string>();

        public Device(int number, string dataFolder)
        {
            this.number = number;
            this.dataFolder = dataFolder;
            All.Add(this);
            foreach (var p in ReadPrefs(PrefsFile)) prefs[p.Key] = p.Value;
        }

        /// <summary>The PlayerPrefs saved in a device's file.</summary>
        public static Dictionary<string, object> ReadPrefs(string file)
        {
            var saved = new Dictionary<string, object>();
            if (!File.Exists(file)) return saved;
            foreach (string line in File.ReadAllLines(file))
            {
                string[] p = line.Split('\t');
                if (p.Length < 3) continue;
                var value = new System.Text.StringBuilder();
                for (int i = 0; i < p[2].Length; i++)
                    value.Append(p[2][i] != '\\' || i + 1 == p[2].Length ? p[2][i] : p[2][++i] == 'n' ? '\n' : p[2][i] == 't' ? '\t' : p[2][i]);
                string text = value.ToString();
                saved[p[1]] = p[0] == "i" ? int.Parse(text) : p[0] == "f" ? float.Parse(text, CultureInfo.InvariantCulture) : (object)text;
            }
            return saved;
        }

        public string PrefsFile { get { return Path.Combine(dataFolder, "device" + number + ".prefs"); } }

        /// <summary>What the device has saved under the key, or null.</summary>
        public object SavedPref(string key) { return ReadPrefs(PrefsFile).TryGetValue(key, out object v) ? v : null; }

        internal void SavePrefs()
        {
            Directory.CreateDirectory(dataFolder);
            File.WriteAllLines(PrefsFile, prefs.Select(p =>
            {
                string kind = p.Value is int ? "i" : p.Value is float ? "f" : "s";
                string value = Convert.ToString(p.Value, CultureInfo.InvariantCulture).Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\t", "\\t");
                return kind + "\t" + p.Key + "\t" + value;
            }));
        }

        public IEnumerable<GameObject> ActiveObjects() { return objects.Where(g => !g.destroyed && g.activeInHierarchy); }
        public IEnumerable<GameObject> SceneObjects() { return objects.Where(g => !g.destroyed); }

        /// <summary>Loads the scene at the start of the next frame, then runs <paramref name="then"/>.</summary>
        public void RequestScene(string name, Action then = null)
        {
            pendingScene = name;
            afterLoad = then;
        }

        /// <summary>Destroys what is not kept across loads and builds the named scene.</summary>
        public void LoadScene(string name)
        {
            Device previous = Current;
            Current = this;
            foreach (GameObject g in objects.Where(g => g.transform.parent == null && !g.keptAcrossLoads).ToList()) DestroyNow(g);
            reported.Clear();
            sceneName = name;
            int first = objects.Count;
            building = true;
            try { SceneManager.builders[name](); }
            finally { building = false; }
            foreach (GameObject g in objects.Skip(first).ToList())
                if (!g.destroyed && g.activeInHierarchy)
                    foreach (Component c in g.components.ToList()) AwakeOne(c);
            Current = previous ?? this;
        }

        internal void AwakeTree(GameObject root)
        {
            foreach (GameObject g in root.Tree(false).ToList())
                foreach (Component c in g.components.ToList()) AwakeOne(c);
        }

        internal void AwakeOne(Component c)
        {
            if (c is MonoBehaviour mb && !mb.awoken && !mb.destroyed)
            {
                mb.awoken = true;
                Messages.Call(mb, "Awake");
            }
        }

        IEnumerable<MonoBehaviour> Behaviours()
        {
            return ActiveObjects().SelectMany(g => g.components).OfType<MonoBehaviour>().Where(b => b.awoken).ToList();
        }

        static void StartNew(IEnumerable<MonoBehaviour> behaviours)
        {
            foreach (MonoBehaviour b in behaviours)
                if (!b.started && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy)
                {
                    b.started = true;
                    Messages.Call(b, "Start");
                }
        }

        static bool Live(MonoBehaviour b) { return b.started && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy; }

        /// <summary>One frame of the engine's loop for this device.</summary>
        public void Frame(float deltaTime)
        {
            Current = this;
            if (pendingScene != null)
            {
                string name = pendingScene;
                Action then = afterLoad;
                pendingScene = null;
                afterLoad = null;
                LoadScene(name);
                then?.Invoke();
            }
            List<Action> arrived = inbox.ToList();
            inbox.Clear();
            // What spawned here before this frame starts before the messages that followed it are handled.
            StartNew(Behaviours());
            foreach (Action a in arrived) a();
            List<MonoBehaviour> all = Behaviours().ToList();
            StartNew(all);
            fixedTime += deltaTime;
            while (fixedTime >= Time.fixedDeltaTime - 1e-6)
            {
                fixedTime -= Time.fixedDeltaTime;
                inFixed = true;
                foreach (MonoBehaviour b in all) if (Live(b)) Messages.Call(b, "FixedUpdate");
                Physics.Step(this);
                inFixed = false;
            }
            foreach (MonoBehaviour b in all) if (Live(b)) Messages.Call(b, "Update");
            foreach (MonoBehaviour b in all)
            {
                if (b.destroyed || !b.gameObject.activeInHierarchy) continue;
                foreach (MonoBehaviour.Timer t in b.timers.ToList())
                    if (Time.now >= t.next - 1e-6 && b.timers.Contains(t))
                    {
                        t.next += t.rate;
                        Messages.Call(b, t.method);
                    }
                foreach (Coroutine c in b.routines.ToList())
                    if (!c.done && (c.waitingFor == null || c.waitingFor.done) && Time.now >= c.resumeAt && !b.destroyed) b.Step(c);
            }
            foreach (MonoBehaviour b in all) if (Live(b)) Messages.Call(b, "LateUpdate");
            List<Action> ending = frameEnd.ToList();
            frameEnd.Clear();
            foreach (Action a in ending) a();
            keysDown.Clear();
            for (int i = 0; i < touches.Count; i++) touches[i] = new Touch { fingerId = touches[i].fingerId, position = touches[i].position, phase = TouchPhase.Stationary };
            foreach (Object o in destroyQueue.ToList()) DestroyNow(o);
            destroyQueue.Clear();
        }

        internal void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject g)
            {
                foreach (GameObject d in g.Tree(true).ToList())
                {
                    d.destroyed = true;
                    foreach (Component c in d.components) c.destroyed = true;
                    objects.Remove(d);
                }
                g.transform.SetParentLocal(null);
            }
            else if (o is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
        }

        internal void Report(string where, Exception e)
        {
            string key = where + e.GetType().Name;
            // Each script method and exception type is printed once until the next scene load
            // clears the set, whereas Unity logs every exception thrown.
            if (!reported.Add(key)) return;
            string at = e.StackTrace?.Split('\n').FirstOrDefault()?.Trim() ?? "";
            Console.Error.WriteLine("[device " + number + "] " + where + ": " + e.GetType().Name + ": " + e.Message + " " + at);
        }

        /// <summary>Forgets every device and all engine state of the process, for a new start.</summary>
        public static void ResetAll()
        {
            All.Clear();
            Current = null;
            Time.now = 0;
            Time.frameTime = 1f / 30f;
            Physics.Reset();
            Networking.NetState.lastId = 0;
            Networking.Match.NetworkMatch.Reset();
            Networking.NetworkDiscovery.Reset();
        }

        /// <summary>Runs every running device for that much game time, one frame at a time.</summary>
        public static void Run(double seconds)
        {
            int frames = Math.Max(1, (int)Math.Ceiling(seconds / Time.frameTime - 1e-3));
            for (int i = 0; i < frames; i++)
            {
                Time.now += Time.frameTime;
                foreach (Device d in All.ToList()) if (!d.stopped) d.Frame(Time.frameTime);
            }
        }
    }

    /// <summary>Calls the engine's messages on scripts by name, private ones included.</summary>
    public static class Messages
    {
        static readonly Dictionary<(Type, string, int), MethodInfo> cache = new Dictionary<(Type, string, int), MethodInfo>();

        public static MethodInfo Find(Type type, string name, int arguments)
        {
            if (cache.TryGetValue((type, name, arguments), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == arguments);
            return cache[(type, name, arguments)] = found;
        }

        public static void Call(Component target, string name, params object[] args)
        {
            MethodInfo m = Find(target.GetType(), name, args.Length);
            if (m == null) return;
            try { m.Invoke(target, args); }
            catch (TargetInvocationException e) { Report(target, name, e.InnerException); }
        }

        internal static void Report(Component target, string name, Exception e)
        {
            (Device.Current ?? Device.All.FirstOrDefault())?.Report(target.GetType().Name + "." + name, e);
        }
    }

    /// <summary>Copies the inspector fields of a component onto its clone.</summary>
    static class Fields
    {
        public static void Copy(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Object); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Private fields of game scripts are skipped even when marked SerializeField,
                    // which Unity's Instantiate copies; arrays get fresh copies with remapped
                    // objects, but lists and other reference values are shared with the original,
                    // where Unity copies serializable lists.
                    if (f.IsNotSerialized || f.IsInitOnly || (!engine && !f.IsPublic)) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object copy) ? copy : o;
            if (value is Array a)
            {
                Array b = (Array)a.Clone();
                for (int i = 0; i < b.Length; i++) b.SetValue(Remap(b.GetValue(i), map), i);
                return b;
            }
            return value;
        }
    }

    public static class Time
    {
        internal static double now;
        internal static float frameTime = 1f / 30f;
        public static float deltaTime { get { return Device.Current != null && Device.Current.inFixed ? fixedDeltaTime : frameTime; } }
        /// <summary>
        /// Gives the plain frame or fixed step with no smoothing, unlike Unity's smoothed value.
        /// </summary>
        public static float smoothDeltaTime { get { return deltaTime; } }
        /// <summary>
        /// Fixed at 0.02 with no setter, while Unity lets scripts change the fixed step.
        /// </summary>
        public static float fixedDeltaTime { get { return 0.02f; } }
    }

    public static class Application
    {
        /// <summary>
        /// Setter only, unlike Unity's property: a positive rate sets the frame length Device.Run
        /// steps every device by, so 60 gives 1/60 s; zero or negative values, which Unity reads as
        /// the platform default, change nothing.
        /// </summary>
        public static int targetFrameRate { set { if (value > 0) Time.frameTime = 1f / value; } }

        /// <summary>OnApplicationQuit on the device's scripts, a host's clients lose it, then the device stops.</summary>
        public static void Quit()
        {
            Device d = Device.Current;
            foreach (GameObject g in d.SceneObjects().ToList())
                foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList()) Messages.Call(b, "OnApplicationQuit");
            if (d.net.serverActive) d.net.manager.DropClients();
            d.SavePrefs();
            d.stopped = true;
        }
    }

    public static class Debug
    {
        /// <summary>
        /// Both write to the host's standard error instead of Unity's console and log file.
        /// </summary>
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> Prefs { get { return Device.Current.prefs; } }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key) { return Prefs.TryGetValue(key, out object v) && v is float f ? f : 0f; }
        public static string GetString(string key) { return Prefs.TryGetValue(key, out object v) && v is string s ? s : string.Empty; }
        public static void SetInt(string key, int value) { Prefs[key] = value; }
        public static void SetFloat(string key, float value) { Prefs[key] = value; }
        public static void SetString(string key, string value) { Prefs[key] = value ?? string.Empty; }
        public static void Save() { Device.Current.SavePrefs(); }
    }

    public enum KeyCode { B, D, DownArrow, E, LeftArrow, M, N, RightArrow, UpArrow }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        static Device D { get { return Device.Current; } }
        public static bool GetKey(KeyCode key) { return D.keysHeld.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return D.keysDown.Contains(key); }
        public static int touchCount { get { return D.touches.Count; } }
        public static Touch[] touches { get { return D.touches.ToArray(); } }
        public static Touch GetTouch(int index) { return D.touches[index]; }
        public static Vector3 acceleration { get { return D.acceleration; } }
        public static Vector3 mousePosition { get { return D.touches.Count > 0 ? (Vector3)D.touches[0].position : Vector3.zero; } }

        /// <summary>The host's keyboard: a key held or released.</summary>
        public static void SetKey(KeyCode key, bool held)
        {
            if (held && D.keysHeld.Add(key)) D.keysDown.Add(key);
            if (!held) D.keysHeld.Remove(key);
        }

        /// <summary>The host's touch screen: one finger down at a point, or lifted.</summary>
        public static void SetTouch(Vector2? at)
        {
            D.touches.Clear();
            if (at.HasValue) D.touches.Add(new Touch { fingerId = 0, position = at.Value, phase = TouchPhase.Began });
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        public static void Register(string path, Object asset) { assets[path] = asset; }
        /// <summary>
        /// Finds only what Register stored, shared by all devices, rather than assets in Resources
        /// folders; other paths give null, as in Unity.
        /// </summary>
        public static Object Load(string path) { return assets.TryGetValue(path, out Object o) ? o : null; }
        public static T Load<T>(string path) where T : Object { return Load(path) as T; }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The host's scene builders by scene name.</summary>
        public static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
    }
}
