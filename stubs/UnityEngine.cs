// Stand-in for the Unity engine (UnityEngine), which cannot be had here: only the types and
// members that the mod calls, with a real GameObject tree and no rendering.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static T Instantiate<T>(T original) where T : Object
        {
            if (original is GameObject go)
            {
                return (T)(Object)go.CloneTree(null);
            }
            // A component here is copied alone and shallowly, where Unity copies its whole
            // GameObject and returns the matching component of the copy.
            return (T)original.MemberwiseClone();
        }

        /// <summary>
        /// Unity waits until the end of the frame to destroy; here it acts at once.
        /// </summary>
        public static void Destroy(Object obj) => DestroyImmediate(obj);

        /// <summary>
        /// A destroyed object here only leaves its parent and still answers every call, unlike
        /// Unity, where it then compares equal to null.
        /// </summary>
        public static void DestroyImmediate(Object obj)
        {
            if (obj is GameObject go)
            {
                go.transform.SetParent(null);
            }
            else if (obj is Component c && !(c is Transform))
            {
                c.gameObject.components.Remove(c);
            }
        }

        /// <summary>Searches the scene: the root object and every open screen.</summary>
        public static T[] FindObjectsOfType<T>() where T : Component
        {
            // Inactive objects are found here too, unlike Unity, which by default skips them.
            var roots = new List<GameObject> { g.root };
            roots.AddRange(g.ui.OpenScreens().Select(s => s.gameObject));
            return roots.SelectMany(r => r.GetComponentsInChildren<T>()).ToArray();
        }

        public override string ToString() => name;
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public int layer;
        public bool activeSelf = true;
        public Transform transform { get; internal set; }
        public GameObject gameObject => this;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
        }

        private void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        public void SetActive(bool value) => activeSelf = value;

        /// <summary>A RectTransform takes the place of the plain Transform, keeping its place in the tree.</summary>
        public T AddComponent<T>() where T : Component
        {
            var ctor = typeof(T).GetConstructor(Type.EmptyTypes);
            var c = (T)(ctor != null ? ctor.Invoke(null) : Activator.CreateInstance(typeof(T), IntPtr.Zero));
            if (c is Transform t)
            {
                transform.MoveTo(t);
                components.Remove(transform);
                transform = t;
            }
            Attach(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        /// <summary>
        /// Inactive children are included here, where Unity's call without includeInactive skips
        /// them.
        /// </summary>
        public IEnumerable<T> GetComponentsInChildren<T>() =>
            components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>()));

        public IReadOnlyList<Component> GetComponents() => components;

        /// <summary>Copies this object, its components and its whole subtree.</summary>
        internal GameObject CloneTree(Transform parent)
        {
            var copy = new GameObject(parent == null ? name + "(Clone)" : name) { layer = layer, activeSelf = activeSelf };
            copy.components.Clear();
            foreach (var c in components)
            {
                var cc = c.CloneFor(copy);
                copy.components.Add(cc);
                if (c == transform)
                {
                    copy.transform = (Transform)cc;
                }
            }
            foreach (var child in transform.children)
            {
                child.gameObject.CloneTree(copy.transform).transform.SetParent(copy.transform);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();

        /// <summary>A copy for a cloned object; parts that hold listeners start with fresh lists.</summary>
        internal virtual Component CloneFor(GameObject owner)
        {
            var c = (Component)MemberwiseClone();
            c.gameObject = owner;
            return c;
        }
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        public MonoBehaviour() { }
        public MonoBehaviour(IntPtr ptr) { }
    }

    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Vector3 localEulerAngles;
        public int childCount => children.Count;

        public void SetParent(Transform newParent) => SetParent(newParent, true);

        /// <summary>
        /// worldPositionStays is ignored and local values never change, unlike Unity, which keeps
        /// the world position when it is true.
        /// </summary>
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }

        /// <summary>
        /// Only direct children match by exact name; Unity also follows a path such as a/b.
        /// </summary>
        public Transform Find(string n) => children.FirstOrDefault(c => c.gameObject.name == n);

        public Transform GetChild(int index) => children[index];

        /// <summary>
        /// An object with no parent throws here, where Unity moves it to the end of the scene's
        /// root objects.
        /// </summary>
        public void SetAsLastSibling()
        {
            parent.children.Remove(this);
            parent.children.Add(this);
        }

        internal void MoveTo(Transform replacement)
        {
            replacement.children = children;
            children.ForEach(c => c.parent = replacement);
            replacement.localScale = localScale;
            replacement.localEulerAngles = localEulerAngles;
            if (parent != null)
            {
                parent.children[parent.children.IndexOf(this)] = replacement;
                replacement.parent = parent;
            }
        }

        internal override Component CloneFor(GameObject owner)
        {
            var t = (Transform)base.CloneFor(owner);
            t.children = new List<Transform>();
            t.parent = null;
            return t;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
        public Vector2 sizeDelta = new Vector2(100, 100);
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
    }

    public struct Vector2
    {
        public float x;
        public float y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0, 0);
        /// <summary>
        /// Exact equality, where Unity's operator counts vectors within a small tolerance as equal.
        /// </summary>
        public static bool operator ==(Vector2 a, Vector2 b) => a.x == b.x && a.y == b.y;
        public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);
        public override bool Equals(object o) => o is Vector2 v && v == this;
        public override int GetHashCode() => HashCode.Combine(x, y);
        public override string ToString() => $"({x}, {y})";
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public override string ToString() => $"({x}, {y}, {z})";
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1);
        public static Color black => new Color(0, 0, 0);
        public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
        public override string ToString() => $"RGBA({r:0.###}, {g:0.###}, {b:0.###}, {a:0.###})";
    }

    public struct Color32
    {
        public byte r;
        public byte g;
        public byte b;
        public byte a;
        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    /// <summary>Art is a blank placeholder named after what was asked.</summary>
    public class Sprite : Object
    {
        public Vector2 size = new Vector2(100, 100);
    }

    public class Texture : Object { }

    public class Font : Object { }

    public static class Resources
    {
        /// <summary>
        /// A missing asset never gives null here, as it does in Unity: each call returns a new
        /// placeholder named by the path.
        /// </summary>
        public static T Load<T>(string path) where T : Object => Placeholder<T>(path);

        internal static T Placeholder<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(GameObject))
            {
                return (T)(Object)new GameObject(path);
            }
            var asset = Activator.CreateInstance<T>();
            asset.name = path;
            return asset;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Time
    {
        public static int frameCount => g.timer.frameCount;
    }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode;
        public int sortingOrder;
    }

    public enum TextAnchor { UpperLeft, MiddleLeft, MiddleCenter }

    public enum FontStyle { Normal, Bold }

    public enum RenderMode { ScreenSpaceOverlay }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        private readonly List<Action> listeners = new List<Action>();
        public int listenerCount => listeners.Count;
        public void AddListener(Action call) => listeners.Add(call);
        public void RemoveAllListeners() => listeners.Clear();
        public void Invoke() => listeners.ToList().ForEach(l => l());
    }

    public class UnityEvent<T>
    {
        private readonly List<Action<T>> listeners = new List<Action<T>>();
        public void AddListener(Action<T> call) => listeners.Add(call);
        public void Invoke(T value) => listeners.ToList().ForEach(l => l(value));
    }
}

// Imported by Example.cs; nothing in it is used.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager { }
}

// Imported by Example.cs; nothing in it is used.
namespace UnityEngine.EventSystems
{
    public class EventSystem { }
}
