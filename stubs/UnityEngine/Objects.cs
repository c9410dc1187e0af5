// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour,
// MonoBehaviour and coroutines. Objects live in the loaded scenes (Host.world); prefabs stay out.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    public class Object
    {
        internal bool destroyed;
        string objectName;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        static bool Dead(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        /// <summary>As in Unity, a destroyed object equals null.</summary>
        public static bool operator ==(Object a, Object b)
        {
            if (Dead(a) || Dead(b))
                return Dead(a) && Dead(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !Dead(o); }

        /// <summary>
        /// Compares references only, so a destroyed object's Equals(null) is false in this stub,
        /// while Unity's Equals treats a destroyed object as equal to null, as the == operator
        /// does.
        /// </summary>
        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Host.Copy(original, null, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return Host.Copy(original, parent, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Host.Copy(original, null, Tuple.Create(position, rotation));
        }

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            if (obj != null)
                Host.pendingDestroy.Add(obj);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool prefab;
        internal string scene;

        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }

        /// <summary>A RectTransform among the types makes it a UI object.</summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            scene = Host.CurrentScene;
            Host.world.Add(this);
            transform = (Transform)Attach(Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform());
            foreach (Type t in components)
            {
                if (!typeof(Transform).IsAssignableFrom(t))
                    AddComponent(t);
            }
        }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get
            {
                if (prefab || destroyed || !active)
                    return false;
                return transform.parent == null || transform.parent.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            active = value;
            if (value)
                Host.Wake(this);
        }

        public bool CompareTag(string tag) { return this.tag == tag; }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T found)
                    return found;
            }
            return default(T);
        }

        /// <summary>This object first, then its active children, depth first.</summary>
        public T GetComponentInChildren<T>()
        {
            // This object's own component is returned even when the object is inactive, while
            // Unity's GetComponentInChildren without includeInactive returns components only from
            // active objects.
            T found = GetComponent<T>();
            if (found != null)
                return found;
            foreach (Transform child in transform.children)
            {
                if (child.gameObject.activeSelf)
                {
                    found = child.gameObject.GetComponentInChildren<T>();
                    if (found != null)
                        return found;
                }
            }
            return default(T);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component c = Attach((Component)Activator.CreateInstance(type));
            Host.Wake(this);
            return c;
        }

        internal Component Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            Host.Register(c);
            return c;
        }

        /// <summary>An active object with that tag, or null.</summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in Host.world)
            {
                if (go.tag == tag && go.activeInHierarchy)
                    return go;
            }
            return null;
        }

        /// <summary>An active object by name; "a/b" goes on from a to its child b.</summary>
        public static GameObject Find(string name)
        {
            string[] parts = name.Split(new[] { '/' }, 2);
            foreach (GameObject go in Host.world)
            {
                if (go.name == parts[0] && go.activeInHierarchy)
                {
                    if (parts.Length == 1)
                        return go;
                    Transform t = go.transform.Find(parts[1]);
                    if (t != null && t.gameObject.activeInHierarchy)
                        return t.gameObject;
                }
            }
            return null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public string tag
        {
            get { return gameObject.tag; }
            set { gameObject.tag = value; }
        }

        public bool CompareTag(string tag) { return gameObject.CompareTag(tag); }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field, so setting it calls no OnEnable or OnDisable, unlike Unity's enabled
        /// property.
        /// </summary>
        public bool enabled = true;
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>Runs to its first yield when started; then after Update, each frame or when its wait is over.</summary>
    public class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal double resumeAt;
        internal int frame;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal void Step()
        {
            frame = Time.frameCount;
            while (!done)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    done = true;
                    return;
                }
                if (!more)
                {
                    stack.Pop();
                    done = stack.Count == 0;
                    continue;
                }
                if (top.Current is IEnumerator inner)
                {
                    stack.Push(inner);
                    continue;
                }
                // Anything else yielded, a Coroutine included, gets no wait (resumeAt 0), whereas
                // Unity holds the caller until a yielded Coroutine finishes.
                WaitForSeconds wait = top.Current as WaitForSeconds;
                resumeAt = wait == null ? 0 : Time.now + wait.seconds;
                return;
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // Starts even on an inactive object, where Unity refuses with an error.
            Coroutine c = new Coroutine(this, routine);
            Host.coroutines.Add(c);
            c.Step();
            return c;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
                routine.done = true;
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }
}
