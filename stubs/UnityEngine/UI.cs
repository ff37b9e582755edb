// Stand-in for Unity's UI package (UnityEngine.UI: Graphic, Text, Image, Button, Slider, Scrollbar;
// UnityEngine.Canvas), UnityEngine.Events (UnityAction, UnityEvent with inspector-wired listeners)
// and UnityEngine.EventSystems (EventSystem, PointerEventData, RaycastResult): only what the game's
// scripts use, plus AddPersistentListener for the start's inspector wiring. No layout, no drawing.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    // Holds the inspector-wired ("persistent") listeners: a target object and a method name,
    // called by reflection. Instantiate copies these, with targets mapped to the copies.
    public abstract class UnityEventBase : IInstantiateCopy
    {
        private sealed class PersistentCall
        {
            public Object target;
            public string methodName;
        }

        private List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        // Wires `methodName` (any access level) of `target`, as the inspector would. If the method
        // takes one parameter it receives the event's argument.
        public void AddPersistentListener(Object target, string methodName)
        {
            if ((object)target == null) throw new ArgumentNullException("target");
            if (string.IsNullOrEmpty(methodName)) throw new ArgumentException("method name is empty", "methodName");
            m_PersistentCalls.Add(new PersistentCall { target = target, methodName = methodName });
        }

        object IInstantiateCopy.CopyFor(Func<Object, Object> map)
        {
            UnityEventBase copy = (UnityEventBase)Activator.CreateInstance(GetType());
            foreach (PersistentCall call in m_PersistentCalls)
            {
                Object mapped = map != null ? map(call.target) : call.target;
                copy.m_PersistentCalls.Add(new PersistentCall { target = mapped, methodName = call.methodName });
            }
            return copy;
        }

        protected void InvokePersistent(bool hasArgument, object argument, Type argumentType)
        {
            foreach (PersistentCall call in m_PersistentCalls.ToArray())
            {
                if (call.target == null) continue; // destroyed
                MethodInfo method = FindMethod(call.target.GetType(), call.methodName, hasArgument ? argumentType : null);
                if (method == null)
                {
                    Debug.LogError("UnityEvent: no method " + call.methodName + " on " + call.target.GetType().Name);
                    continue;
                }
                object[] args = method.GetParameters().Length == 1 ? new object[] { argument } : null;
                try
                {
                    method.Invoke(call.target, args);
                }
                catch (TargetInvocationException e)
                {
                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
            }
        }

        // A method of that name taking the argument's type, else one taking nothing; searched up
        // the class chain, any access level.
        private static MethodInfo FindMethod(Type type, string name, Type argumentType)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            MethodInfo noArgs = null;
            for (Type t = type; t != null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(flags))
                {
                    if (m.Name != name) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (argumentType != null && ps.Length == 1 && ps[0].ParameterType.IsAssignableFrom(argumentType))
                        return m;
                    if (ps.Length == 0 && noArgs == null)
                        noArgs = m;
                }
            }
            return noArgs;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        private readonly List<UnityAction> m_Calls = new List<UnityAction>();

        public void AddListener(UnityAction call) { m_Calls.Add(call); }

        // Inspector-wired listeners first, then those added by code.
        public void Invoke()
        {
            InvokePersistent(false, null, null);
            foreach (UnityAction call in m_Calls.ToArray())
                call();
        }
    }

    // (The scripts add no listeners to these by code; only inspector-wired ones.)
    public class UnityEvent<T0> : UnityEventBase
    {
        public void Invoke(T0 arg0)
        {
            InvokePersistent(true, arg0, typeof(T0));
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        private static readonly List<EventSystem> s_EventSystems = new List<EventSystem>();

        // The first enabled EventSystem.
        public static EventSystem current
        {
            get
            {
                s_EventSystems.RemoveAll(e => e == null);
                return s_EventSystems.Count > 0 ? s_EventSystems[0] : null;
            }
        }

        // The object last pressed (the start sets it when it presses a button).
        [NonSerialized] private GameObject m_CurrentSelected;
        public GameObject currentSelectedGameObject
        {
            get { return m_CurrentSelected; }
            set { m_CurrentSelected = value; }
        }

        private void OnEnable()
        {
            if (!s_EventSystems.Contains(this)) s_EventSystems.Add(this);
        }

        private void OnDisable()
        {
            s_EventSystems.Remove(this);
        }

        // There is no UI layout here, so nothing is ever under the pointer.
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
        }
    }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem) { }

        public Vector2 position { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }
}

namespace UnityEngine
{
    public class Canvas : Behaviour
    {
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public abstract class Graphic : Behaviour
    {
        [SerializeField] private Color m_Color = new Color(1f, 1f, 1f, 1f);

        // Enabled and on an object active in the hierarchy.
        public bool IsActive()
        {
            return enabled && gameObject.activeInHierarchy;
        }

        public Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }
    }

    public class Text : Graphic
    {
        [SerializeField] private string m_Text = string.Empty;

        public string text
        {
            get { return m_Text; }
            set { m_Text = value ?? string.Empty; }
        }
    }

    public class Image : Graphic
    {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private float m_FillAmount = 1f;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }
    }

    public abstract class Selectable : Behaviour
    {
        [SerializeField] private bool m_Interactable = true;

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        // The Image on the same object (the usual target graphic).
        public Image image
        {
            get { return GetComponent<Image>(); }
        }
    }

    public class Button : Selectable
    {
        [SerializeField] private UnityEvent m_OnClick = new UnityEvent();

        public UnityEvent onClick
        {
            get { return m_OnClick; }
        }
    }

    public class Slider : Selectable
    {
        [SerializeField] private float m_Value;
        [SerializeField] private UnityEvent<float> m_OnValueChanged = new UnityEvent<float>();

        public UnityEvent<float> onValueChanged
        {
            get { return m_OnValueChanged; }
        }

        // Kept in [0, 1]; a change fires onValueChanged.
        public float value
        {
            get { return m_Value; }
            set
            {
                float v = Mathf.Clamp01(value);
                if (v == m_Value) return;
                m_Value = v;
                m_OnValueChanged.Invoke(v);
            }
        }
    }

    public class Scrollbar : Selectable
    {
        [SerializeField] private float m_Value;

        public float value
        {
            get { return m_Value; }
            set { m_Value = Mathf.Clamp01(value); }
        }
    }
}
