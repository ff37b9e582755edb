// Stand-in for the Unity engine's services that Program's scripts call: Debug, Application, Screen,
// Resources and TextAsset, PlayerPrefs (kept in a file), SceneManager, Input (fed by the host), Event (OnGUI's repaint),
// physics as spheres, Camera.main's projection, JsonUtility (handing on to Newtonsoft.Json), WWW
// (no network here) and the inspector attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("ERROR: " + message); }
        public static void LogException(Exception e) { Console.WriteLine("EXCEPTION: " + e); }
        /// <summary>
        /// Always false here, unlike Unity, where it is true in the editor and in development
        /// builds.
        /// </summary>
        public static bool isDebugBuild { get { return false; } }   // a release player
    }

    public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }
    public enum SystemLanguage { English, Chinese, ChineseSimplified, ChineseTraditional }

    public static class Application
    {
        /// <summary>
        /// A relative folder under the working directory, unlike Unity's absolute per-platform
        /// path.
        /// </summary>
        public static string persistentDataPath = "save";
        /// <summary>
        /// Always LinuxPlayer and English here, whatever the machine.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
        public static int targetFrameRate { get; set; } = -1;
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 720×1280 screen, unlike Unity, which reports the real window size.
        /// </summary>
        public static int width { get { return 720; } }
        public static int height { get { return 1280; } }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public static class Resources
    {
        /// <summary>The copied Resources folder (the game's data tables).</summary>
        public static string Folder = Path.Combine(AppContext.BaseDirectory, "Resources");
        private static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        private static readonly Dictionary<string, Object> placeholders = new Dictionary<string, Object>();

        /// <summary>The host registers each prefab (an asset GameObject) under its Resources path.</summary>
        public static void RegisterPrefab(string path, GameObject prefab) { prefabs[path] = prefab; }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path, Type type)
        {
            if ((type == typeof(Object) || type == typeof(GameObject)) && prefabs.TryGetValue(path, out GameObject p)) return p;
            if (type == typeof(Object) || type == typeof(TextAsset))
            {
                string dir = Path.GetDirectoryName(Path.Combine(Folder, path)), file = Path.GetFileName(path);
                string found = Directory.Exists(dir) ? Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == file) : null;
                if (found != null) return new TextAsset { name = file, text = File.ReadAllText(found) };
                if (type == typeof(TextAsset)) return null;
            }
            // A missing asset of a concrete type other than GameObject gives a cached blank
            // placeholder here, unlike Unity, which returns null.
            if (type == typeof(Object) || type == typeof(GameObject) || type.IsAbstract) return null;
            // Missing art and sound: a blank placeholder named after the path.
            string key = type.Name + ":" + path;
            if (!placeholders.TryGetValue(key, out Object o))
            {
                o = (Object)Activator.CreateInstance(type, true);
                o.name = path;
                placeholders[key] = o;
            }
            return o;
        }
        /// <summary>
        /// Does nothing here, unlike Unity, which unloads unreferenced assets.
        /// </summary>
        public static void UnloadUnusedAssets() { }
    }

    public static class PlayerPrefs
    {
        private class Store { public Dictionary<string, string> s = new Dictionary<string, string>(); public Dictionary<string, int> i = new Dictionary<string, int>(); }
        private static Store store;
        private static string loadedFrom;
        private static string File_ { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }
        private static Store Data
        {
            get
            {
                if (store == null || loadedFrom != File_)
                {
                    loadedFrom = File_;
                    store = File.Exists(File_) ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(File_)) : new Store();
                }
                return store;
            }
        }
        private static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(File_, JsonConvert.SerializeObject(Data));
        }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Data.s.TryGetValue(key, out string v) ? v : defaultValue; }
        /// <summary>
        /// Each set writes the file at once, unlike Unity, which writes on Save or on quit.
        /// </summary>
        public static void SetString(string key, string value) { Data.s[key] = value; Save(); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Data.i.TryGetValue(key, out int v) ? v : defaultValue; }
        public static void SetInt(string key, int value) { Data.i[key] = value; Save(); }
        public static void DeleteKey(string key) { Data.s.Remove(key); Data.i.Remove(key); Save(); }
    }

    public enum KeyCode { A, C, D, E, O, Q, R }

    // The GUI event that OnGUI handles: the player calls OnGUI once a frame, as its repaint.
    public enum EventType { Repaint }
    public class Event
    {
        public static Event current { get; } = new Event();
        public EventType type { get { return EventType.Repaint; } }
    }

    public static class Input
    {
        private static bool held, wasHeld, next;
        private static Vector3 nextPosition;
        public static Vector3 mousePosition { get; private set; }

        /// <summary>The host's finger: where it is and whether it touches the screen; takes effect at the next frame.</summary>
        public static void SetPointer(Vector3 position, bool down) { nextPosition = position; next = down; }
        internal static void NextFrame() { wasHeld = held; held = next; mousePosition = nextPosition; }

        public static bool GetMouseButtonDown(int button) { return button == 0 && held && !wasHeld; }
        public static bool GetMouseButton(int button) { return button == 0 && held; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && !held && wasHeld; }
        /// <summary>
        /// Keys never register here; only mouse button 0 is fed by the host.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) { return false; }
        public static bool GetKeyUp(KeyCode key) { return false; }
    }

    public static class LayerMask
    {
        /// <summary>
        /// Only "UI" is known here; every other name gives -1, unlike Unity's project layers.
        /// </summary>
        public static int NameToLayer(string layerName) { return layerName == "UI" ? 5 : -1; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
    }

    public class Rigidbody : Component
    {
        /// <summary>
        /// Ignores the force here, unlike Unity, which moves the body.
        /// </summary>
        public void AddForce(Vector3 force) { }
    }

    /// <summary>Every collider is a sphere around its object's position.</summary>
    public class Collider : Component
    {
        public bool isTrigger;
        [SerializeField] private bool m_Enabled = true;
        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        internal virtual float Radius { get { return 0.5f; } }
        /// <summary>
        /// Scales the radius by the largest absolute axis of lossyScale, so a non-uniform scale
        /// still gives a sphere.
        /// </summary>
        internal float WorldRadius { get { Vector3 s = transform.lossyScale; return Radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); } }
        internal bool Active { get { return !destroyed && m_Enabled && gameObject.activeInHierarchy; } }
    }
    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal override float Radius { get { return radius; } }
    }
    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f;
        internal override float Radius { get { return radius; } }
    }

    public static class Physics
    {
        private static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        private static List<Collider> All() { return PlayerLoop.live.OfType<Collider>().Where(c => c.Active).ToList(); }

        /// <summary>Sends OnTriggerEnter when two colliders start to overlap (one a trigger, one with a Rigidbody).</summary>
        internal static void Simulate()
        {
            List<Collider> all = All();
            List<Collider> movers = all.Where(c => c.GetComponent<Rigidbody>() != null).ToList();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            foreach (Collider a in movers)
                foreach (Collider b in all)
                {
                    // Only enter events are sent here; no OnTriggerStay or OnTriggerExit, unlike
                    // Unity.
                    if (a == b || !(a.isTrigger || b.isTrigger)) continue;
                    if (movers.Contains(b) && a.GetHashCode() > b.GetHashCode()) continue;
                    float r = a.WorldRadius + b.WorldRadius;
                    if ((a.transform.position - b.transform.position).sqrMagnitude > r * r) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    if (a.Active && b.Active) Messages.Send(a.gameObject, "OnTriggerEnter", b);
                    if (a.Active && b.Active) Messages.Send(b.gameObject, "OnTriggerEnter", a);
                }
            touching = now;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            return All().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0
                && (c.transform.position - position).magnitude <= radius + c.WorldRadius).ToArray();
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            float best = float.MaxValue;
            Vector3 d = ray.direction.normalized;
            foreach (Collider c in All())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Vector3 oc = ray.origin - c.transform.position;
                float r = c.WorldRadius, b = Vector3.Dot(oc, d), disc = b * b - (oc.sqrMagnitude - r * r);
                if (disc < 0) continue;
                float t = -b - (float)Math.Sqrt(disc);
                if (t < 0) t = -b + (float)Math.Sqrt(disc);
                if (t < 0 || t > maxDistance || t >= best) continue;
                best = t;
                hitInfo = new RaycastHit { point = ray.origin + d * t, distance = t, collider = c };
            }
            return hitInfo.collider != null;
        }
    }

    /// <summary>A perspective camera: 60° vertical field of view over the 720×1280 screen.</summary>
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public static Camera main
        {
            get { return PlayerLoop.live.OfType<Camera>().FirstOrDefault(c => !c.destroyed && c.gameObject.activeInHierarchy && c.tag == "MainCamera"); }
        }
        private float TanHalf { get { return (float)Math.Tan(fieldOfView * Math.PI / 360.0); } }
        private float Aspect { get { return (float)Screen.width / Screen.height; } }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float z = v.z == 0 ? 1e-6f : v.z;
            return new Vector3((v.x / (z * TanHalf * Aspect) + 1) / 2 * Screen.width, (v.y / (z * TanHalf) + 1) / 2 * Screen.height, v.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float z = position.z;
            Vector3 v = new Vector3((position.x / Screen.width * 2 - 1) * z * TanHalf * Aspect, (position.y / Screen.height * 2 - 1) * z * TanHalf, z);
            return transform.position + transform.rotation * v;
        }
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 p = ScreenToWorldPoint(new Vector3(position.x, position.y, 1));
            return new Ray(transform.position, (p - transform.position).normalized);
        }
    }

    public static class JsonUtility
    {
        private static readonly JsonSerializerSettings fields = new JsonSerializerSettings
        {
            ContractResolver = new Newtonsoft.Json.Serialization.DefaultContractResolver
            {
#pragma warning disable CS0618
                DefaultMembersSearchFlags = System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance
#pragma warning restore CS0618
            }
        };
        public static T FromJson<T>(string json) { return JsonConvert.DeserializeObject<T>(json, fields); }
    }

    /// <summary>No network here: every request ends at once with an error.</summary>
    public class WWW
    {
        public WWW(string url) { }
        public string error { get { return "no network"; } }
        public string text { get { return ""; } }
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        private static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();

        /// <summary>The host stands in for the scene files: it registers a builder for each scene.</summary>
        public static void RegisterScene(string name, Action build) { builders[name] = build; }

        /// <summary>Loads at the end of the frame: every root not kept by DontDestroyOnLoad goes, then the scene is built.</summary>
        public static void LoadScene(string sceneName)
        {
            PlayerLoop.AtEndOfFrame(() =>
            {
                foreach (GameObject g in PlayerLoop.Roots()) if (!g.dontDestroy) PlayerLoop.DestroyNow(g);
                builders[sceneName]();
            });
        }
    }
}
