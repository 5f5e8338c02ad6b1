// Stand-in for the Unity engine (UnityEngine): objects, components, math types, assets, Resources, Application, Time, Input, Debug, PlayerPrefs and audio; no rendering.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        string objectName = "";
        public virtual string name { get { return objectName; } set { objectName = value; } }
        internal bool destroyed;

        public static void Destroy(Object obj) { Engine.MarkDestroy(obj); }

        // Marks the object, or a component's object, as kept across scene loads.
        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.kept = true;
        }

        /// <summary>
        /// Only a GameObject can be cloned here: any other Object fails the cast with
        /// InvalidCastException, while Unity's Instantiate copies any Object.
        /// </summary>
        public static Object Instantiate(Object original) { return Engine.Instantiate((GameObject)original); }

        /// <summary>
        /// Gives the bare name, where Unity's Object.ToString adds the type in parentheses.
        /// </summary>
        public override string ToString() { return name; }
    }

    // A component that Engine.Screen() does not show (the UniRx triggers).
    internal interface IHiddenComponent { }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfField = true, kept;
        internal Func<GameObject> prefabBuilder; // set on prefab assets only
        public string tag { get; set; } = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            var t = new Transform();
            t.gameObject = this;
            components.Add(t);
            if (inScene) Engine.Register(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public bool activeSelf { get { return activeSelfField; } }
        public bool activeInHierarchy
        {
            get { return activeSelfField && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelfField = value;
            if (!was && activeInHierarchy) Engine.AwakeTree(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(RectTransform))
            {
                if (transform is RectTransform existing) return existing;
                var old = transform;
                var rt = new RectTransform { gameObject = this, localPosition = old.localPosition, localScale = old.localScale };
                rt.parentT = old.parentT;
                if (old.parentT != null) old.parentT.children[old.parentT.children.IndexOf(old)] = rt;
                rt.children.AddRange(old.children);
                foreach (var child in rt.children) child.parentT = rt;
                components[0] = rt;
                return rt;
            }
            var c = (Component)Activator.CreateInstance(componentType, true);
            c.gameObject = this;
            components.Add(c);
            Engine.TryAwake(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components) if (c is T t) return t;
            return default(T);
        }

        // Self first, then the children depth-first; active objects only.
        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy) return default(T);
            foreach (var c in components) if (c is T t) return t;
            foreach (var child in transform.children)
            {
                var found = child.gameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        public static GameObject Find(string name)
        {
            // Matches the whole name only; Unity's GameObject.Find also takes a slash-separated
            // path.
            foreach (var go in Engine.Hierarchy(false)) if (go.name == name) return go;
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var found = new List<GameObject>();
            // A tag that no object carries gives an empty array here, while Unity throws for a tag
            // that is not defined.
            foreach (var go in Engine.Hierarchy(false)) if (go.tag == tag) found.Add(go);
            return found.ToArray();
        }
    }

    public class Component : Object
    {
        internal bool awoken, started;
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class Coroutine { }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Transform : Component
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

        // Reparenting keeps the local position.
        public Transform parent
        {
            get { return parentT; }
            set
            {
                // Unity's parent setter keeps the world position instead.
                if (parentT != null) parentT.children.Remove(this);
                parentT = value;
                if (value != null) value.children.Add(this);
            }
        }

        public Vector3 position
        {
            // Sums local positions up the chain and ignores parent scale and rotation, which Unity
            // applies.
            get { return parentT == null ? localPosition : parentT.position + localPosition; }
            set { localPosition = parentT == null ? value : value - parentT.position; }
        }

        public Transform GetChild(int index) { return children[index]; }

        public Transform Find(string n)
        {
            // Looks only at direct children by exact name; Unity's Transform.Find also follows
            // slash-separated paths.
            foreach (var c in children) if (c.gameObject.name == n) return c;
            return null;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public struct Bounds
    {
        public Vector3 size;
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color green { get { return new Color(0, 1, 0, 1); } }
        public static Color white { get { return new Color(1, 1, 1, 1); } }
        internal bool IsGreen { get { return r == 0 && g == 1 && b == 0 && a == 1; } }
    }

    public class Material : Object
    {
        internal readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public float GetFloat(string name) { return floats.TryGetValue(name, out var v) ? v : 0f; }
        public void SetFloat(string name, float value) { floats[name] = value; }
    }

    public class SpriteRenderer : Component
    {
        Material mat;
        public Sprite sprite { get; set; }
        public int sortingOrder { get; set; }
        public bool enabled { get; set; } = true;
        public Material material { get { return mat ?? (mat = new Material()); } }
        internal Material materialIfSet { get { return mat; } }
    }

    public class Collider2D : Behaviour { }

    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;
        /// <summary>
        /// A fixed 16:9; Unity's camera takes its aspect from the screen.
        /// </summary>
        public float aspect { get; set; } = 16 / 9f;

        // The active camera tagged "MainCamera", else the first active camera.
        public static Camera main
        {
            // Unity returns null when no enabled camera is tagged MainCamera. This falls back to
            // the first camera found and never checks enabled.
            get
            {
                Camera first = null;
                foreach (var go in Engine.Hierarchy(false))
                {
                    var cam = go.GetComponent<Camera>();
                    if (cam == null) continue;
                    if (go.tag == "MainCamera") return cam;
                    if (first == null) first = cam;
                }
                return first;
            }
        }
    }

    public class Texture2D : Object
    {
        public int width { get; internal set; }
        public int height { get; internal set; }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        internal bool loaded; // from Resources: shown by its path
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public float pixelsPerUnit { get; private set; }
        public Bounds bounds
        {
            get { return new Bounds { size = new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0) }; }
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite { texture = texture, rect = rect, pixelsPerUnit = pixelsPerUnit };
        }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public void Play() { Engine.Print("sound " + ClipName(clip)); }
        public void PlayOneShot(AudioClip clip) { Engine.Print("sound " + ClipName(clip)); }
        public void Stop() { if (clip != null) Engine.Print("stop " + clip.name); }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { Engine.Print("sound " + ClipName(clip)); }
        static string ClipName(AudioClip c) { return c == null ? "(none)" : c.name; }
    }

    public class TextMesh : Component
    {
        public string text { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object { return Engine.LoadAsset(path, typeof(T)) as T; }
    }

    public enum RuntimePlatform { Android, LinuxPlayer }

    public static class Application
    {
        /// <summary>
        /// Always reports LinuxPlayer, so a check for Android is never true.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static bool runInBackground { get; set; }
        public static void LoadLevel(int index) { Engine.pendingLoad = index; }
        public static void OpenURL(string url) { Engine.Print("url " + url); }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Input
    {
        /// <summary>
        /// Only button 0 can report a release; Unity reports the other buttons too.
        /// </summary>
        public static bool GetMouseButtonUp(int button) { return button == 0 && Engine.mouseUp; }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Print("log " + message); }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    // Kept in memory for the process.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, string> values = new Dictionary<string, string>();
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return values.TryGetValue(key, out var v) ? v : defaultValue; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        /// <summary>
        /// Unity's Save writes the prefs to disk; this one does nothing.
        /// </summary>
        public static void Save() { }
        public static void DeleteAll() { values.Clear(); }
    }
}
