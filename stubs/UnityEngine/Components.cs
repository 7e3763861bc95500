// Stand-in for Unity's built-in components and assets (Camera, AudioSource, Animator, renderers,
// sprites, particles, Texture2D) and for the Android JNI bridge. Not Unity: state only, no rendering
// and no sound; Animator clips run over simulated time and send their events to the object's
// scripts; Android calls are reported on the console.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;

        /// <summary>
        /// Any object tagged MainCamera that has a Camera is returned, whether it is enabled or
        /// not; Unity's Camera.main returns only an enabled camera with that tag.
        /// </summary>
        public static Camera main { get { return GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>(); } }

        /// <summary>Orthographic: the screen maps onto 2 x orthographicSize world units high, centred on the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            // The camera is always treated as orthographic here, whereas Unity uses the camera's
            // actual projection.
            float h = orthographicSize * 2f, w = h * Screen.width / Screen.height;
            var c = transform.position;
            return new Vector3(c.x + (p.x / Screen.width - 0.5f) * w, c.y + (p.y / Screen.height - 0.5f) * h, p.z);
        }
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1f;
    }

    /// <summary>Plays a named clip: music loops; a clip with a length stops after it.</summary>
    public class AudioSource : Behaviour
    {
        private float m_left;

        public string clip { get; set; }
        public float length { get; set; }
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; m_left = length; }
        public void Stop() { isPlaying = false; }

        internal void Advance(float dt)
        {
            if (isPlaying && length > 0 && (m_left -= dt) <= 0) isPlaying = false;
        }
    }

    /// <summary>
    /// Clips given by the host (name, length, events). A clip starts on the trigger or state of its
    /// name, or on enable when it is the default clip; it runs scaled by speed and calls each event's
    /// method on the object's scripts.
    /// </summary>
    public class Animator : Behaviour
    {
        private sealed class Clip
        {
            public string name;
            public float length;
            public KeyValuePair<float, string>[] events;
        }

        private Dictionary<int, Clip> m_clips = new Dictionary<int, Clip>();
        private HashSet<int> m_triggers = new HashSet<int>();
        private Clip m_playing;
        private float m_time;

        public float speed { get; set; } = 1f;
        public string defaultClip { get; set; }

        public void AddClip(string name, float length, params KeyValuePair<float, string>[] events)
        {
            m_clips[StringToHash(name)] = new Clip { name = name, length = length, events = events };
        }

        /// <summary>FNV-1a, so a name hashes the same in every run.</summary>
        public static int StringToHash(string name)
        {
            unchecked
            {
                uint h = 2166136261;
                foreach (char ch in name) h = (h ^ ch) * 16777619;
                return (int)h;
            }
        }

        /// <summary>
        /// A trigger that names a known clip starts that clip at once instead of being stored;
        /// Unity only sets a trigger parameter, which the controller's transitions then consume.
        /// </summary>
        public void SetTrigger(int id)
        {
            if (m_clips.TryGetValue(id, out var clip)) Begin(clip);
            else m_triggers.Add(id);
        }

        public void ResetTrigger(int id) { m_triggers.Remove(id); }

        public bool GetBool(int id)
        {
            // True while a trigger of that id is still stored or a clip of that name is playing,
            // whereas Unity's GetBool returns the value of a bool parameter.
            return m_triggers.Contains(id) || m_playing != null && StringToHash(m_playing.name) == id;
        }

        public void Play(string stateName, int layer = -1)
        {
            if (m_clips.TryGetValue(StringToHash(stateName), out var clip)) Begin(clip);
        }

        private void Begin(Clip clip)
        {
            m_playing = clip;
            m_time = 0;
            Advance(0);
        }

        internal void Advance(float dt)
        {
            var clip = m_playing;
            if (clip == null) return;
            float from = m_time;
            m_time += dt * speed;
            foreach (var e in clip.events)
                if (dt == 0 ? e.Key == 0 : e.Key > from && e.Key <= m_time)
                {
                    if (m_playing != clip) return;
                    gameObject.SendMessage(e.Value);
                }
            if (m_playing == clip && m_time >= clip.length) m_playing = null;
        }

        internal override bool Message(string message, object arg)
        {
            if (message == "OnEnable" && defaultClip != null) Play(defaultClip);
            else if (message == "OnDisable") m_playing = null;
            return false;
        }

        internal override Component CloneFor(GameObject owner)
        {
            var a = (Animator)base.CloneFor(owner);
            a.m_triggers = new HashSet<int>();
            a.m_playing = null;
            return a;
        }
    }

    public class Sprite : Object
    {
        public Bounds bounds { get; set; } = new Bounds(Vector3.zero, Vector3.one);
    }

    public class Material : Object { }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material material { get; set; }

        public Bounds bounds
        {
            get
            {
                // The box is centred on the transform's position and sized only from the sprite
                // and lossyScale, so any offset of the sprite and any rotation are ignored, unlike
                // Unity's renderer bounds.
                var size = (this as SpriteRenderer)?.sprite?.bounds.size ?? Vector3.one;
                return new Bounds(transform.position, Vector3.Scale(size, transform.lossyScale));
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipY { get; set; }
    }

    public class ParticleSystemRenderer : Renderer { }

    public class ParticleSystem : Component
    {
        /// <summary>Like Unity's module: a copy still changes the system it came from.</summary>
        public struct EmissionModule
        {
            private readonly ParticleSystem m_system;
            internal EmissionModule(ParticleSystem system) { m_system = system; }
            public bool enabled { get { return m_system.m_emitting; } set { m_system.m_emitting = value; } }
        }

        private bool m_emitting = true;

        public EmissionModule emission { get { return new EmissionModule(this); } }
        public float duration { get; set; } = 0.5f;
        public float gravityModifier { get; set; } = 1f;
    }

    /// <summary>A blank image: ReadPixels has no renderer to read, EncodeToPNG writes a valid black PNG.</summary>
    public class Texture2D : Object
    {
        private readonly int m_width, m_height;

        public Texture2D(int width, int height, TextureFormat format, bool mipChain) { m_width = width; m_height = height; }

        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }

        public byte[] EncodeToPNG()
        {
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            var header = new MemoryStream();
            WriteInt(header, m_width);
            WriteInt(header, m_height);
            header.Write(new byte[] { 8, 2, 0, 0, 0 }, 0, 5);
            Chunk(png, "IHDR", header.ToArray());
            var data = new MemoryStream();
            using (var z = new ZLibStream(data, CompressionLevel.Fastest, true))
            {
                var row = new byte[1 + m_width * 3];
                for (int y = 0; y < m_height; y++) z.Write(row, 0, row.Length);
            }
            Chunk(png, "IDAT", data.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static void WriteInt(Stream s, int v)
        {
            s.Write(new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }, 0, 4);
        }

        private static void Chunk(Stream s, string type, byte[] data)
        {
            WriteInt(s, data.Length);
            var body = System.Text.Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            s.Write(body, 0, body.Length);
            uint crc = 0xFFFFFFFF;
            foreach (var b in body)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            WriteInt(s, (int)~crc);
        }
    }

    /// <summary>A Java object on the device, reported on the console; an intent keeps its action, type and extras.</summary>
    public class AndroidJavaObject
    {
        protected readonly string m_className;
        private readonly Dictionary<string, object> m_extras = new Dictionary<string, object>();
        private string m_action, m_type, m_value;

        public AndroidJavaObject(string className, params object[] args)
        {
            m_className = className;
            m_value = args.Length > 0 && args[0] != null ? Convert.ToString(args[0]) : null;
        }

        public void Call(string methodName, params object[] args) { Call<AndroidJavaObject>(methodName, args); }

        public T Call<T>(string methodName, params object[] args)
        {
            // No Java code runs: only setAction, setType and putExtra are recorded, startActivity
            // prints the intent, and the object itself is returned as the result, where Unity
            // returns whatever the Java method gives.
            Console.WriteLine("[Device] " + m_className + "." + methodName + "(" + string.Join(", ", args) + ")");
            switch (methodName)
            {
                case "setAction": m_action = (string)args[0]; break;
                case "setType": m_type = (string)args[0]; break;
                case "putExtra": m_extras[(string)args[0]] = args[1]; break;
                case "startActivity":
                    var intent = (AndroidJavaObject)args[0];
                    intent = intent.m_extras.TryGetValue("android.intent.extra.INTENT", out var inner) ? (AndroidJavaObject)inner : intent;
                    Console.WriteLine("[Device] share intent: action=" + intent.m_action + ", type=" + intent.m_type
                        + string.Concat(intent.m_extras.Select(e => ", " + e.Key.Substring(e.Key.LastIndexOf('.') + 1).ToLowerInvariant() + "=" + e.Value)));
                    break;
            }
            return (T)(object)this;
        }

        public T GetStatic<T>(string fieldName)
        {
            // Field values are built from the field's name rather than read from Java, and a
            // request for any type other than string gives a new Activity object.
            if (typeof(T) == typeof(string))
                return (T)(object)(fieldName.StartsWith("ACTION_") ? "android.intent.action." + fieldName.Substring(7)
                    : "android.intent.extra." + fieldName.Substring(6));
            return (T)(object)new AndroidJavaObject("android.app.Activity");
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            Console.WriteLine("[Device] " + m_className + "." + methodName + "(" + string.Join(", ", args) + ")");
            var result = new AndroidJavaObject(m_className, args.Length > 0 ? args[0] : null);
            if (methodName == "createChooser") result.m_extras["android.intent.extra.INTENT"] = args[0];
            return (T)(object)result;
        }

        public override string ToString() { return m_value ?? m_className; }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
