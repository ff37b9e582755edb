// Stand-in for the Unity engine's object model and player loop: UnityEngine.Object, GameObject,
// Component, Behaviour, MonoBehaviour (coroutines, Invoke, messages), Transform, RectTransform,
// Time and the frame loop (PlayerLoop) that the host drives. Written from what Program's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>A field value that Instantiate copies itself (an inspector-wired event, say).</summary>
    public interface IInstantiateCopy { object CopyFor(Func<Object, Object> map); }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
    /// <summary>
    /// Space has only Self here, and every Rotate overload ignores relativeTo and turns in local
    /// space; Unity's Space also has World, which rotates about world axes.
    /// </summary>
    public enum Space { Self }

    public class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] private string _name = "";
        public virtual string name { get { return _name; } set { _name = value; } }

        public static bool operator ==(Object a, Object b)
        {
            bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !(o is null) && !o.destroyed; }
        public override bool Equals(object o) { return o is Object u ? this == u : o == null && destroyed; }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        /// <summary>
        /// Gives the short type name, as in "Cube (GameObject)", whereas Unity's ToString uses the
        /// namespace-qualified name, as in "Cube (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static Object Instantiate(Object original) { return Cloner.Clone(original, null, false, null, null); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, null, false, null, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Cloner.Clone(original, null, true, position, rotation); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Cloner.Clone(original, parent, true, position, rotation); }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (!obj) return;
            if (t <= 0) PlayerLoop.destroyQueue.Add(obj);
            else PlayerLoop.timedDestroys.Add(new KeyValuePair<float, Object>(Time.time + t, obj));
        }
        public static void DestroyImmediate(Object obj) { PlayerLoop.DestroyNow(obj); }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go) go.transform.root.gameObject.dontDestroy = true;
        }
    }

    public sealed class GameObject : Object
    {
        /// <summary>While set (by the host building prefabs), new objects are assets: outside the scene, no lifecycle.</summary>
        public static bool AssetMode;

        internal readonly List<Component> components = new List<Component>();
        internal bool asset, dontDestroy;
        private bool _active = true;
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }

        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            asset = AssetMode;
            transform = types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.Attach(this);
            components.Add(transform);
            if (!asset) PlayerLoop.objects.Add(this);
            foreach (Type t in types) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        public bool activeSelf { get { return _active; } }
        public bool activeInHierarchy
        {
            get { for (Transform t = transform; t != null; t = t.parent) if (!t.gameObject._active) return false; return !asset && !destroyed; }
        }

        public void SetActive(bool value)
        {
            if (_active == value) return;
            bool before = activeInHierarchy;
            _active = value;
            bool after = activeInHierarchy;
            if (before != after) PlayerLoop.ActivationChanged(this, after);
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.Attach(this);
            components.Add(c);
            if (activeInHierarchy && !PlayerLoop.loadingScene) PlayerLoop.Wake(c);
            return c;
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public T GetComponent<T>() { foreach (Component c in components) if (c is T t && !c.destroyed) return t; return default(T); }
        public Component GetComponent(Type type) { foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c; return null; }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>(false).FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            foreach (GameObject g in transform.Walk()) if (includeInactive || g.activeInHierarchy) list.AddRange(g.components.OfType<T>());
            return list.ToArray();
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject g in PlayerLoop.objects)
                if (!g.destroyed && g.activeInHierarchy && g.name == name.Split('/').Last() && PathMatches(g, name)) return g;
            return null;
        }
        private static bool PathMatches(GameObject g, string path)
        {
            string[] parts = path.TrimStart('/').Split('/');
            Transform t = g.transform;
            for (int i = parts.Length - 1; i >= 0; i--, t = t.parent)
                if (t == null || t.name != parts[i]) return false;
            return !path.StartsWith("/") || t == null;
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (!Messages.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool any = false;
            foreach (GameObject g in transform.Walk().ToList()) if (g.activeInHierarchy) any |= Messages.Send(g, methodName, parameter);
            if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
    }

    public class Component : Object
    {
        [NonSerialized] private GameObject _gameObject;
        [NonSerialized] internal bool awoken, started, enabledCalled;
        internal virtual void Attach(GameObject go) { _gameObject = go; }
        public GameObject gameObject { get { return _gameObject; } }
        public Transform transform { get { return _gameObject.transform; } }
        public override string name { get { return _gameObject.name; } set { _gameObject.name = value; } }
        public string tag { get { return _gameObject.tag; } set { _gameObject.tag = value; } }
        public T GetComponent<T>() { return _gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return _gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponents<T>() { return _gameObject.GetComponents<T>(); }
        public void SendMessage(string methodName, SendMessageOptions options) { _gameObject.SendMessage(methodName, null, options); }
        public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { _gameObject.BroadcastMessage(methodName, parameter, options); }
    }

    public class Behaviour : Component
    {
        [SerializeField] private bool m_Enabled = true;
        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (awoken && gameObject.activeInHierarchy) { if (value) PlayerLoop.Enable(this); else PlayerLoop.Disable(this); }
            }
        }
    }

    public class YieldInstruction { }
    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class Coroutine : YieldInstruction
    {
        internal IEnumerator routine; internal string methodName; internal MonoBehaviour owner;
        internal float resumeAt; internal Coroutine waitingFor; internal bool done;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal List<Coroutine> coroutines = new List<Coroutine>();
        [NonSerialized] internal List<PlayerLoop.Invocation> invokes = new List<PlayerLoop.Invocation>();

        public Coroutine StartCoroutine(IEnumerator routine) { return StartCoroutine(routine, null); }
        private Coroutine StartCoroutine(IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { routine = routine, methodName = methodName, owner = this };
            coroutines.Add(co);
            PlayerLoop.Step(co);
            return co;
        }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Messages.Find(GetType(), methodName);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            object[] args = m.GetParameters().Length == 0 ? null : new object[] { value };
            return StartCoroutine((IEnumerator)m.Invoke(this, args), methodName);
        }
        public void StopCoroutine(string methodName) { foreach (Coroutine c in coroutines) if (c.methodName == methodName) c.done = true; }
        public void StopCoroutine(IEnumerator routine) { foreach (Coroutine c in coroutines) if (c.routine == routine) c.done = true; }

        public void Invoke(string methodName, float time) { invokes.Add(new PlayerLoop.Invocation { method = methodName, at = Time.time + time, rate = -1 }); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { invokes.Add(new PlayerLoop.Invocation { method = methodName, at = Time.time + time, rate = repeatRate }); }
        public void CancelInvoke() { invokes.Clear(); }
        public static void print(object message) { Debug.Log(message); }
    }

    public class Transform : Component, IEnumerable
    {
        [NonSerialized] private Transform _parent;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 m_LocalPosition = Vector3.zero;
        internal Quaternion m_LocalRotation = Quaternion.identity;
        internal Vector3 m_LocalScale = Vector3.one;

        public Transform parent { get { return _parent; } set { SetParent(value, true); } }
        public Transform root { get { Transform t = this; while (t._parent != null) t = t._parent; return t; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position; Quaternion rot = rotation; Vector3 scale = lossyScale;
            bool before = gameObject.activeInHierarchy;
            if (_parent != null) _parent.children.Remove(this);
            _parent = p;
            if (p != null)
            {
                p.children.Add(this);
                if (p.gameObject.asset && !gameObject.asset) foreach (GameObject g in Walk()) { g.asset = true; PlayerLoop.objects.Remove(g); }
            }
            if (worldPositionStays)
            {
                position = pos; rotation = rot;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                m_LocalScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            bool after = gameObject.activeInHierarchy;
            if (before != after) PlayerLoop.ActivationChanged(gameObject, after);
        }
        private static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part && !c.destroyed);
                if (t == null) return null;
            }
            return t;
        }
        public void SetAsFirstSibling() { if (_parent != null) { _parent.children.Remove(this); _parent.children.Insert(0, this); } }
        public void SetAsLastSibling() { if (_parent != null) { _parent.children.Remove(this); _parent.children.Add(this); } }
        internal IEnumerable<GameObject> Walk()
        {
            yield return gameObject;
            foreach (Transform c in children.ToList()) foreach (GameObject g in c.Walk()) yield return g;
        }

        public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
        public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
        public Vector3 lossyScale
        {
            // Multiplies local scales axis by axis and ignores rotation, whereas Unity derives
            // lossyScale from the world matrix, so the two differ under a rotated parent with
            // non-uniform scale.
            get { Vector3 s = _parent == null ? Vector3.one : _parent.lossyScale; return new Vector3(s.x * m_LocalScale.x, s.y * m_LocalScale.y, s.z * m_LocalScale.z); }
        }
        public Vector3 position
        {
            get { return _parent == null ? m_LocalPosition : _parent.TransformPoint(m_LocalPosition); }
            set { m_LocalPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return _parent == null ? m_LocalRotation : _parent.rotation * m_LocalRotation; }
            set { m_LocalRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value.x, value.y, value.z); } }
        public Vector3 forward { get { return rotation * new Vector3(0, 0, 1); } set { rotation = Quaternion.LookRotation(value); } }
        public Vector3 up { get { return rotation * new Vector3(0, 1, 0); } set { rotation = Quaternion.FromToRotation(new Vector3(0, 1, 0), value); } }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale;
            return position + rotation * new Vector3(p.x * s.x, p.y * s.y, p.z * s.z);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale;
            Vector3 v = Quaternion.Inverse(rotation) * (p - position);
            return new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
        }
        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z), Space.Self); }
        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
        {
            Quaternion q = Quaternion.Euler(eulers.x, eulers.y, eulers.z);
            m_LocalRotation = m_LocalRotation * q;
        }
        public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self)
        {
            Quaternion q = AngleAxis(angle, axis);
            m_LocalRotation = m_LocalRotation * q;
        }
        internal static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            Vector3 n = axis.normalized;
            double half = angle * Math.PI / 360.0, s = Math.Sin(half);
            return new Quaternion((float)(n.x * s), (float)(n.y * s), (float)(n.z * s), (float)Math.Cos(half));
        }
        public void LookAt(Vector3 worldPosition) { Vector3 d = worldPosition - position; if (d != Vector3.zero) rotation = Quaternion.LookRotation(d); }
    }

    /// <summary>A UI rectangle: anchors are taken as one point, so the rect's size is sizeDelta.</summary>
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        public Vector2 anchoredPosition { get { return localPosition; } set { localPosition = new Vector3(value.x, value.y, localPosition.z); } }
        public Rect rect { get { return new Rect(-sizeDelta.x * pivot.x, -sizeDelta.y * pivot.y, sizeDelta.x, sizeDelta.y); } }
        public Vector2 offsetMin
        {
            get { return anchoredPosition - new Vector2(sizeDelta.x * pivot.x, sizeDelta.y * pivot.y); }
            set { SetEdges(value, offsetMax); }
        }
        public Vector2 offsetMax
        {
            get { return anchoredPosition + new Vector2(sizeDelta.x * (1 - pivot.x), sizeDelta.y * (1 - pivot.y)); }
            set { SetEdges(offsetMin, value); }
        }
        private void SetEdges(Vector2 min, Vector2 max)
        {
            sizeDelta = max - min;
            anchoredPosition = min + new Vector2(sizeDelta.x * pivot.x, sizeDelta.y * pivot.y);
        }
    }

    public static class Time
    {
        /// <summary>
        /// Stays at the fixed 0.02 step, because each Frame advances Time.time by exactly that
        /// step; in Unity, deltaTime outside FixedUpdate reflects the real frame time.
        /// </summary>
        public static float deltaTime { get; internal set; } = PlayerLoop.Step_;
        public static float time { get; internal set; }
    }

    /// <summary>Reflection-based message delivery: Awake, Update, SendMessage and the like reach private methods.</summary>
    internal static class Messages
    {
        private static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();
        private static readonly HashSet<string> lifecycle = new HashSet<string> { "Awake", "OnEnable", "Start", "FixedUpdate", "Update", "OnGUI", "OnDisable", "OnDestroy" };
        internal static MethodInfo Find(Type type, string name)
        {
            if (cache.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .Where(x => x.Name == name && x.GetParameters().Length <= (lifecycle.Contains(name) ? 0 : 1)).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            cache[(type, name)] = m;
            return m;
        }
        internal static bool Call(Component c, string name, object arg = null)
        {
            MethodInfo m = Find(c.GetType(), name);
            if (m == null) return false;
            ParameterInfo[] ps = m.GetParameters();
            try { m.Invoke(c, ps.Length == 0 ? null : new[] { arg ?? (ps[0].HasDefaultValue ? ps[0].DefaultValue : null) }); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return true;
        }
        internal static bool Send(GameObject g, string name, object arg)
        {
            if (!g.activeInHierarchy) return false;
            bool any = false;
            foreach (Component c in g.components.ToList())
                if (c is MonoBehaviour && !c.destroyed) any |= Call(c, name, arg);
            return any;
        }
    }

    /// <summary>Instantiate: copies a hierarchy, its components and their serialized fields,
    /// pointing references inside the copied hierarchy at the copies.</summary>
    internal static class Cloner
    {
        internal static Object Clone(Object original, Transform parent, bool placed, Vector3? position, Quaternion? rotation)
        {
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            // A null original reaches original.GetType() below and throws NullReferenceException,
            // where Unity's Instantiate throws ArgumentException.
            if (src == null)
            {
                Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, o => o, true);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            bool assetMode = GameObject.AssetMode;
            GameObject.AssetMode = false;
            GameObject root = CopyTree(src, map);
            GameObject.AssetMode = assetMode;
            root.name = src.name + "(Clone)";
            Func<Object, Object> lookup = o => o != null && map.TryGetValue(o, out Object m) ? m : o;
            foreach (KeyValuePair<Object, Object> kv in map.ToList())
                if (kv.Key is Component && !(kv.Key is Transform)) CopyFields(kv.Key, kv.Value, lookup, false);
            if (parent != null) root.transform.SetParent(parent, false);
            if (placed) { root.transform.position = position.Value; root.transform.rotation = rotation.Value; }
            foreach (GameObject g in root.transform.Walk())
                if (g.activeInHierarchy) foreach (Component c in g.components.ToList()) PlayerLoop.Wake(c);
            return map[original];
        }

        private static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject g = new GameObject(src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            g.tag = src.tag; g.layer = src.layer;
            if (!src.activeSelf) g.SetActive(false);
            map[src] = g; map[src.transform] = g.transform;
            CopyFields(src.transform, g.transform, o => o, true);
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.Attach(g);
                g.components.Add(n);
                map[c] = n;
            }
            foreach (Transform child in src.transform.children)
            {
                if (child.destroyed) continue;
                GameObject cg = CopyTree(child.gameObject, map);
                cg.transform.SetParent(g.transform, false);
            }
            return g;
        }

        private static void CopyFields(object from, object to, Func<Object, Object> map, bool allFields)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
            {
                bool engineType = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly) continue;
                    // With allFields set, as for nested serializable objects and non-GameObject
                    // Objects, every field that is not [NonSerialized] or readonly is copied,
                    // private ones included; Unity copies only serialized fields, which are public
                    // or [SerializeField].
                    if (!(allFields || engineType || f.IsPublic || f.IsDefined(typeof(SerializeField)))) continue;
                    object v = CopyValue(f.GetValue(from), f.FieldType, map);
                    if (v != Skip) f.SetValue(to, v);
                }
            }
        }

        private static readonly object Skip = new object();
        private static object CopyValue(object v, Type declared, Func<Object, Object> map)
        {
            // A null array, list or nested serializable object stays null in the copy, whereas
            // Unity's serializer gives an empty array or list, or a new default instance.
            if (v == null) return null;
            if (v is Object o) return map(o);
            if (v is IInstantiateCopy c) return c.CopyFor(map);
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType) return v;
            if (v is Delegate) return Skip;
            if (v is Array a)
            {
                Array n = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), t.GetElementType(), map), i);
                return n;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList n = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v) n.Add(CopyValue(e, t.GetGenericArguments()[0], map));
                return n;
            }
            if (t.IsSerializable && !t.IsGenericType)
            {
                object n = Activator.CreateInstance(t, true);
                CopyFields(v, n, map, true);
                return n;
            }
            return Skip;
        }
    }

    /// <summary>The player loop that the host drives: one fixed step a frame.</summary>
    public static class PlayerLoop
    {
        internal const float Step_ = 0.02f;
        internal class Invocation { public string method; public float at; public float rate; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> live = new List<Component>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<KeyValuePair<float, Object>> timedDestroys = new List<KeyValuePair<float, Object>>();
        internal static readonly List<Component> startQueue = new List<Component>();
        private static readonly List<Action> endOfFrame = new List<Action>();

        /// <summary>Called by systems that need work done at the end of the current frame (scene loads).</summary>
        public static void AtEndOfFrame(Action a) { endOfFrame.Add(a); }

        internal static void Wake(Component c)
        {
            if (c.destroyed) return;
            if (!c.awoken)
            {
                c.awoken = true;
                live.Add(c);
                Messages.Call(c, "Awake");
                if (c.destroyed || !c.gameObject.activeInHierarchy) return;
            }
            if (!(c is Behaviour b) || b.enabled) Enable(c);
        }
        internal static void Enable(Component c)
        {
            if (c.enabledCalled) return;
            c.enabledCalled = true;
            Messages.Call(c, "OnEnable");
            if (!c.started && !startQueue.Contains(c)) startQueue.Add(c);
        }
        internal static void Disable(Component c)
        {
            if (!c.enabledCalled) return;
            c.enabledCalled = false;
            Messages.Call(c, "OnDisable");
        }
        internal static void ActivationChanged(GameObject g, bool active)
        {
            if (loadingScene) return;
            foreach (GameObject o in g.transform.Walk().ToList())
            {
                if (o != g && !o.activeSelf) continue;
                foreach (Component c in o.components.ToList())
                {
                    if (active) Wake(c);
                    else if (c.awoken)
                    {
                        Disable(c);
                        if (c is MonoBehaviour m) m.coroutines.Clear();
                    }
                }
            }
        }

        private static bool Runs(Component c)
        {
            return !c.destroyed && c.started && c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled);
        }

        public static void Frame()
        {
            Time.time += Step_;
            Input.NextFrame();
            RunStarts();
            Call("FixedUpdate");
            Physics.Simulate();
            RunStarts();
            // No LateUpdate is ever sent, whereas Unity calls LateUpdate on enabled behaviours
            // after Update and the coroutines that resume after it.
            Call("Update");
            foreach (Component c in live.ToList())
            {
                if (c.destroyed || !(c is MonoBehaviour m) || m.invokes.Count + m.coroutines.Count == 0) continue;
                foreach (Invocation i in m.invokes.ToList())
                {
                    if (i.at > Time.time + 1e-4f || !m.invokes.Contains(i)) continue;
                    if (i.rate > 0) i.at += i.rate; else m.invokes.Remove(i);
                    Messages.Call(m, i.method);
                }
                foreach (Coroutine co in m.coroutines.ToList())
                    if (!co.done && co.resumeAt <= Time.time + 1e-4f && (co.waitingFor == null || co.waitingFor.done)) Step(co);
                m.coroutines.RemoveAll(x => x.done);
            }
            Call("OnGUI");
            foreach (KeyValuePair<float, Object> d in timedDestroys.ToList())
                if (d.Key <= Time.time + 1e-4f) { timedDestroys.Remove(d); destroyQueue.Add(d.Value); }
            EndFrame();
        }

        /// <summary>Sends a per-frame message to every running component that has it.</summary>
        private static void Call(string message)
        {
            foreach (Component c in live.ToList()) if (Messages.Find(c.GetType(), message) != null && Runs(c)) Messages.Call(c, message);
        }

        private static void RunStarts()
        {
            while (startQueue.Count > 0)
            {
                Component c = startQueue[0];
                startQueue.RemoveAt(0);
                if (c.destroyed || c.started) continue;
                if (!c.gameObject.activeInHierarchy || (c is Behaviour b && !b.enabled)) continue;
                c.started = true;
                Messages.Call(c, "Start");
            }
        }

        /// <summary>Runs the end-of-frame work now: deferred destroys, then scene loads.</summary>
        public static void EndFrame()
        {
            while (destroyQueue.Count > 0)
            {
                Object o = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                DestroyNow(o);
            }
            List<Action> actions = endOfFrame.ToList();
            endOfFrame.Clear();
            foreach (Action a in actions) a();
        }

        internal static void DestroyNow(Object o)
        {
            if (o is null || o.destroyed) return;
            if (o is GameObject g)
            {
                foreach (GameObject x in g.transform.Walk().ToList())
                {
                    // OnDestroy is sent to every component, even one that was never awoken because
                    // its object was never active; Unity sends OnDestroy only to objects that were
                    // once active.
                    foreach (Component c in x.components.ToList()) { if (c.awoken && x.activeInHierarchy) Disable(c); Messages.Call(c, "OnDestroy"); }
                }
                Transform p = g.transform.parent;
                if (p != null) p.children.Remove(g.transform);
                foreach (GameObject x in g.transform.Walk().ToList())
                {
                    foreach (Component c in x.components) { c.destroyed = true; live.Remove(c); if (c is MonoBehaviour m) { m.coroutines.Clear(); m.invokes.Clear(); } }
                    x.destroyed = true;
                    objects.Remove(x);
                }
            }
            else if (o is Component c)
            {
                // Destroying a Transform is silently ignored here, whereas Unity refuses it and
                // logs an error.
                if (c is Transform) return;
                if (c.awoken) Disable(c);
                // As with whole objects above, OnDestroy goes out even when the component was
                // never awoken, unlike Unity.
                Messages.Call(c, "OnDestroy");
                c.destroyed = true;
                live.Remove(c);
                c.gameObject.components.Remove(c);
                if (c is MonoBehaviour m) { m.coroutines.Clear(); m.invokes.Clear(); }
            }
            else o.destroyed = true;
        }

        /// <summary>Advances a coroutine to its next yield.</summary>
        internal static void Step(Coroutine co)
        {
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (!more) { co.done = true; return; }
            object y = co.routine.Current;
            co.waitingFor = null;
            co.resumeAt = Time.time + Step_ / 2;
            if (y is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
            else if (y is Coroutine c) co.waitingFor = c;
            else if (y is IEnumerator e) co.waitingFor = co.owner.StartCoroutine(e);
        }

        internal static bool loadingScene;

        /// <summary>The host builds a scene between these two calls: objects and fields first, then Awake and OnEnable for all, in creation order.</summary>
        public static void BeginScene() { loadingScene = true; }
        public static void EndScene()
        {
            loadingScene = false;
            foreach (GameObject g in objects.ToList())
                if (!g.destroyed && g.activeInHierarchy) foreach (Component c in g.components.ToList()) Wake(c);
        }

        /// <summary>Clears everything (tests start each game afresh).</summary>
        public static void Reset()
        {
            foreach (GameObject g in objects.ToList()) if (g.transform.parent == null) DestroyNow(g);
            objects.Clear(); live.Clear(); destroyQueue.Clear(); timedDestroys.Clear(); startQueue.Clear(); endOfFrame.Clear();
            Time.time = 0;
        }

        public static IEnumerable<GameObject> Roots() { return objects.Where(g => !g.destroyed && g.transform.parent == null).ToList(); }
    }
}
