// Stand-in for Unity's UI (UnityEngine.UI: Button, Text, Image; UnityEngine.Events;
// UnityEngine.EventSystems; RectTransformUtility). Not Unity: no drawing; a button's onClick is
// invoked by the host's click command, texts and colours are state the host can print.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public class UnityEvent
    {
        private readonly List<UnityAction> m_listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { m_listeners.Add(call); }
        public void RemoveAllListeners() { m_listeners.Clear(); }

        public void Invoke()
        {
            foreach (var call in m_listeners.ToArray())
            {
                try { call(); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public int pixelDragThreshold { get; set; } = 10;
    }
}

namespace UnityEngine.UI
{
    public struct ColorBlock
    {
        public Color normalColor { get; set; }
        public Color disabledColor { get; set; }
    }

    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent : Events.UnityEvent { }

        private ButtonClickedEvent m_onClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get { return m_onClick; } }
        public ColorBlock colors { get; set; } = new ColorBlock { normalColor = Color.white, disabledColor = new Color(0.78f, 0.78f, 0.78f, 0.5f) };
        public Animator animator { get { return GetComponent<Animator>(); } }

        internal override Component CloneFor(GameObject owner)
        {
            var b = new Button { colors = colors, m_gameObject = owner };
            return b;
        }

        internal override bool Message(string message, object arg) { return false; }
    }

    public class Text : MonoBehaviour
    {
        public string text { get; set; } = string.Empty;
        public Color color { get; set; } = Color.white;

        internal override Component CloneFor(GameObject owner) { return new Text { text = text, color = color, m_gameObject = owner }; }

        internal override bool Message(string message, object arg) { return false; }
    }

    public class Image : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
        public Sprite sprite { get; set; }

        internal override Component CloneFor(GameObject owner) { return new Image { color = color, sprite = sprite, m_gameObject = owner }; }

        internal override bool Message(string message, object arg) { return false; }
    }
}

namespace UnityEngine
{
    public class TextMesh : Component
    {
        public string text { get; set; } = string.Empty;
    }

    public static class RectTransformUtility
    {
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint)
        {
            return rect.screenRect.Contains(screenPoint);
        }

        /// <summary>With no camera (an overlay canvas) a world point is already a screen point.</summary>
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            // The camera argument is ignored, so a point always comes back unprojected; Unity
            // projects through a camera that is not null and returns the point as it is only when
            // the camera is null.
            return worldPoint;
        }
    }
}
