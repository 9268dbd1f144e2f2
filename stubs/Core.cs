// Stand-in for the Unity engine: objects, game objects, components and transforms, kept in memory.
// It does the plain work that the game's code calls; the scene is the list of root objects.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>
        /// Any type without its own Copy, a component included, gets a shallow copy of itself that
        /// is still tied to the same game object, unlike Unity's Instantiate of a component, which
        /// copies its game object.
        /// </summary>
        internal virtual Object Copy() => (Object)MemberwiseClone();

        /// <summary>A game object is copied whole into the scene, and its components woken; an asset is copied.</summary>
        public static T Instantiate<T>(T original) where T : Object => (T)original.Copy();

        public static void Destroy(Object obj)
        {
            // Only a game object is affected, and it is detached at once from its parent and the
            // roots; Unity also destroys components and assets, and does so after the current
            // Update loop.
            if (obj is GameObject go) go.transform.Detach();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        private bool _active = true;

        public GameObject(string name = "GameObject") : this(name, true) { }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            transform = new RectTransform();
            Attach(transform);
            if (inScene) Scene.roots.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf => _active;
        public bool activeInHierarchy => _active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        internal bool InScene
        {
            get
            {
                var t = transform;
                while (t.parent != null) t = t.parent;
                return Scene.roots.Contains(t.gameObject);
            }
        }

        /// <summary>
        /// Only sets the flag, unlike Unity, which also sends OnEnable or OnDisable and, on first
        /// activation, Awake.
        /// </summary>
        public void SetActive(bool value) => _active = value;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            Attach(c);
            // Awake runs here even when the object is inactive, unlike Unity, which waits until
            // the object is active.
            if (InScene) Scene.Call(c, "Awake");
            return c;
        }

        private void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            if (!includeInactive && !activeInHierarchy) return new T[0];
            return components.OfType<T>()
                .Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>(includeInactive)))
                .ToArray();
        }

        /// <summary>An active object of the scene by its name.</summary>
        public static GameObject Find(string name) =>
            Scene.All().FirstOrDefault(go => go.name == name && go.activeInHierarchy);

        internal override Object Copy()
        {
            var copy = CopyTree();
            Scene.roots.Add(copy);
            foreach (var c in copy.GetComponentsInChildren<Component>(true)) Scene.Call(c, "Awake");
            return copy;
        }

        /// <summary>A copy out of the scene: the same tree, each component with the values that an asset file keeps.</summary>
        internal GameObject CopyTree()
        {
            var copy = new GameObject(name, false) { _active = _active };
            CopyFields(transform, copy.transform);
            foreach (var c in components.Where(c => !(c is Transform)))
            {
                var n = (Component)Activator.CreateInstance(c.GetType());
                CopyFields(c, n);
                copy.Attach(n);
            }
            foreach (var child in transform.children) child.gameObject.CopyTree().transform.SetParent(copy.transform, false);
            return copy;
        }

        private static void CopyFields(object from, object to)
        {
            for (var t = from.GetType(); t != null; t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var type = f.FieldType;
                    var asset = typeof(Object).IsAssignableFrom(type) && !typeof(GameObject).IsAssignableFrom(type) && !typeof(Component).IsAssignableFrom(type);
                    // References to game objects and components, and any other reference types,
                    // are not copied, so they keep the new instance's initial values; Unity points
                    // references inside the copied tree at the copies.
                    if (type.IsValueType || type == typeof(string) || asset) f.SetValue(to, f.GetValue(from));
                }
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
    }

    /// <summary>World position is the parent's position plus the local one; parents' scale and rotation are not applied.</summary>
    public class Transform : Component
    {
        private Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition = Vector3.zero;
        public Vector3 localScale = Vector3.one;
        public Quaternion rotation = Quaternion.identity;

        public Transform parent => _parent;

        public Vector3 position
        {
            get => _parent == null ? localPosition : _parent.position + localPosition;
            set => localPosition = _parent == null ? value : value - _parent.position;
        }

        public int childCount => children.Count;

        public void SetParent(Transform parent, bool worldPositionStays = true)
        {
            var world = position;
            var inScene = gameObject.InScene;
            Detach();
            _parent = parent;
            if (parent != null) parent.children.Add(this);
            else if (inScene) Scene.roots.Add(gameObject);
            if (worldPositionStays) position = world;
        }

        internal void Detach()
        {
            _parent?.children.Remove(this);
            Scene.roots.Remove(gameObject);
            _parent = null;
        }

        public Transform Find(string path)
        {
            var t = this;
            foreach (var part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public Transform GetChild(int index) => children[index];

        public void SetSiblingIndex(int index)
        {
            if (_parent == null) return;
            _parent.children.Remove(this);
            _parent.children.Insert(index, this);
        }

        /// <summary>
        /// Adds the position only, whereas Unity also applies rotation and scale.
        /// </summary>
        public Vector3 TransformPoint(Vector3 point) => position + point;

        public void Rotate(float x, float y, float z) => rotation = rotation * Quaternion.Euler(x, y, z);
    }

    public class RectTransform : Transform { }

    /// <summary>The scene: its root objects, and the engine's calls of a behaviour's messages (Awake, Start, Update..).</summary>
    internal static class Scene
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        private static readonly Dictionary<(Type, string), MethodInfo> _messages = new Dictionary<(Type, string), MethodInfo>();

        internal static IEnumerable<GameObject> All() => roots.ToArray().SelectMany(Tree);

        private static IEnumerable<GameObject> Tree(GameObject go) =>
            new[] { go }.Concat(go.transform.children.SelectMany(c => Tree(c.gameObject)));

        internal static void Call(Component c, string message)
        {
            var key = (c.GetType(), message);
            if (!_messages.TryGetValue(key, out var method))
            {
                method = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                _messages[key] = method;
            }
            try
            {
                method?.Invoke(c, null);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
    }
}
