// Stand-in for the Unity engine's object model: UnityEngine.Object (with its fake null),
// GameObject, Component, Behaviour, MonoBehaviour and Transform. Not Unity: a plain runtime that
// lets the game's scripts run; the player loop that drives them is in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool m_destroyed;
        private string m_name = string.Empty;

        public virtual string name { get { return m_name; } set { m_name = value; } }

        internal virtual bool IsDead { get { return m_destroyed; } }

        private static bool IsNull(Object o) { return o is null || o.IsDead; }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }

        public override int GetHashCode() { return base.GetHashCode(); }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static void Destroy(Object obj, float t = 0f) { Engine.Destroy(obj, t); }

        public static void DontDestroyOnLoad(Object obj)
        {
            var go = obj as GameObject ?? (obj as Component)?.gameObject;
            // Marks the root of the object's hierarchy persistent even when called on a child,
            // unlike Unity, which only keeps root objects and warns instead when given a child.
            if (go != null) go.transform.root.gameObject.m_persistent = true;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            var go = original as GameObject ?? (original as Component)?.gameObject;
            var map = new Dictionary<Object, Object>();
            Engine.Clone(go, map);
            return (T)map[original];
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

        public static Object FindObjectOfType(Type type)
        {
            foreach (var go in Engine.ActiveObjects())
            {
                if (type.IsInstanceOfType(go)) return go;
                foreach (var c in go.m_components)
                    if (type.IsInstanceOfType(c)) return c;
            }
            return null;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_active = true;
        internal bool m_persistent;
        internal Transform m_transform;

        /// <summary>
        /// Any string is accepted as a tag here, while Unity throws when the tag is not defined in
        /// its tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }

        /// <summary>A new object; a RectTransform among the types takes the Transform's place.</summary>
        public GameObject(string name = "GameObject", params Type[] components)
        {
            this.name = name;
            var rect = components.Contains(typeof(RectTransform));
            Attach(rect ? new RectTransform() : new Transform());
            Engine.Register(this);
            foreach (var t in components)
                if (t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
        }

        internal GameObject(string name, bool bare) { this.name = name; }

        internal void Attach(Component c)
        {
            c.m_gameObject = this;
            if (c is Transform t) m_transform = t;
            m_components.Add(c);
        }

        public Transform transform { get { return m_transform; } }
        public bool activeSelf { get { return m_active; } }
        public bool activeInHierarchy
        {
            get { return m_active && !m_destroyed && (m_transform.parent == null || m_transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (m_active == value) return;
            bool was = activeInHierarchy;
            m_active = value;
            if (was != activeInHierarchy) Engine.ActivityChanged(this, !was);
        }

        public bool CompareTag(string t) { return tag == t; }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            // A RequireComponent attribute on the type is ignored in this stub, unlike Unity,
            // which first adds the components it names.
            var c = (Component)Activator.CreateInstance(type);
            Attach(c);
            Engine.ComponentAdded(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in m_components) if (c is T t) return t;
            return default(T);
        }

        public T[] GetComponents<T>() { return m_components.OfType<T>().ToArray(); }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return Engine.Hierarchy(this).Where(g => includeInactive || g.activeInHierarchy)
                .SelectMany(g => g.m_components.OfType<T>()).ToArray();
        }

        /// <summary>Calls the named method on every script of this object, as Unity's SendMessage.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            bool received = false;
            foreach (var b in m_components.OfType<MonoBehaviour>().ToList())
                received |= Engine.Invoke(b, methodName, value, true);
            if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // An unknown tag gives null here, and an empty array from FindGameObjectsWithTag,
            // unlike Unity, which throws for a tag that is not defined.
            return Engine.ActiveObjects().FirstOrDefault(g => g.tag == tag);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.ActiveObjects().Where(g => g.tag == tag).ToArray();
        }
    }

    public class Component : Object
    {
        internal GameObject m_gameObject;

        public GameObject gameObject { get { return m_gameObject; } }
        public Transform transform { get { return m_gameObject.transform; } }
        public override string name { get { return m_gameObject.name; } set { m_gameObject.name = value; } }

        internal override bool IsDead { get { return m_destroyed || m_gameObject == null || m_gameObject.m_destroyed; } }

        public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return m_gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return m_gameObject.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return m_gameObject.GetComponentsInChildren<T>(includeInactive); }
        public bool CompareTag(string t) { return m_gameObject.CompareTag(t); }

        /// <summary>A copy for a cloned object; Instantiate remaps its references afterwards.</summary>
        internal virtual Component CloneFor(GameObject owner)
        {
            var c = (Component)MemberwiseClone();
            c.m_gameObject = owner;
            return c;
        }

        /// <summary>Engine messages (Awake, Update, OnEnable...) for this component.</summary>
        internal virtual bool Message(string message, object arg) { return false; }
    }

    public class Behaviour : Component
    {
        internal bool m_awoken, m_started, m_enabledCalled;

        internal override Component CloneFor(GameObject owner)
        {
            var c = (Behaviour)base.CloneFor(owner);
            c.m_awoken = c.m_started = c.m_enabledCalled = false;
            return c;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }

        public void StopAllCoroutines() { Engine.StopCoroutines(this); }

        /// <summary>Scripts copy only their public (serialized) fields, as a prefab would.</summary>
        internal override Component CloneFor(GameObject owner)
        {
            var c = (MonoBehaviour)Activator.CreateInstance(GetType());
            // Private fields marked SerializeField are not copied, unlike Unity, and SetValue
            // copies a public array or list by reference, so the clone shares it, where Unity's
            // Instantiate gives the clone its own copy.
            foreach (var f in GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public))
                f.SetValue(c, f.GetValue(this));
            c.m_gameObject = owner;
            return c;
        }

        internal override bool Message(string message, object arg) { return Engine.Invoke(this, message, arg, false); }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        /// <summary>
        /// Rotation is stored per transform and never combined with a parent's, so it serves as
        /// both world and local rotation, unlike Unity.
        /// </summary>
        public Quaternion rotation { get; set; } = Quaternion.identity;

        public Vector3 lossyScale { get { return m_parent == null ? localScale : Vector3.Scale(m_parent.lossyScale, localScale); } }

        public Vector3 position
        {
            // The parent's rotation is ignored, unlike Unity; e.g. a parent at (10, 0, 0) with
            // lossyScale (2, 2, 2) and localPosition (1, 1, 0) gives (12, 2, 0) however the parent
            // is turned.
            get { return m_parent == null ? localPosition : m_parent.position + Vector3.Scale(m_parent.lossyScale, localPosition); }
            set { localPosition = m_parent == null ? value : Unscale(value - m_parent.position, m_parent.lossyScale); }
        }

        private static Vector3 Unscale(Vector3 v, Vector3 s)
        {
            return new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
        }

        public Transform parent { get { return m_parent; } set { SetParent(value, true); } }
        public Transform root { get { return m_parent == null ? this : m_parent.root; } }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            var world = position;
            bool was = gameObject.activeInHierarchy;
            m_parent?.m_children.Remove(this);
            m_parent = newParent;
            newParent?.m_children.Add(this);
            // Only position is kept: localScale and rotation stay as they were, so world scale
            // follows the new parent, whereas Unity with worldPositionStays also keeps world
            // rotation and scale.
            if (worldPositionStays) position = world;
            if (was != gameObject.activeInHierarchy) Engine.ActivityChanged(gameObject, !was);
        }

        /// <summary>
        /// Moves in world space, while Unity's one-argument Translate moves along the object's own
        /// rotated axes.
        /// </summary>
        public void Translate(Vector3 translation) { position += translation; }

        public void Rotate(Vector3 eulers) { rotation = rotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z); }

        public IEnumerator GetEnumerator() { return m_children.ToList().GetEnumerator(); }

        internal override Component CloneFor(GameObject owner)
        {
            var t = new Transform();
            t.CopyFrom(this, owner);
            return t;
        }

        internal void CopyFrom(Transform src, GameObject owner)
        {
            m_gameObject = owner;
            localPosition = src.localPosition;
            localScale = src.localScale;
            rotation = src.rotation;
        }
    }

    /// <summary>A UI transform; screenRect is the rectangle it covers on the screen, in pixels.</summary>
    public class RectTransform : Transform
    {
        public Rect screenRect { get; set; }

        internal override Component CloneFor(GameObject owner)
        {
            var t = new RectTransform { screenRect = screenRect };
            t.CopyFrom(this, owner);
            return t;
        }
    }
}
