// Stand-in for the game engine (UnityEngine): objects, the null rule, game objects, components and transforms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName = "";

        public virtual string name { get => objectName; set => objectName = value; }

        /// <summary>The engine's null rule: a destroyed object equals null.</summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;

        public static T Instantiate<T>(T original) where T : Object => Engine.Clone(original);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T clone = Engine.Clone(original);
            Transform t = (clone as GameObject)?.transform ?? (clone as Component)?.transform;
            if (t != null) { t.position = position; t.rotation = rotation; }
            return clone;
        }
        public static void Destroy(Object obj, float delay = 0) => Engine.Destroy(obj, delay);
        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = (obj as GameObject) ?? (obj as Component)?.gameObject;
            // A child passes the mark to its root here, while Unity accepts only root objects and
            // warns for a child.
            if (go != null) go.transform.root.gameObject.keptOnLoad = true;
        }
        /// <summary>
        /// This gives the bare name, while Unity's ToString adds the type in brackets.
        /// </summary>
        public override string ToString() => name;
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset, keptOnLoad, activeSelfValue = true;
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; }
        public GameObject gameObject => this;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            isAsset = Engine.assetMode;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            if (!isAsset) Engine.roots.Add(this);
        }

        public bool activeSelf => activeSelfValue;
        public bool activeInHierarchy => activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeSelfValue == value) return;
            activeSelfValue = value;
            if (value) Engine.AwakeHierarchy(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(req.m_Type0) == null) AddComponent(req.m_Type0);
            Component c = AddBare(type);
            Engine.Added(c);
            return c;
        }
        internal Component AddBare(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
        public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));

        public T[] GetComponents<T>() where T : Component => components.OfType<T>().Where(c => !c.destroyed).ToArray();

        public T[] GetComponentsInChildren<T>() where T : Component
        {
            var found = new List<T>();
            void Walk(GameObject go)
            {
                if (!go.activeInHierarchy) return;
                found.AddRange(go.components.OfType<T>().Where(c => !c.destroyed));
                foreach (Transform child in go.transform.children.ToList()) Walk(child.gameObject);
            }
            Walk(this);
            return found.ToArray();
        }

        /// <summary>
        /// Finds an active scene object by name or by a path "a/b/c" whose first part may be at any
        /// depth. A part "name#k" picks the k-th (from 1) of the same-named siblings.
        /// </summary>
        public static GameObject Find(string path)
        {
            // A leading slash is trimmed, so /a/b may start at any depth; in Unity a leading slash
            // requires a to have no parent.
            string[] parts = path.Trim('/').Split('/');
            foreach (GameObject start in Engine.LiveObjects().Where(g => g.activeInHierarchy))
            {
                if (!Transform.Matches(start, parts[0], start.transform.parent == null ? Engine.roots.Where(r => r.activeSelfValue) : start.transform.parent.children.Select(c => c.gameObject))) continue;
                Transform found = start.transform.Find(string.Join("/", parts.Skip(1)));
                if (found != null && found.gameObject.activeInHierarchy) return found.gameObject;
            }
            return null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() where T : Component => gameObject.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        internal bool awoken, started;
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time, -1);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.AddInvoke(this, methodName, time, repeatRate);
    }

    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 localEulerAngles;

        /// <summary>World position is the parent's world position plus the local position.</summary>
        public Vector3 position
        {
            // The parents' scale and rotation are left out here; in Unity they scale and turn a
            // child's offset.
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }
        public Vector3 eulerAngles { get => localEulerAngles; set => localEulerAngles = value; }
        /// <summary>
        /// Both are local here; in Unity eulerAngles and rotation are world values that include the
        /// parents' rotation.
        /// </summary>
        public Quaternion rotation { get => Quaternion.Euler(localEulerAngles); set => localEulerAngles = value.eulerAngles; }
        public Vector3 lossyScale => parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale);
        public Transform root => parentTransform == null ? this : parentTransform.root;
        public int childCount => children.Count;

        /// <summary>Setting the parent keeps the world position.</summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 world = position;
                if (parentTransform != null) parentTransform.children.Remove(this);
                else Engine.roots.Remove(gameObject);
                parentTransform = value;
                if (value != null) value.children.Add(this);
                else if (!gameObject.isAsset && !gameObject.destroyed) Engine.roots.Add(gameObject);
                position = world;
            }
        }

        internal static bool Matches(GameObject go, string part, IEnumerable<GameObject> siblings)
        {
            // Unity has no name#k form: its Find reads # as part of the name.
            int hash = part.LastIndexOf('#');
            if (hash < 0) return go.name == part;
            string name = part.Substring(0, hash);
            int k = int.Parse(part.Substring(hash + 1));
            return siblings.Where(s => s.name == name).ElementAtOrDefault(k - 1) == go;
        }

        /// <summary>A child by name or path, active or not.</summary>
        public Transform Find(string path)
        {
            Transform current = this;
            foreach (string part in path.Split('/', StringSplitOptions.RemoveEmptyEntries))
            {
                var siblings = current.children.Select(c => c.gameObject).ToList();
                current = current.children.FirstOrDefault(c => !c.destroyed && Matches(c.gameObject, part, siblings));
                if (current == null) return null;
            }
            return current;
        }
        public Transform FindChild(string path) => Find(path);
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type type) { m_Type0 = type; }
    }
}
