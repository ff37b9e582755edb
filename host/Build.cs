// The host's scene-building helpers: objects, UI objects, inspector-wired buttons, and the plain
// filling of every inspector field that a scene file would have set and the builder leaves null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml;
using UnityEngine;
using UnityEngine.UI;

public static class Build
{
    /// <summary>A scene object (or a prefab's, in asset mode) with the given components.</summary>
    public static GameObject Obj(string name, Transform parent, params Type[] components)
    {
        GameObject g = new GameObject(name);
        if (parent != null) g.transform.SetParent(parent, false);
        foreach (Type t in components) g.AddComponent(t);
        return g;
    }

    /// <summary>A UI object (RectTransform) with the given components.</summary>
    public static GameObject UI(string name, Transform parent, params Type[] components)
    {
        GameObject g = new GameObject(name, typeof(RectTransform));
        if (parent != null) g.transform.SetParent(parent, false);
        foreach (Type t in components) g.AddComponent(t);
        return g;
    }

    public static T Add<T>(string name, Transform parent) where T : Component { return UI(name, parent, typeof(T)).GetComponent<T>(); }

    /// <summary>A Text with a starting text.</summary>
    public static Text Label(string name, Transform parent, string text = "")
    {
        Text t = Add<Text>(name, parent);
        t.text = text;
        return t;
    }

    /// <summary>A Button (with its Image) whose click the inspector wired to <paramref name="method"/> of <paramref name="target"/>.</summary>
    public static Button Button(string name, Transform parent, UnityEngine.Object target = null, string method = null)
    {
        GameObject g = UI(name, parent, typeof(Image), typeof(Button));
        Button b = g.GetComponent<Button>();
        if (target != null) b.onClick.AddPersistentListener(target, method);
        return b;
    }

    public static void Wire(Button b, UnityEngine.Object target, string method) { b.onClick.AddPersistentListener(target, method); }

    /// <summary>Sets the field named <paramref name="field"/> (of any access) of <paramref name="target"/>, as the scene file would.</summary>
    public static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }

    /// <summary>The rows of a data table under Resources/Xml.</summary>
    public static IEnumerable<XmlElement> Rows(string table)
    {
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(Resources.Load<TextAsset>("Xml/" + table).text);
        foreach (XmlNode n in doc.SelectSingleNode("root").ChildNodes) if (n is XmlElement e) yield return e;
    }

    private static bool IsGameType(Type t) { return t.Assembly == typeof(PlayerDataManager).Assembly; }

    private static IEnumerable<FieldInfo> InspectorFields(Type type)
    {
        for (Type t = type; t != null && IsGameType(t); t = t.BaseType)
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsNotSerialized && !f.IsInitOnly) yield return f;
    }

    /// <summary>Fills the inspector fields left null under <paramref name="roots"/>: lists empty, a game
    /// component with the scene's one instance of it, other objects with a child named after the field
    /// carrying the needed component, assets with a blank placeholder.</summary>
    public static void Fill(params GameObject[] roots)
    {
        List<MonoBehaviour> all = roots.SelectMany(r => r.GetComponentsInChildren<MonoBehaviour>(true)).ToList();
        Queue<MonoBehaviour> todo = new Queue<MonoBehaviour>(all.Where(m => IsGameType(m.GetType())));
        while (todo.Count > 0)
        {
            MonoBehaviour m = todo.Dequeue();
            foreach (FieldInfo f in InspectorFields(m.GetType()))
            {
                Type ft = f.FieldType;
                object v = f.GetValue(m);
                if (v is UnityEngine.Object uo ? uo : v != null) continue;
                if (ft.IsArray && ft.GetElementType() != null) { f.SetValue(m, Array.CreateInstance(ft.GetElementType(), 0)); continue; }
                if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) { f.SetValue(m, Activator.CreateInstance(ft)); continue; }
                if (!typeof(UnityEngine.Object).IsAssignableFrom(ft)) continue;
                if (ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft))
                {
                    if (IsGameType(ft))
                    {
                        List<MonoBehaviour> found = all.Where(x => ft.IsInstanceOfType(x)).ToList();
                        if (found.Count == 1) { f.SetValue(m, found[0]); continue; }
                    }
                    bool ui = m.transform is RectTransform;
                    GameObject c = ui ? UI(f.Name, m.transform) : Obj(f.Name, m.transform);
                    if (ft == typeof(GameObject)) { f.SetValue(m, c); continue; }
                    if (ft == typeof(RectTransform) && !ui) { c.transform.SetParent(null); UnityEngine.Object.DestroyImmediate(c); c = UI(f.Name, m.transform); }
                    Component comp = ft == typeof(Transform) || ft == typeof(RectTransform) ? c.transform : c.GetComponent(ft) ?? c.AddComponent(ft);
                    if (comp is Button && c.GetComponent<Image>() == null) c.AddComponent<Image>();
                    f.SetValue(m, comp);
                    if (comp is MonoBehaviour nm && IsGameType(nm.GetType())) { all.Add(nm); todo.Enqueue(nm); }
                    continue;
                }
                if (!ft.IsAbstract) f.SetValue(m, Resources.Load(f.Name, ft));
            }
        }
    }
}
