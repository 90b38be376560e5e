// Stand-in for Unity's engine services the scripts call: Time, Input, Screen, Application, Debug, PlayerPrefs (kept in a
// file the host names), Resources (answers from what the scenes registered), SceneManager, and 2D trigger physics.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        public static float deltaTime;
        public static float time { get { return (float)Host.time; } }
    }

    public enum KeyCode { None = 0, Escape = 27 }

    public static class Input
    {
        static bool down, up, held, queuedDown, queuedUp;
        static Vector2 queuedPos;
        internal static bool escapeQueued;
        static bool escape;
        public static Vector3 mousePosition;

        internal static void Reset()
        {
            down = up = held = queuedDown = queuedUp = escapeQueued = escape = false;
            mousePosition = Vector3.zero;
        }

        internal static void Queue(Vector2 pos, bool isDown, bool isUp)
        {
            queuedPos = pos;
            queuedDown |= isDown;
            queuedUp |= isUp;
        }

        internal static void BeginFrame()
        {
            if (queuedDown || queuedUp)
            {
                mousePosition = queuedPos;
            }
            down = queuedDown;
            up = queuedUp;
            if (down)
            {
                held = true;
            }
            if (up)
            {
                held = false;
            }
            queuedDown = queuedUp = false;
            escape = escapeQueued;
            escapeQueued = false;
        }

        internal static void EndFrame()
        {
            down = up = escape = false;
        }

        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
        public static bool GetMouseButton(int button) { return button == 0 && held; }
        public static bool GetKeyDown(KeyCode key) { return key == KeyCode.Escape && escape; }
    }

    public static class Screen
    {
        public static int width = 720;
        public static int height = 1280;
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static string identifier = "com.blockpuzzle.game";

        public static void OpenURL(string url) { Host.OpenedUrls.Add(url); }
        public static void Quit() { Host.QuitCalled = true; }
    }

    public static class Debug
    {
        public static void Log(object message) { Host.Log.Add("" + message); }
        public static void LogWarning(object message) { Host.Log.Add("Warning: " + message); }
        public static void LogError(object message) { Host.Log.Add("Error: " + message); }

        public static void LogException(Exception exception)
        {
            Host.Exceptions.Add(exception);
            Host.Log.Add("Exception: " + exception);
        }
    }

    /// <summary>Key/value store; written to the host's file at the end of any frame that changed it.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string path;
        static bool dirty;

        internal static void Use(string file)
        {
            values.Clear();
            path = file;
            dirty = false;
            if (file == null || !File.Exists(file))
            {
                return;
            }
            foreach (string line in File.ReadAllLines(file))
            {
                string[] parts = line.Split('\t');
                if (parts.Length == 3)
                {
                    values[parts[0]] = parts[1] == "i" ? (object)int.Parse(parts[2]) : Unescape(parts[2]);
                }
            }
        }

        static string Unescape(string s) { return s.Replace("\\n", "\n").Replace("\\t", "\t").Replace("\\\\", "\\"); }
        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n"); }

        internal static void Flush()
        {
            if (!dirty || path == null)
            {
                return;
            }
            dirty = false;
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, object> kv in values)
            {
                sb.Append(kv.Key).Append('\t').Append(kv.Value is int ? "i" : "s").Append('\t').Append(Escape(kv.Value.ToString())).Append('\n');
            }
            File.WriteAllText(path, sb.ToString());
        }

        public static int GetInt(string key) { return GetInt(key, 0); }

        public static int GetInt(string key, int defaultValue)
        {
            object v;
            return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }

        public static string GetString(string key) { return GetString(key, string.Empty); }

        public static string GetString(string key, string defaultValue)
        {
            object v;
            return values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
            dirty = true;
        }

        public static void SetString(string key, string value)
        {
            values[key] = value ?? string.Empty;
            dirty = true;
        }

        public static bool HasKey(string key) { return values.ContainsKey(key); }

        public static void Save() { Flush(); }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static void Register(string path, Object asset) { assets[path] = asset; }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Object o;
            return assets.TryGetValue(path, out o) && systemTypeInstance.IsInstanceOfType(o) ? o : null;
        }
    }

    /// <summary>2D trigger physics: each fixed step, overlapping collider boxes (world space) get Enter/Stay/Exit.
    /// As in Unity, two colliders with no Rigidbody2D between them (static ones) never touch.</summary>
    public static class Physics2D
    {
        internal static readonly HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        internal static void Step()
        {
            List<Collider2D> live = new List<Collider2D>();
            foreach (GameObject go in Host.Live())
            {
                if (go.activeInHierarchy)
                {
                    foreach (Collider2D c in go.GetComponents<Collider2D>())
                    {
                        if (c.enabled)
                        {
                            live.Add(c);
                        }
                    }
                }
            }
            Rect[] boxes = new Rect[live.Count];
            bool[] moves = new bool[live.Count];
            for (int i = 0; i < live.Count; i++)
            {
                boxes[i] = live[i].WorldBox();
                moves[i] = live[i].GetComponentInParent<Rigidbody2D>() != null;
            }
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < live.Count; i++)
            {
                for (int j = i + 1; j < live.Count; j++)
                {
                    if ((live[i].isTrigger || live[j].isTrigger) && (moves[i] || moves[j]) && live[i].gameObject != live[j].gameObject
                        && Overlap(boxes[i], boxes[j]))
                    {
                        now.Add(live[i].id < live[j].id ? (live[i], live[j]) : (live[j], live[i]));
                    }
                }
            }
            foreach ((Collider2D, Collider2D) pair in new List<(Collider2D, Collider2D)>(contacts))
            {
                if (!now.Contains(pair))
                {
                    contacts.Remove(pair);
                    Send(pair, "OnTriggerExit2D");
                }
            }
            foreach ((Collider2D, Collider2D) pair in now)
            {
                if (contacts.Add(pair))
                {
                    Send(pair, "OnTriggerEnter2D");
                }
                else
                {
                    Send(pair, "OnTriggerStay2D");
                }
            }
        }

        static bool Overlap(Rect a, Rect b)
        {
            return a.x < b.x + b.width && b.x < a.x + a.width && a.y < b.y + b.height && b.y < a.y + a.height;
        }

        static void Send((Collider2D, Collider2D) pair, string message)
        {
            if (!pair.Item1.destroyed && pair.Item1.gameObject.activeInHierarchy)
            {
                Host.Call(pair.Item1.gameObject, message, pair.Item2);
            }
            if (!pair.Item2.destroyed && pair.Item2.gameObject.activeInHierarchy)
            {
                Host.Call(pair.Item2.gameObject, message, pair.Item1);
            }
        }

        /// <summary>A collider that goes (destroyed or deactivated) ends its contacts: the other side gets OnTriggerExit2D.</summary>
        internal static void Remove(GameObject go)
        {
            foreach (Collider2D c in go.GetComponentsInChildren<Collider2D>(true))
            {
                Remove(c);
            }
        }

        internal static void Remove(Collider2D c)
        {
            foreach ((Collider2D, Collider2D) pair in new List<(Collider2D, Collider2D)>(contacts))
            {
                if (pair.Item1 == c || pair.Item2 == c || ReferenceEquals(pair.Item1, c) || ReferenceEquals(pair.Item2, c))
                {
                    contacts.Remove(pair);
                    Collider2D other = ReferenceEquals(pair.Item1, c) ? pair.Item2 : pair.Item1;
                    if (!other.destroyed && other.gameObject.activeInHierarchy)
                    {
                        Host.Call(other.gameObject, "OnTriggerExit2D", c);
                    }
                }
            }
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        internal virtual Rect WorldBox()
        {
            Vector3 c = transform.TransformPoint(offset);
            return new Rect(c.x, c.y, 0, 0);
        }

        internal override void CopyFrom(Component original, Func<object, object> remap)
        {
            isTrigger = ((Collider2D)original).isTrigger;
            offset = ((Collider2D)original).offset;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal override Rect WorldBox()
        {
            Vector3 c = transform.TransformPoint(offset);
            Vector3 s = transform.lossyScale;
            float w = Math.Abs(size.x * s.x), h = Math.Abs(size.y * s.y);
            return new Rect(c.x - w / 2, c.y - h / 2, w, h);
        }

        internal override void CopyFrom(Component original, Func<object, object> remap)
        {
            base.CopyFrom(original, remap);
            size = ((BoxCollider2D)original).size;
        }
    }

    public class Rigidbody2D : Component
    {
        public bool isKinematic;

        internal override void CopyFrom(Component original, Func<object, object> remap) { isKinematic = ((Rigidbody2D)original).isKinematic; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static string active = string.Empty;
        static string pending;

        public static void Register(string name, Action build) { scenes[name] = build; }
        public static void LoadScene(string sceneName) { pending = sceneName; }
        public static Scene GetActiveScene() { return new Scene { name = active }; }

        internal static void Reset()
        {
            active = string.Empty;
            pending = null;
        }

        internal static void SwitchIfPending()
        {
            if (pending == null)
            {
                return;
            }
            string name = pending;
            pending = null;
            Action build;
            if (!scenes.TryGetValue(name, out build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            active = name;
            Host.LoadScene(build);
        }
    }
}

namespace UnityEngine.Networking
{
    /// <summary>Namespace placeholder: the scripts import it but call nothing in it.</summary>
    public static class NetworkingNamespace { }
}
