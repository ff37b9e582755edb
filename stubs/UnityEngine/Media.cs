// Stand-in for UnityEngine's sound, animation and rendering types (AudioSource, AudioClip, Animator,
// RuntimeAnimatorController, TextMesh, Renderer, SpriteRenderer, MeshRenderer, MeshFilter, Mesh,
// Material, Shader, Texture, Texture2D, Sprite): plain values, simulated time, nothing drawn or heard.
// Only what the game's scripts use, plus blank placeholder constructors for missing assets and the
// start's hook for animation-clip events (Animator.AddStateEvent).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // A blank clip: every clip lasts one second.
    public class AudioClip : Object
    {
        private AudioClip() { }

        public float length { get { return 1f; } }
    }

    public class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip m_Clip;
        [SerializeField] private float m_Volume = 1f;
        [SerializeField] private bool m_Loop;

        [NonSerialized] private bool m_Playing;
        [NonSerialized] private bool m_Paused;
        [NonSerialized] private float m_Remaining;
        [NonSerialized] private List<float> m_OneShots = new List<float>();

        public AudioClip clip
        {
            get { return m_Clip; }
            set { m_Clip = value; }
        }

        public float volume
        {
            get { return m_Volume; }
            set { m_Volume = Mathf.Clamp01(value); }
        }

        public bool loop
        {
            get { return m_Loop; }
            set { m_Loop = value; }
        }

        public bool isPlaying
        {
            get { return (m_Playing && !m_Paused) || m_OneShots.Count > 0; }
        }

        // Plays clip from its start; without a clip nothing plays.
        public void Play()
        {
            if (m_Clip == null) return;
            m_Playing = true;
            m_Paused = false;
            m_Remaining = m_Clip.length;
        }

        // Plays the given clip once over whatever this source plays; clip and loop are not touched.
        public void PlayOneShot(AudioClip clip)
        {
            if (clip == null) return;
            m_OneShots.Add(clip.length);
        }

        public void Pause()
        {
            if (m_Playing) m_Paused = true;
        }

        public void Stop()
        {
            m_Playing = false;
            m_Paused = false;
            m_OneShots.Clear();
        }

        private void Update()
        {
            float dt = Time.deltaTime;
            for (int i = m_OneShots.Count - 1; i >= 0; i--)
            {
                m_OneShots[i] -= dt;
                if (m_OneShots[i] <= 0f) m_OneShots.RemoveAt(i);
            }
            if (m_Playing && !m_Paused)
            {
                m_Remaining -= dt;
                if (m_Remaining <= 0f)
                {
                    if (m_Loop && m_Clip != null) m_Remaining += m_Clip.length;
                    else m_Playing = false;
                }
            }
        }

        private void OnDisable()
        {
            Stop();
        }
    }

    public class RuntimeAnimatorController : Object
    {
        private RuntimeAnimatorController() { }
    }

    public class Animator : Behaviour
    {
        private sealed class StateEvent
        {
            public string state;
            public string method;
            public float delay;
        }

        private sealed class PendingEvent
        {
            public int layer;
            public string method;
            public float remaining;
        }

        // What the missing animation clips would call: state name -> methods and their times.
        private static readonly List<StateEvent> s_StateEvents = new List<StateEvent>();

        // When state `state` is played on any Animator, `method` is sent (SendMessage, no receiver
        // required) to that Animator's GameObject `delay` seconds later, unless the layer plays
        // another state first. Registering the same state and method again replaces the delay.
        public static void AddStateEvent(string state, string method, float delay)
        {
            foreach (StateEvent e in s_StateEvents)
            {
                if (e.state == state && e.method == method)
                {
                    e.delay = delay;
                    return;
                }
            }
            s_StateEvents.Add(new StateEvent { state = state, method = method, delay = delay });
        }

        [SerializeField] private RuntimeAnimatorController m_Controller;

        [NonSerialized] private Dictionary<int, string> m_States = new Dictionary<int, string>();
        [NonSerialized] private List<PendingEvent> m_Pending = new List<PendingEvent>();

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return m_Controller; }
            set { m_Controller = value; }
        }

        // Starts state `stateName` on `layer`. An Animator that is disabled or on an inactive
        // object plays nothing.
        public void Play(string stateName, int layer, float normalizedTime)
        {
            if (!enabled || !gameObject.activeInHierarchy) return;
            if (layer < 0) layer = 0;
            m_States[layer] = stateName;
            m_Pending.RemoveAll(p => p.layer == layer);
            foreach (StateEvent e in s_StateEvents)
            {
                if (e.state == stateName)
                    m_Pending.Add(new PendingEvent { layer = layer, method = e.method, remaining = e.delay });
            }
        }

        // Stand-in only (for the start and tests): the state last played on `layer`, or null.
        public string GetPlayedState(int layer)
        {
            string state;
            return m_States.TryGetValue(layer, out state) ? state : null;
        }

        private void Update()
        {
            if (m_Pending.Count == 0) return;
            float dt = Time.deltaTime;
            List<PendingEvent> due = null;
            foreach (PendingEvent p in m_Pending)
            {
                p.remaining -= dt;
                if (p.remaining <= 0f)
                {
                    if (due == null) due = new List<PendingEvent>();
                    due.Add(p);
                }
            }
            if (due == null) return;
            foreach (PendingEvent p in due)
            {
                if (!m_Pending.Remove(p)) continue; // a state played by an earlier event replaced it
                gameObject.SendMessage(p.method, SendMessageOptions.DontRequireReceiver);
                if (this == null || !enabled || !gameObject.activeInHierarchy) break;
            }
        }

        // Disabling an Animator drops its states; it starts afresh when enabled again.
        private void OnDisable()
        {
            m_States.Clear();
            m_Pending.Clear();
        }
    }

    public class TextMesh : Component
    {
        [SerializeField] private string m_Text = string.Empty;
        [SerializeField] private Color m_Color = new Color(1f, 1f, 1f, 1f);

        public string text
        {
            get { return m_Text; }
            set { m_Text = value; }
        }

        public Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }
    }

    public class Shader : Object
    {
        private static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

        private Shader() { }

        // A blank shader of that name (the same one each time).
        public static Shader Find(string name)
        {
            Shader shader;
            if (!s_Shaders.TryGetValue(name, out shader))
            {
                shader = new Shader();
                shader.name = name;
                s_Shaders.Add(name, shader);
            }
            return shader;
        }
    }

    public class Material : Object
    {
        private Shader m_Shader;
        private Texture m_MainTexture;
        private Dictionary<string, float> m_Floats = new Dictionary<string, float>();

        // A blank material (placeholder for a missing asset).
        internal Material() { }

        public Material(Shader shader)
        {
            m_Shader = shader;
        }

        // A copy with its own values.
        internal Material(Material source)
        {
            m_Shader = source.m_Shader;
            m_MainTexture = source.m_MainTexture;
            m_Floats = new Dictionary<string, float>(source.m_Floats);
            name = source.name;
        }

        public Texture mainTexture
        {
            get { return m_MainTexture; }
            set { m_MainTexture = value; }
        }

        public void SetFloat(string name, float value) { m_Floats[name] = value; }

        public float GetFloat(string name)
        {
            float value;
            return m_Floats.TryGetValue(name, out value) ? value : 0f;
        }
    }

    public class Texture : Object
    {
        private int m_Width;
        private int m_Height;

        protected Texture(int width, int height)
        {
            m_Width = width;
            m_Height = height;
        }

        public int width { get { return m_Width; } }
        public int height { get { return m_Height; } }
    }

    public class Texture2D : Texture
    {
        // A blank texture (placeholder for a missing asset).
        private Texture2D() : base(1, 1) { }

        public Texture2D(int width, int height) : base(width, height) { }
    }

    // A blank sprite (the art is missing); only its name tells which one it is.
    public class Sprite : Object
    {
        private Sprite() { }
    }

    public class Mesh : Object
    {
        private Vector3[] m_Vertices = new Vector3[0];

        public Mesh() { }

        public Vector3[] vertices
        {
            get { return (Vector3[])m_Vertices.Clone(); }
            set { m_Vertices = value != null ? (Vector3[])value.Clone() : new Vector3[0]; }
        }
    }

    public class MeshFilter : Component
    {
        [SerializeField] private Mesh m_Mesh;

        public Mesh mesh
        {
            get { return m_Mesh; }
            set { m_Mesh = value; }
        }
    }

    public class Renderer : Component
    {
        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private Material[] m_Materials = new Material[0];
        [NonSerialized] private bool m_OwnMaterial;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        // This renderer's own material: the first time, a copy of the shared one (or a blank one).
        public Material material
        {
            get
            {
                if (!m_OwnMaterial)
                {
                    Material[] own = m_Materials != null && m_Materials.Length > 0 ? (Material[])m_Materials.Clone() : new Material[1];
                    own[0] = own[0] != null ? new Material(own[0]) : new Material();
                    m_Materials = own;
                    m_OwnMaterial = true;
                }
                return m_Materials[0];
            }
        }

        public Material[] materials
        {
            get { return m_Materials != null ? (Material[])m_Materials.Clone() : new Material[0]; }
            set
            {
                m_Materials = value != null ? (Material[])value.Clone() : new Material[0];
                m_OwnMaterial = false;
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
    }
}
