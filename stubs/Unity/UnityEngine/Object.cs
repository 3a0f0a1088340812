// Stand-in for Unity's object model (UnityEngine.Object, GameObject, Component, Behaviour, MonoBehaviour):
// messages found by name through reflection, destroyed objects compare equal to null, Instantiate copies a hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        readonly int id = ++lastId;
        internal bool destroyed;
        string ownName = "";
        public virtual string name { get => ownName; set => ownName = value; }
        public int GetInstanceID() => id;
        /// <summary>
        /// Unity prints the type with its namespace, as in "Cube (UnityEngine.GameObject)"; this
        /// stub prints only the short type name.
        /// </summary>
        public override string ToString() => name + " (" + GetType().Name + ")";

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static implicit operator bool(Object o) => !IsNull(o);
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);
        public override int GetHashCode() => id;

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            Engine.Later(t, () => Engine.destroyQueue.Add(obj));
        }
        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.keep = true;
        }
        public static T Instantiate<T>(T original) where T : Object => (T)Engine.Copy(original, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            (T)Engine.Copy(original, null, position, rotation);
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeOwn = true, keep;
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; private set; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Engine.all.Add(this);
        }
        public GameObject gameObject => this;
        public bool activeSelf => activeOwn;
        public bool activeInHierarchy => !destroyed && activeOwn && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// An undefined tag simply compares false in this stub, whereas Unity reports an error for
        /// a tag that is not defined.
        /// </summary>
        public bool CompareTag(string t) => tag == t;

        void Attach(Component c) { c.gameObject = this; components.Add(c); }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            Attach(c);
            if (activeInHierarchy) Engine.Wake(c);
            return c;
        }

        public T GetComponent<T>() => components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();
        public Component GetComponent(Type t) => components.FirstOrDefault(c => !c.destroyed && t.IsInstanceOfType(c));
        internal T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();
        internal T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }

        public void SetActive(bool value)
        {
            if (activeOwn == value) return;
            bool was = activeInHierarchy;
            List<Transform> below = transform.Walk().ToList();
            List<bool> before = below.Select(t => t.gameObject.activeInHierarchy).ToList();
            activeOwn = value;
            if (was == activeInHierarchy) return;
            for (int i = 0; i < below.Count; i++)
            {
                GameObject g = below[i].gameObject;
                if (before[i] == g.activeInHierarchy) continue;
                if (value) Engine.Activate(g); else Engine.Deactivate(g);
            }
        }

        public void SendMessage(string method, object value = null)
        {
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour b && !c.destroyed) Engine.Send(b, method, value == null ? null : new[] { value });
        }

        /// <summary>
        /// Matches the whole name only. Unity also reads a name containing '/' as a path down the
        /// hierarchy, which this stub never does.
        /// </summary>
        public static GameObject Find(string name) => Engine.Objects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        /// <summary>
        /// An undefined tag gives an empty array here, and null from FindGameObjectWithTag, unlike
        /// Unity, which throws for an undefined tag.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Objects().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public bool CompareTag(string t) => gameObject.CompareTag(t);
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(Type t) => gameObject.GetComponent(t);

    }

    public class Behaviour : Component
    {
        bool on = true;
        public bool enabled
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                if (this is MonoBehaviour b && gameObject != null && gameObject.activeInHierarchy && b.awoken)
                    Engine.Send(b, value ? "OnEnable" : "OnDisable", null);
            }
        }
        public bool isActiveAndEnabled => on && !destroyed && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        public static void print(object message) => Debug.Log(message);

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.Start(this, routine, null);
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Engine.Find(GetType(), methodName);
            if (m == null) { Console.Error.WriteLine("Coroutine '" + methodName + "' couldn't be started on " + GetType().Name); return null; }
            IEnumerator routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
            return Engine.Start(this, routine, methodName);
        }
        public void StopCoroutine(string methodName) => Engine.routines.RemoveAll(r => r.owner == this && r.name == methodName && r.Stop());
        public void StopCoroutine(IEnumerator routine) => Engine.routines.RemoveAll(r => r.owner == this && r.Holds(routine) && r.Stop());
        public void StopCoroutine(Coroutine routine) => Engine.routines.RemoveAll(r => r == routine && r.Stop());
        public void StopAllCoroutines() => Engine.routines.RemoveAll(r => r.owner == this && r.Stop());

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, at = Time.time + time, every = repeatRate });
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string name;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitFor;
        internal float until;
        internal bool done;
        internal bool Holds(IEnumerator e) => stack.Contains(e);
        internal bool Stop() { done = true; return true; }
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    /// <summary>
    /// These constructors drop their arguments in this stub, while Unity's HeaderAttribute,
    /// TooltipAttribute and RangeAttribute keep them in public fields (header, tooltip, min and
    /// max).
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
}

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
}
