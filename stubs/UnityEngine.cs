// Stand-in for the Unity engine's core module (UnityEngine): only the members that the game's
// scripts call, each doing its plain work, with no rendering, physics or real sound. The host's
// side of the engine (frames, scene loading, pointer input) is in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        public override string ToString() { return name; }

        /// <summary>Copies the whole hierarchy; references inside it are re-pointed at the copies.</summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = Copy(source, null, map);
            foreach (Component c in map.Values.OfType<Component>())
                for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
                    foreach (var f in t.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
                    {
                        object v = f.GetValue(c);
                        if (v is Object o && map.TryGetValue(o, out Object n)) f.SetValue(c, n);
                        else if (v is Object[] a && f.FieldType.IsArray)
                        {
                            var b = (Object[])a.Clone();
                            for (int i = 0; i < b.Length; i++) if (b[i] != null && map.TryGetValue(b[i], out Object m)) b[i] = m;
                            f.SetValue(c, b);
                        }
                    }
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Engine.Refresh(copy);
            return original is GameObject ? copy as T : map[original] as T;
        }

        static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            // The copy keeps the source's name in this stub; Unity appends "(Clone)" to an
            // instantiated object's name.
            var copy = new GameObject(source.name, false) { active = source.activeSelf };
            map[source] = copy;
            foreach (Component c in source.components)
            {
                var n = (Component)c.MemberwiseClone();
                n.gameObject = copy;
                if (n is Transform t) { t.children = new List<Transform>(); t.parentT = null; copy.components[0] = t; }
                else copy.components.Add(n);
                if (n is MonoBehaviour m) m.ResetLife();
                map[c] = n;
            }
            copy.transform.parentT = parent;
            parent?.children.Add(copy.transform);
            foreach (Transform child in source.transform.children) Copy(child.gameObject, copy.transform, map);
            Engine.Register(copy);
            return copy;
        }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool active = true;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }
        internal GameObject(string name, bool register)
        {
            this.name = name;
            // Every object gets a RectTransform in this stub, so GetComponent<RectTransform>()
            // always finds one; Unity gives objects made by new GameObject a plain Transform.
            components.Add(new RectTransform { gameObject = this });
            if (register) Engine.Register(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            Engine.Refresh(this);
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            if (c is MonoBehaviour m) Engine.Add(m);
            return c;
        }

        /// <summary>
        /// Matches whole names only in this stub; Unity's Find also reads a name containing '/' as
        /// a path down the hierarchy.
        /// </summary>
        public static GameObject Find(string name) { return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy); }

        public void SendMessage(string methodName) { Send(methodName, new object[0]); }
        public void SendMessage(string methodName, object value) { Send(methodName, new[] { value }); }
        void Send(string methodName, object[] args)
        {
            foreach (MonoBehaviour m in components.OfType<MonoBehaviour>().ToList()) m.Call(methodName, args);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        public bool enabled { get { return isEnabled; } set { isEnabled = value; Engine.Refresh(gameObject); } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, live;
        static readonly Dictionary<(Type, string), System.Reflection.MethodInfo> methods = new Dictionary<(Type, string), System.Reflection.MethodInfo>();

        internal void ResetLife() { awoken = started = live = false; }

        /// <summary>Calls a method by name, private ones too, as Unity's messages do.</summary>
        internal void Call(string methodName, params object[] args)
        {
            var key = (GetType(), methodName);
            if (!methods.TryGetValue(key, out var mi))
            {
                for (Type t = GetType(); mi == null && t != null; t = t.BaseType)
                    mi = t.GetMethod(methodName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly);
                methods[key] = mi;
            }
            // A method no behaviour defines is skipped silently in this stub; Unity's SendMessage
            // reports an error when no component receives it.
            if (mi == null) return;
            if (mi.GetParameters().Length == 0) args = new object[0];
            object result = mi.Invoke(this, args);
            if (result is IEnumerator routine) StartCoroutine(routine);
        }

        public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }
        public void CancelInvoke() { Engine.CancelInvoke(this, null); }
        public void CancelInvoke(string methodName) { Engine.CancelInvoke(this, methodName); }
        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
        public static void print(object message) { Debug.Log(message); }
    }

    public class Coroutine { }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        internal Transform parentT;
        internal List<Transform> children = new List<Transform>();

        public Transform parent { get { return parentT; } }
        public Vector3 position
        {
            // Adds only the parent's position in this stub, ignoring parent scale and rotation,
            // which Unity's position takes into account.
            get { return parentT == null ? localPosition : parentT.position + localPosition; }
            set { localPosition = parentT == null ? value : value - parentT.position; }
        }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 world = position;
            parentT?.children.Remove(this);
            parentT = p;
            p?.children.Add(this);
            if (worldPositionStays) position = world;
            Engine.Refresh(gameObject);
        }

        public void SetAsLastSibling()
        {
            if (parentT == null) return;
            parentT.children.Remove(this);
            parentT.children.Add(this);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        public Rect rect { get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); } }
        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
        public float yMin { get { return y; } }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
        public override string ToString() { return "(" + x + ", " + y + ")"; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        /// <summary>
        /// t is not clamped in this stub; Unity's Lerp clamps t to 0..1.
        /// </summary>
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * t; }
        public static float Distance(Vector3 a, Vector3 b) { Vector3 d = a - b; return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z); }
        public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
    }

    /// <summary>Holds only the Euler angles it was made from.</summary>
    public struct Quaternion
    {
        public Vector3 eulerAngles;
        public static Quaternion identity { get { return new Quaternion(); } }
        public static Quaternion Euler(float x, float y, float z) { return new Quaternion { eulerAngles = new Vector3(x, y, z) }; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white { get { return new Color(1, 1, 1); } }
    }

    public struct Bounds
    {
        public Vector3 size;
    }

    public static class Mathf
    {
        public static float Floor(float f) { return (float)Math.Floor(f); }
        /// <summary>
        /// Empty calls throw here, from Linq's Max and Min; Unity's Mathf.Max and Mathf.Min return
        /// 0 for no values.
        /// </summary>
        public static int Max(params int[] values) { return values.Max(); }
        public static int Min(params int[] values) { return values.Min(); }
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static void InitState(int seed) { random = new System.Random(seed); }
        /// <summary>The upper bound is excluded.</summary>
        public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }
        /// <summary>
        /// Never returns max in this stub; Unity's float Range includes both ends.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
    }

    /// <summary>Kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
        public static int GetInt(string key, int defaultValue = 0) { return prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static void SetInt(string key, int value) { prefs[key] = value; }
        public static string GetString(string key, string defaultValue = "") { return prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static void SetString(string key, string value) { prefs[key] = value; }
        public static void DeleteAll() { prefs.Clear(); }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Log("" + message); }
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at 0.02 seconds here; in Unity it is the measured length of the last frame.
        /// </summary>
        public static float deltaTime { get { return Engine.FrameTime; } }
        public static float time { get { return (float)Engine.now; } }
    }

    public static class Input
    {
        public static Vector3 mousePosition { get; internal set; }
    }

    /// <summary>Screen and world share x and y; z is the depth from the camera.</summary>
    public class Camera : Behaviour
    {
        /// <summary>
        /// Takes the first Camera component on any object in this stub; Unity's Camera.main is the
        /// first enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main { get { return Engine.objects.Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null); } }
        public Vector3 ScreenToWorldPoint(Vector3 position) { return new Vector3(position.x, position.y, transform.position.z + position.z); }
    }

    /// <summary>A blank placeholder: a name and a size.</summary>
    public class Sprite : Object
    {
        public Bounds bounds;
        /// <summary>The stand-in's own: a blank sprite of the given size in pixels, at 100 pixels a unit.</summary>
        public static Sprite Placeholder(string name, float width = 128, float height = 128)
        {
            return new Sprite { name = name, bounds = new Bounds { size = new Vector3(width / 100, height / 100, 0) } };
        }
    }

    public class AudioClip : Object { }

    /// <summary>Plays nothing: it logs what it would play.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true until Stop in this stub; Unity clears it when a non-looping clip
        /// ends.
        /// </summary>
        public void Play() { isPlaying = true; Engine.Log("sound: " + (loop ? "loop " : "play ") + clip); }
        public void Stop() { if (isPlaying) Engine.Log("sound: stop " + clip); isPlaying = false; }
        public void PlayOneShot(AudioClip oneShot) { Engine.Log("sound: play " + oneShot); }
    }

    public class Animator : Behaviour
    {
        string state = "";
        public void Play(string stateName) { state = stateName; Engine.Log("animation: " + name + " plays " + stateName); }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { state = state }; }
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        public bool IsName(string name) { return state == name; }
    }

    public class ParticleSystem : Component
    {
        public class MainModule { public Color startColor; }
        public MainModule main { get; } = new MainModule();
        public void Play() { Engine.Log("particles: " + name + " play"); }
        /// <summary>
        /// Emits nothing in this stub, where Unity emits count particles at once.
        /// </summary>
        public void Emit(int count) { }
        public void Stop() { Engine.Log("particles: " + name + " stop"); }
    }

    public class Rigidbody2D : Component
    {
        public bool simulated;
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
        public bool blocksRaycasts = true, interactable = true;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }
}
