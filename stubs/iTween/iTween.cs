// Stand-in for iTween (the tweening library): MoveTo (along a path or to a position), ShakePosition
// and Stop, with the hashtable keys the game's scripts pass. A tween is a component on the moved
// object, run by simulated time; its callbacks are sent by name (SendMessage) to a GameObject.
// Paths are followed piecewise-linearly at even speed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeOutQuad, easeOutSine, easeInCirc }

    private enum Kind { Move, Shake }

    // Tweens not yet finished or stopped (entries whose object was destroyed compare equal to null).
    private static readonly List<iTween> s_Running = new List<iTween>();

    [NonSerialized] private Kind m_Kind;
    [NonSerialized] private Hashtable m_Args;      // keys in lower case
    [NonSerialized] private bool m_Begun;
    [NonSerialized] private bool m_Done;
    [NonSerialized] private float m_Elapsed;
    [NonSerialized] private bool m_Local;
    [NonSerialized] private Vector3[] m_Points;    // move: the polyline followed
    [NonSerialized] private float[] m_Lengths;     // move: length along the polyline up to each point
    [NonSerialized] private Vector3 m_Origin;      // shake: where the object rests
    [NonSerialized] private Vector3 m_Amount;      // shake: the largest offset per axis

    // Moves `target` over `time` seconds (default 1) after `delay` (default 0), along `path`
    // (Vector3[]; starting from where the object is unless `movetopath` is false) or to `position`,
    // eased by `easetype` (default linear), in local space if `islocal`. `orienttopath` turns it to
    // look `lookahead` (default 0.05) of the way ahead; `looktarget` (a Vector3) turns it to look
    // there. Sends `onstart` / `oncomplete` to `onstarttarget` / `oncompletetarget` (default the
    // moved object). Replaces a move running on it.
    public static void MoveTo(GameObject target, Hashtable args)
    {
        Hashtable a = Lower(args);
        StopRunning(target, Kind.Move);
        Launch(target, Kind.Move, a);
    }

    // Jiggles `target` by up to `x`, `y`, `z` for `time` seconds after `delay`,
    // less and less, then puts it back; in local space if `islocal`. Replaces a shake running on it.
    public static void ShakePosition(GameObject target, Hashtable args)
    {
        Hashtable a = Lower(args);
        StopRunning(target, Kind.Shake);
        Launch(target, Kind.Shake, a);
    }

    // Stops every tween on `target` where it is.
    public static void Stop(GameObject target)
    {
        foreach (iTween t in Running(target))
            t.Halt();
    }

    private static Hashtable Lower(Hashtable args)
    {
        Hashtable a = new Hashtable();
        if (args == null) return a;
        foreach (DictionaryEntry e in args)
            a[e.Key.ToString().ToLowerInvariant()] = e.Value;
        return a;
    }

    private static void Launch(GameObject target, Kind kind, Hashtable args)
    {
        iTween t = target.AddComponent<iTween>();
        t.m_Kind = kind;
        t.m_Args = args;
        s_Running.Add(t);
    }

    private static List<iTween> Running(GameObject target)
    {
        s_Running.RemoveAll(t => t == null);
        return s_Running.FindAll(t => t.gameObject == target);
    }

    private static void StopRunning(GameObject target, Kind kind)
    {
        foreach (iTween t in Running(target))
        {
            if (t.m_Kind != kind) continue;
            // A shake cut short puts the object back first, so shakes never add up.
            if (kind == Kind.Shake && t.m_Begun) t.SetPosition(t.m_Origin);
            t.Halt();
        }
    }

    private void Halt()
    {
        m_Done = true;
        s_Running.Remove(this);
        Destroy(this);
    }

    private void Update()
    {
        if (m_Done) return;
        if (m_Args == null)
        {
            // A copy made by Instantiate: it has nothing to do.
            m_Done = true;
            Destroy(this);
            return;
        }
        m_Elapsed += Time.deltaTime;
        float delay = GetFloat("delay", 0f);
        if (m_Elapsed < delay) return;
        if (!m_Begun)
        {
            Begin();
            if (m_Done || this == null) return;
        }
        float duration = GetFloat("time", 1f);
        float t = duration > 0f ? (m_Elapsed - delay) / duration : 1f;
        if (t < 1f)
        {
            Apply(t);
            return;
        }
        Apply(1f);
        if (m_Kind == Kind.Shake) SetPosition(m_Origin);
        Halt();
        Callback("oncomplete");
    }

    private void Begin()
    {
        m_Begun = true;
        m_Local = GetBool("islocal", false);
        Vector3 here = m_Local ? transform.localPosition : transform.position;
        if (m_Kind == Kind.Move)
        {
            List<Vector3> points = new List<Vector3>();
            Vector3[] path = m_Args["path"] as Vector3[];
            if (path != null)
            {
                if (GetBool("movetopath", true) || path.Length == 0) points.Add(here);
                points.AddRange(path);
            }
            else
            {
                points.Add(here);
                object p = m_Args["position"];
                if (p is Vector3) points.Add((Vector3)p);
            }
            m_Points = points.ToArray();
            m_Lengths = new float[m_Points.Length];
            for (int i = 1; i < m_Points.Length; i++)
                m_Lengths[i] = m_Lengths[i - 1] + (m_Points[i] - m_Points[i - 1]).magnitude;
        }
        else
        {
            m_Origin = here;
            m_Amount = new Vector3(GetFloat("x", 0f), GetFloat("y", 0f), GetFloat("z", 0f));
        }
        Callback("onstart");
    }

    private void Apply(float t)
    {
        if (m_Kind == Kind.Shake)
        {
            float left = 1f - t;
            Vector3 offset = new Vector3(
                UnityEngine.Random.Range(-m_Amount.x, m_Amount.x) * left,
                UnityEngine.Random.Range(-m_Amount.y, m_Amount.y) * left,
                UnityEngine.Random.Range(-m_Amount.z, m_Amount.z) * left);
            SetPosition(m_Origin + offset);
            return;
        }
        float u = Ease(t);
        Vector3 position = PointAt(u);
        SetPosition(position);
        if (GetBool("orienttopath", false))
        {
            Vector3 ahead = PointAt(Mathf.Clamp01(u + GetFloat("lookahead", 0.05f)));
            if (ahead != position) transform.LookAt(World(ahead));
        }
        object look = m_Args["looktarget"];
        if (look is Vector3) transform.LookAt((Vector3)look);
    }

    private float Ease(float t)
    {
        object e = m_Args["easetype"];
        EaseType ease = e is EaseType ? (EaseType)e : EaseType.linear;
        switch (ease)
        {
            case EaseType.easeOutQuad: return t * (2f - t);
            case EaseType.easeOutSine: return (float)Math.Sin(t * Math.PI / 2.0);
            case EaseType.easeInCirc: return 1f - (float)Math.Sqrt(Math.Max(0f, 1f - t * t));
            default: return t;
        }
    }

    // The point a fraction u of the way along the polyline, by length.
    private Vector3 PointAt(float u)
    {
        int n = m_Points.Length;
        float total = m_Lengths[n - 1];
        if (n == 1 || total <= 0f) return m_Points[n - 1];
        float s = u * total;
        for (int i = 1; i < n; i++)
        {
            if (s <= m_Lengths[i] || i == n - 1)
            {
                float segment = m_Lengths[i] - m_Lengths[i - 1];
                float f = segment > 0f ? (s - m_Lengths[i - 1]) / segment : 1f;
                return Vector3.Lerp(m_Points[i - 1], m_Points[i], f);
            }
        }
        return m_Points[n - 1];
    }

    private Vector3 World(Vector3 p)
    {
        return m_Local && transform.parent != null ? transform.parent.TransformPoint(p) : p;
    }

    private void SetPosition(Vector3 p)
    {
        if (m_Local) transform.localPosition = p;
        else transform.position = p;
    }

    private void Callback(string key)
    {
        string method = m_Args[key] as string;
        if (string.IsNullOrEmpty(method)) return;
        object t = m_Args[key + "target"];
        GameObject target = t != null ? t as GameObject : gameObject;
        if (target == null) return; // gone
        target.SendMessage(method, SendMessageOptions.DontRequireReceiver);
    }

    private float GetFloat(string key, float fallback)
    {
        object v = m_Args[key];
        return v == null ? fallback : Convert.ToSingle(v, CultureInfo.InvariantCulture);
    }

    private bool GetBool(string key, bool fallback)
    {
        object v = m_Args[key];
        return v is bool ? (bool)v : fallback;
    }
}
