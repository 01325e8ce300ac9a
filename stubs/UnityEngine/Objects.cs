// Stand-in for the Unity engine (not Unity's code): objects, components, behaviours and the
// transform hierarchy. The frame loop that drives them is in Host.cs.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        internal long order;
        string objectName = "";

        public virtual string name { get => objectName; set => objectName = value; }

        // A destroyed object compares equal to null, as Unity's objects do.
        internal static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object o) => o is Object u ? this == u : o == null && IsNull(this);
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        public override string ToString() => name + " (" + GetType().Name + ")";

        public static void Destroy(Object obj) => Host.Destroy(obj);

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // The root of whatever hierarchy holds the target is marked, whereas Unity keeps only
            // root objects and warns when given a child.
            go.transform.root.gameObject.keep = true;
        }

        public static T Instantiate<T>(T original) where T : Object => Cloner.Clone(original, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Cloner.Clone(original, parent, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T clone = Cloner.Clone(original, null, t => { t.position = position; t.rotation = rotation; });
            return clone;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            T[] all = FindObjectsOfType<T>();
            return all.Length > 0 ? all[0] : null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (GameObject go in Host.Live())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is T t) found.Add(t);
            return found.ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool isActive = true, prefab, keep;

        public string tag = "Untagged";
        public Transform transform { get; private set; }
        public GameObject gameObject => this;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, Type.EmptyTypes) { }

        // A UI object names typeof(RectTransform), which then stands in place of the Transform.
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Host.Register(this);
            transform = (Transform)Attach(Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform());
            foreach (Type t in components)
                if (t != typeof(RectTransform)) AddComponent(t);
        }

        internal bool IsPrefab => transform.root.gameObject.prefab;
        public bool activeSelf => isActive;
        public bool activeInHierarchy => !destroyed && isActive && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            // Only the flag changes and Awake may run, and OnEnable and OnDisable are never sent,
            // unlike Unity.
            isActive = value;
            if (value) Host.AwakeTree(this);
        }

        internal Component Attach(Component c)
        {
            c.owner = this;
            components.Add(c);
            Host.Register(c);
            return c;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            Component c = Attach((Component)Activator.CreateInstance(type, true));
            Serializer.FillDefaults(c);
            if (Host.CanAwake(this)) Host.Awake(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T t) return t;
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in components)
                if (c is T t) found.Add(t);
            return found.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : default(T);
        }

        // Inactive objects are skipped, as Unity does by default.
        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>();
            Collect(transform, found);
            return found.ToArray();
        }

        static void Collect<T>(Transform t, List<T> found)
        {
            if (!t.gameObject.isActive) return;
            found.AddRange(t.gameObject.GetComponents<T>());
            foreach (Transform child in t.children) Collect(child, found);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in Host.Live())
                if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject owner;
        internal bool awoken, started;

        public GameObject gameObject => owner;
        public Transform transform => owner.transform;
        public string tag { get => owner.tag; set => owner.tag = value; }
        public override string name { get => owner.name; set => owner.name = value; }

        public T GetComponent<T>() => owner.GetComponent<T>();
        public T[] GetComponents<T>() => owner.GetComponents<T>();
        public T GetComponentInChildren<T>() => owner.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => owner.GetComponentsInChildren<T>();
        public T GetComponentInParent<T>() => owner.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        internal bool isEnabled = true;
        /// <summary>
        /// Setting this sends no OnEnable or OnDisable, as Unity would, and only decides whether
        /// the Host sends this behaviour its messages.
        /// </summary>
        public bool enabled { get => isEnabled; set => isEnabled = value; }
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time) => Host.AddInvoke(this, methodName, time);

        public Coroutine StartCoroutine(IEnumerator routine) => Host.StartRoutine(this, routine);

        // Stops this behaviour's coroutines that the iterator method of that name made.
        public void StopCoroutine(string methodName) => Host.StopRoutines(this, "<" + methodName + ">");
    }

    public class YieldInstruction { }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool stopped;
        internal long steppedFrame;
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        Vector3 local;
        Quaternion localRot = Quaternion.identity;
        Vector3 scale = Vector3.one;

        public Vector3 localPosition { get => local; set => local = value; }
        public Quaternion localRotation { get => localRot; set => localRot = value; }
        public Vector3 localScale { get => scale; set => scale = value; }
        public Vector3 lossyScale => parent == null ? scale : Vector3.Scale(parent.lossyScale, scale);

        public Vector3 position
        {
            get => parent == null ? local : parent.position + parent.rotation * Vector3.Scale(parent.lossyScale, local);
            set => local = parent == null ? value : Divide(Quaternion.Inverse(parent.rotation) * (value - parent.position), parent.lossyScale);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRot : parent.rotation * localRot;
            set => localRot = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        static Vector3 Divide(Vector3 a, Vector3 b) =>
            new Vector3(b.x == 0 ? a.x : a.x / b.x, b.y == 0 ? a.y : a.y / b.y, b.z == 0 ? a.z : a.z / b.z);

        public Transform parent { get => parentTransform; set => SetParent(value); }
        public Transform root => parent == null ? this : parent.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 worldPosition = position, worldScale = lossyScale;
            Quaternion worldRotation = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                scale = p == null ? worldScale : Divide(worldScale, p.lossyScale);
            }
            if (p != null) Host.AwakeTree(gameObject);
        }

        public void Translate(Vector3 translation) => position += rotation * translation;
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }
}
