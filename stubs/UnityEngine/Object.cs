// Stand-in for the Unity engine, written from this project's calls: objects, game objects,
// components and transforms. A destroyed object compares equal to null, as Unity's do.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's object model for the tests: game objects are kept in one static list,
    /// components attach to a single game object, and transforms link parents and children for
    /// lookups, activity and positions.
    /// </summary>
    public class Object
    {
        internal bool m_destroyed;
        private string m_name;

        public virtual string name { get { return m_name; } set { m_name = value; } }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }
        public override bool Equals(object other) { return base.Equals(other); }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static bool operator ==(Object a, Object b)
        {
            bool aIsNull = (object)a == null || a.m_destroyed;
            bool bIsNull = (object)b == null || b.m_destroyed;
            return aIsNull || bIsNull ? aIsNull && bIsNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        /// <summary>
        /// A prefab is built afresh by the recipe that the host registered for it; Awake runs on
        /// the copy once it is whole.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            // Only a GameObject original is handled, and it is rebuilt by its recipe; any other
            // type leaves prefab null and throws, while Unity clones any Object as it stands.
            GameObject prefab = original as GameObject;
            GameObject copy = null;
            Host.Build(() => copy = prefab.m_recipe());
            copy.name = prefab.name + "(Clone)";
            return copy as T;
        }

        /// <summary>
        /// Takes effect at once, while Unity delays destruction until after the current Update
        /// loop.
        /// </summary>
        public static void Destroy(Object obj)
        {
            Component component = obj as Component;
            if (component != null)
            {
                component.gameObject.m_components.Remove(component);
                component.m_destroyed = true;
            }
            else
            {
                ((GameObject)obj).DestroyHierarchy();
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            Component component = target as Component;
            (component != null ? component.gameObject : (GameObject)target).m_keepOnLoad = true;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return GameObject.s_all.Where(g => g.activeInHierarchy).SelectMany(g => g.m_components.OfType<T>()).ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal static List<GameObject> s_all = new List<GameObject>();
        internal List<Component> m_components = new List<Component>();
        internal Func<GameObject> m_recipe;
        internal bool m_keepOnLoad;
        private bool m_activeSelf = true;

        public int layer;
        public string tag = "Untagged";
        public Transform transform { get; private set; }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = (Transform)Attach(components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            s_all.Add(this);
            foreach (Type type in components.Where(t => t != typeof(RectTransform)))
                AddComponent(type);
        }

        /// <summary>A prefab: an asset that is not in the scene and is copied by its recipe.</summary>
        internal GameObject(string name, Func<GameObject> recipe)
        {
            this.name = name;
            m_recipe = recipe;
        }

        public bool activeSelf { get { return m_activeSelf; } }

        public bool activeInHierarchy
        {
            get { return m_activeSelf && !m_destroyed && (transform.m_parent == null || transform.m_parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            m_activeSelf = value;
            Host.AwakenAll();
        }

        public bool CompareTag(string tag) { return this.tag == tag; }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(require.m_type) == null)
                    AddComponent(require.m_type);
            }
            Component component = Attach((Component)Activator.CreateInstance(type));
            if (component is MonoBehaviour)
                Host.Awaken((MonoBehaviour)component);
            return component;
        }

        public Component GetComponent(Type type) { return m_components.FirstOrDefault(type.IsInstanceOfType); }
        public T GetComponent<T>() { return m_components.OfType<T>().FirstOrDefault(); }
        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }

        public T[] GetComponentsInChildren<T>()
        {
            return Hierarchy().Where(g => g.activeInHierarchy).SelectMany(g => g.m_components.OfType<T>()).ToArray();
        }

        /// <summary>
        /// Matches the whole name only, while Unity's GameObject.Find reads a name containing '/'
        /// as a path through the hierarchy.
        /// </summary>
        public static GameObject Find(string name) { return s_all.FirstOrDefault(g => g.name == name && g.activeInHierarchy); }
        public static GameObject FindGameObjectWithTag(string tag) { return s_all.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy); }

        internal IEnumerable<GameObject> Hierarchy()
        {
            return new[] { this }.Concat(transform.m_children.SelectMany(child => child.gameObject.Hierarchy()));
        }

        internal void DestroyHierarchy()
        {
            if (transform.m_parent != null)
                transform.m_parent.m_children.Remove(transform);
            foreach (GameObject gameObject in Hierarchy().ToList())
            {
                gameObject.m_destroyed = true;
                gameObject.m_components.ForEach(c => c.m_destroyed = true);
                s_all.Remove(gameObject);
            }
        }

        private Component Attach(Component component)
        {
            component.gameObject = this;
            m_components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    /// <summary>Positions add up along the parents; scales multiply for sizes.</summary>
    public class Transform : Component
    {
        internal Transform m_parent;
        internal List<Transform> m_children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);

        public Vector3 position
        {
            // Only parent positions add up here, while Unity also applies each parent's rotation
            // and scale to localPosition.
            get { return m_parent == null ? localPosition : m_parent.position + localPosition; }
            set { localPosition = m_parent == null ? value : value - m_parent.position; }
        }

        internal Vector3 lossyScale
        {
            get { return m_parent == null ? localScale : Vector3.Scale(m_parent.lossyScale, localScale); }
        }

        /// <summary>The world position stays as it was, as Unity's SetParent(parent) does.</summary>
        public void SetParent(Transform parent)
        {
            Vector3 world = position;
            if (m_parent != null)
                m_parent.m_children.Remove(this);
            m_parent = parent;
            if (parent != null)
                parent.m_children.Add(this);
            position = world;
        }

        public Transform FindChild(string name) { return m_children.FirstOrDefault(c => c.name == name); }
    }

    public class RectTransform : Transform
    {
        public Vector2 offsetMin;
        public Vector2 offsetMax;
        public Vector2 pivot;
        public Vector2 anchorMin;
        public Vector2 anchorMax;
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type m_type;
        public RequireComponent(Type requiredComponent) { m_type = requiredComponent; }
    }

    /// <summary>A scene asset, as an inspector field holds one.</summary>
    public class SceneAsset : Object { }
}
