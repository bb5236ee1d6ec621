// Stand-ins for Unity's UI, event, event-system and scene modules (UnityEngine.UI,
// UnityEngine.Events, UnityEngine.EventSystems, UnityEngine.SceneManagement): only what the
// game's scripts and the example's scenes call.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>Listeners that a scene sets count as persistent, as the Inspector's do.</summary>
    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) { calls.Add(call); }
        /// <summary>
        /// Listeners added through AddListener are counted here; in Unity, GetPersistentEventCount
        /// counts only listeners set in the Inspector, not ones added at run time.
        /// </summary>
        public int GetPersistentEventCount() { return calls.Count; }
        public void Invoke() { foreach (UnityAction call in calls.ToArray()) call(); }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { calls.Add(call); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> call in calls.ToArray()) call(arg0); }
    }
}

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent : Events.UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Scrollbar : MonoBehaviour
    {
        public float value;
        public Events.UnityEvent<float> onValueChanged = new Events.UnityEvent<float>();

        /// <summary>Dragging the handle: the value follows the pointer's height along the bar.</summary>
        internal void Follow(Vector3 pointer)
        {
            Rect r = ((RectTransform)transform).rect;
            value = Math.Clamp((pointer.y - transform.position.y - r.yMin) / r.height, 0f, 1f);
            onValueChanged.Invoke(value);
        }
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Unity's EventTriggerType also has other values, such as PointerEnter, Scroll and Submit.
    /// This stub keeps only these six.
    /// </summary>
    public enum EventTriggerType { PointerDown, PointerUp, PointerClick, BeginDrag, Drag, EndDrag }

    public class BaseEventData
    {
        public GameObject selectedObject;
    }

    public class EventTrigger : MonoBehaviour
    {
        public class TriggerEvent : Events.UnityEvent<BaseEventData> { }
        public class Entry
        {
            public EventTriggerType eventID;
            public TriggerEvent callback = new TriggerEvent();
        }
        public List<Entry> triggers = new List<Entry>();
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Engine.LoadScene(sceneName); }
    }
}
