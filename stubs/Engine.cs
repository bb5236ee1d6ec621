// Stand-in for the host's side of the Unity engine: a fixed frame step that runs Start, Update,
// invokes, coroutines and tweens; scene loading that drops the old scene's objects; and pointer
// input that reaches an object only when it is active in the hierarchy and neither it nor a parent
// is scaled to zero or has a CanvasGroup that blocks raycasts or interaction. Unity has no such class: all of it is the stand-in's own.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Engine
    {
        class Invocation { public MonoBehaviour owner; public string method; public double due; public float repeat; }
        class Routine { public MonoBehaviour owner; public IEnumerator body; public double due; }

        public const float FrameTime = 0.02f;
        internal static double now;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<Routine> routines = new List<Routine>();
        static bool loading;
        internal static int scene;

        /// <summary>Builds a scene by name; the host program sets it.</summary>
        public static Action<string> SceneBuilder;
        /// <summary>Runs after each frame's scripts: DOTween ticks here.</summary>
        public static event Action<float> Frame;
        /// <summary>Log lines and sounds since the host last took them.</summary>
        public static readonly List<string> Output = new List<string>();

        public static IReadOnlyList<GameObject> Objects { get { return objects; } }

        internal static void Log(string line) { Output.Add(line); }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
            foreach (MonoBehaviour m in go.components.OfType<MonoBehaviour>()) behaviours.Add(m);
        }

        internal static void Add(MonoBehaviour m)
        {
            behaviours.Add(m);
            Refresh(m.gameObject);
        }

        /// <summary>Drops the old scene, builds the new one, wakes it and runs its first frame.</summary>
        public static void LoadScene(string sceneName)
        {
            foreach (MonoBehaviour m in behaviours.Where(b => b.live).ToList()) { m.live = false; m.Call("OnDisable"); }
            objects.Clear(); behaviours.Clear(); invokes.Clear(); routines.Clear();
            scene++;
            loading = true;
            try { SceneBuilder(sceneName); }
            finally { loading = false; }
            foreach (GameObject go in objects.ToList()) Refresh(go);
            Step();
        }

        /// <summary>Calls Awake, OnEnable and OnDisable where a behaviour's active state changed.</summary>
        internal static void Refresh(GameObject root)
        {
            if (loading) return;
            foreach (MonoBehaviour m in root.components.OfType<MonoBehaviour>().ToList())
            {
                bool live = m.enabled && m.gameObject.activeInHierarchy;
                if (live == m.live || !behaviours.Contains(m)) continue;
                m.live = live;
                if (live && !m.awoken) { m.awoken = true; m.Call("Awake"); }
                m.Call(live ? "OnEnable" : "OnDisable");
            }
            foreach (Transform child in root.transform.children.ToList()) Refresh(child.gameObject);
        }

        /// <summary>One frame: Start where due, Update, invokes, coroutines, then tweens.</summary>
        public static void Step()
        {
            now += FrameTime;
            foreach (MonoBehaviour m in behaviours.ToList().Where(b => b.live && !b.started))
            {
                m.started = true;
                m.Call("Start");
            }
            foreach (MonoBehaviour m in behaviours.ToList().Where(b => b.live)) m.Call("Update");
            foreach (Invocation i in invokes.ToList())
            {
                if (i.due > now + 1e-6 || !invokes.Contains(i)) continue;
                if (i.repeat > 0) i.due += i.repeat; else invokes.Remove(i);
                i.owner.Call(i.method);
            }
            foreach (Routine r in routines.ToList())
                if (r.due <= now + 1e-6) Resume(r);
            Frame?.Invoke(FrameTime);
        }

        /// <summary>Runs frames until the given time has passed.</summary>
        public static void Wait(float seconds)
        {
            for (int i = (int)Math.Round(seconds / FrameTime); i > 0; i--) Step();
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            invokes.Add(new Invocation { owner = owner, method = method, due = now + time, repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            invokes.RemoveAll(i => i.owner == owner && (method == null || i.method == method));
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var r = new Routine { owner = owner, body = body };
            routines.Add(r);
            Resume(r);
            return new Coroutine();
        }

        static void Resume(Routine r)
        {
            if (!r.body.MoveNext()) { routines.Remove(r); return; }
            r.due = now + (r.body.Current is WaitForSeconds w ? w.seconds : FrameTime);
        }

        /// <summary>Whether a tap or drag reaches the object.</summary>
        public static bool Reaches(GameObject go)
        {
            if (!go.activeInHierarchy) return false;
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                CanvasGroup g = t.GetComponent<CanvasGroup>();
                if (g != null && (!g.blocksRaycasts || !g.interactable)) return false;
                if (t.localScale.x == 0 || t.localScale.y == 0) return false;
            }
            return true;
        }

        static void Send(GameObject go, EventTriggerType type)
        {
            EventTrigger trigger = go.GetComponent<EventTrigger>();
            if (trigger == null) return;
            foreach (EventTrigger.Entry e in trigger.triggers.Where(e => e.eventID == type).ToList())
                e.callback.Invoke(new BaseEventData { selectedObject = go });
        }

        /// <summary>Sets the pointer; screen and world share x and y.</summary>
        public static void Point(Vector3 position) { Input.mousePosition = new Vector3(position.x, position.y, 0); }

        /// <summary>A press on the object; false when it does not reach it.</summary>
        public static bool Down(GameObject go)
        {
            if (!Reaches(go)) return false;
            Point(go.transform.position);
            Send(go, EventTriggerType.PointerDown);
            Step();
            return true;
        }

        public static bool Up(GameObject go)
        {
            if (!Reaches(go)) return false;
            Send(go, EventTriggerType.PointerUp);
            Step();
            return true;
        }

        /// <summary>A tap: press, release, click and the Button's onClick.</summary>
        public static bool Click(GameObject go)
        {
            if (!Reaches(go)) return false;
            Point(go.transform.position);
            Send(go, EventTriggerType.PointerDown);
            Send(go, EventTriggerType.PointerUp);
            Send(go, EventTriggerType.PointerClick);
            go.GetComponent<Button>()?.onClick.Invoke();
            Step();
            return true;
        }

        /// <summary>Presses the object, moves the pointer onto the target in moves frames, then lets go.</summary>
        public static bool Drag(GameObject go, Vector3 target, int moves = 1)
        {
            if (!Reaches(go)) return false;
            Point(go.transform.position);
            Send(go, EventTriggerType.PointerDown);
            Send(go, EventTriggerType.BeginDrag);
            for (int i = 0; i < moves; i++)
            {
                Point(target);
                go.GetComponent<Scrollbar>()?.Follow(target);
                Send(go, EventTriggerType.Drag);
                Step();
            }
            Send(go, EventTriggerType.EndDrag);
            Send(go, EventTriggerType.PointerUp);
            Step();
            return true;
        }
    }
}
