// Stand-in for Unity's player loop: the frame (Start, Update, invokes, coroutines, animations, physics,
// end of frame, destroys, scene loads), message dispatch by name, and copying hierarchies for Instantiate.
// Engine.Frame (one frame) and Engine.Broadcast (the application's pause and quit messages) exist only for the
// host program.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<(float at, Action action)> timers = new List<(float, Action)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static int holding;
        static readonly List<GameObject> held = new List<GameObject>();

        internal class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public float at, every;
        }

        internal static IEnumerable<GameObject> Objects() => all.Where(g => !g.destroyed).ToList();

        /// <summary>The live components of a type on the active objects.</summary>
        internal static List<T> Active<T>() =>
            Objects().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToList();

        internal static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name).OrderBy(m => m.GetParameters().Length).FirstOrDefault();
            return methods[(type, name)] = found;
        }

        /// <summary>Calls a message on one behaviour, as Unity does: by name, private or not; a failure is printed and the frame goes on.</summary>
        internal static bool Send(MonoBehaviour b, string name, object[] args)
        {
            MethodInfo m = Find(b.GetType(), name);
            if (m == null) return false;
            int count = m.GetParameters().Length;
            object[] pass = count == 0 ? null : args != null && args.Length == count ? args : m.GetParameters().Select(p => p.HasDefaultValue ? p.DefaultValue : null).ToArray();
            try
            {
                object result = m.Invoke(b, pass);
                if (result is IEnumerator e && b.gameObject.activeInHierarchy) Start(b, e, name);
            }
            catch (TargetInvocationException ex) { Report(b, name, ex.InnerException); }
            return true;
        }

        static void Report(MonoBehaviour b, string name, Exception ex) =>
            Console.Error.WriteLine(ex.GetType().Name + " in " + b.GetType().Name + "." + name + " (" + b.name + "): " + ex.Message + "\n" + ex.StackTrace?.Split('\n').FirstOrDefault(l => !l.Contains(" System.")));

        /// <summary>Sends a message to every active behaviour (OnApplicationPause, OnApplicationQuit...).</summary>
        public static void Broadcast(string name, params object[] args)
        {
            foreach (MonoBehaviour b in Behaviours().Where(b => b.isActiveAndEnabled)) Send(b, name, args);
        }

        static List<MonoBehaviour> Behaviours() => Active<MonoBehaviour>().Where(b => !b.destroyed).ToList();

        internal static void Wake(Component c)
        {
            if (holding > 0) { if (!held.Contains(c.gameObject)) held.Add(c.gameObject); return; }
            if (!(c is MonoBehaviour b) || b.awoken) return;
            b.awoken = true;
            Send(b, "Awake", null);
            if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Send(b, "OnEnable", null);
        }

        internal static void Activate(GameObject g)
        {
            foreach (Component c in g.components.ToArray())
            {
                if (c is Animation a && a.enabled && a.playAutomatically && a.clip != null) a.Play(a.clip.name);
                if (!(c is MonoBehaviour b) || b.destroyed) continue;
                if (!b.awoken) Wake(b);
                else if (b.enabled && holding == 0) Send(b, "OnEnable", null);
            }
        }

        internal static void Deactivate(GameObject g)
        {
            routines.RemoveAll(r => r.owner.gameObject == g && r.Stop());
            foreach (Component c in g.components.ToArray())
                if (c is MonoBehaviour b && b.awoken && b.enabled && !b.destroyed) Send(b, "OnDisable", null);
        }

        /// <summary>Runs a builder with Awake held back until every object it makes is wired, as a scene load or a prefab does.</summary>
        internal static void Build(Action builder)
        {
            holding++;
            try { builder(); }
            finally { holding--; }
            if (holding > 0) return;
            List<GameObject> ready = held.ToList();
            held.Clear();
            foreach (GameObject g in ready)
                if (!g.destroyed && g.activeInHierarchy) Activate(g);
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Console.Error.WriteLine("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { owner = owner, name = name ?? NameOf(routine) };
            co.stack.Push(routine);
            Advance(co);
            if (!co.done) routines.Add(co);
            return co;
        }

        static string NameOf(IEnumerator routine)
        {
            string n = routine.GetType().Name;
            return n.StartsWith("<") ? n.Substring(1, n.IndexOf('>') - 1) : n;
        }

        static void Advance(Coroutine co)
        {
            co.waitFor = null;
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception ex) { Report(co.owner, co.name, ex); co.done = true; return; }
                if (co.done) return;
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) co.done = true;
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                if (y is WaitForSeconds ws) co.until = Time.time + ws.seconds;
                co.waitFor = y;
                return;
            }
        }

        static bool Ready(Coroutine co) => co.waitFor switch
        {
            WaitForSeconds _ => Time.time >= co.until,
            WaitForEndOfFrame _ => false,
            Coroutine c => c.done,
            AsyncOperation a => a.isDone,
            _ => true
        };

        internal static void Later(float seconds, Action action)
        {
            if (seconds <= 0f) action(); else timers.Add((Time.time + seconds, action));
        }

        /// <summary>Runs one frame of the given length: input, Start, Update, invokes, coroutines, OnGUI, animations, physics, end of frame, destroys, scene loads.</summary>
        public static void Frame(float seconds)
        {
            Time.Advance(seconds);
            Input.NextFrame();
            foreach (MonoBehaviour b in Behaviours())
                if (!b.started && b.awoken && b.isActiveAndEnabled) { b.started = true; Send(b, "Start", null); }
            foreach (MonoBehaviour b in Behaviours())
                if (b.started && b.isActiveAndEnabled) Send(b, "Update", null);
            foreach (Invocation i in invokes.Where(i => i.at <= Time.time).ToList())
            {
                if (i.owner.destroyed) { invokes.Remove(i); continue; }
                if (i.every < 0) invokes.Remove(i); else i.at += Math.Max(i.every, 0.0001f);
                if (i.owner.gameObject.activeInHierarchy) Send(i.owner, i.method, null);
            }
            foreach ((float at, Action action) t in timers.Where(t => t.at <= Time.time).ToList()) { timers.Remove(t); t.action(); }
            foreach (Coroutine co in routines.ToList())
                if (!co.done && Ready(co)) Advance(co);
            foreach (MonoBehaviour b in Behaviours())
                if (b.started && b.isActiveAndEnabled) Send(b, "OnGUI", null);
            Animation.StepAll(Time.deltaTime);
            Animator.StepAll(Time.deltaTime);
            // Physics steps once per frame using the frame's scaled time, after Update, coroutines
            // and animations, whereas Unity steps it in fixed-size steps ahead of Update.
            Physics.Step(Time.deltaTime);
            foreach (Coroutine co in routines.Where(c => c.waitFor is WaitForEndOfFrame).ToList())
                if (!co.done) Advance(co);
            routines.RemoveAll(c => c.done);
            while (destroyQueue.Count > 0)
            {
                Object o = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                DestroyNow(o);
            }
            SceneManagement.SceneManager.LoadPending();
            all.RemoveAll(g => g.destroyed);
        }

        internal static void DestroyNow(Object o)
        {
            if (o == null) return;
            if (o is Component c && !(c is Transform))
            {
                if (c is MonoBehaviour b && b.awoken)
                {
                    if (b.enabled && b.gameObject.activeInHierarchy) Send(b, "OnDisable", null);
                    Send(b, "OnDestroy", null);
                }
                routines.RemoveAll(r => r.owner == c && r.Stop());
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                return;
            }
            GameObject g = o as GameObject ?? ((Transform)o).gameObject;
            List<Transform> below = g.transform.Walk().ToList();
            foreach (Transform t in below)
                foreach (MonoBehaviour b in t.gameObject.components.OfType<MonoBehaviour>().ToList())
                    if (b.awoken && b.enabled && t.gameObject.activeInHierarchy) Send(b, "OnDisable", null);
            foreach (Transform t in below)
                foreach (MonoBehaviour b in t.gameObject.components.OfType<MonoBehaviour>().ToList())
                    if (b.awoken) Send(b, "OnDestroy", null);
            foreach (Transform t in below)
            {
                t.gameObject.destroyed = true;
                foreach (Component k in t.gameObject.components) k.destroyed = true;
            }
            routines.RemoveAll(r => r.owner.gameObject.destroyed && r.Stop());
            invokes.RemoveAll(i => i.owner.gameObject.destroyed);
            g.transform.Detach();
        }

        /// <summary>Ends every object not kept by DontDestroyOnLoad, as a scene change does.</summary>
        internal static void ClearScene()
        {
            foreach (GameObject g in Objects().Where(g => g.transform.parent == null && !g.keep)) DestroyNow(g);
            all.RemoveAll(g => g.destroyed);
        }

        // ---- Instantiate: a deep copy of a hierarchy whose inner references point at the copies ----

        internal static Object Copy(Object original, Transform parent, Vector3? position = null, Quaternion? rotation = null)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>();
            GameObject root = null;
            Build(() =>
            {
                foreach (Transform t in source.transform.Walk())
                {
                    GameObject g = new GameObject(t == source.transform ? source.name + "(Clone)" : t.name);
                    g.tag = t.gameObject.tag;
                    g.layer = t.gameObject.layer;
                    g.activeOwn = t.gameObject.activeOwn;
                    map[t.gameObject] = g;
                    map[t] = g.transform;
                    g.transform.localPosition = t.localPosition;
                    g.transform.localRotation = t.localRotation;
                    g.transform.localScale = t.localScale;
                    if (t != source.transform) g.transform.SetParentLocal((Transform)map[t.parent]);
                    else root = g;
                    foreach (Component c in t.gameObject.components.Where(c => !(c is Transform) && !c.destroyed))
                    {
                        Component k = (Component)Activator.CreateInstance(c.GetType());
                        k.gameObject = g;
                        g.components.Add(k);
                        map[c] = k;
                    }
                }
                foreach (KeyValuePair<object, object> pair in map.ToList())
                    if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map);
                if (parent != null) root.transform.SetParent(parent, false);
                if (position.HasValue) root.transform.position = position.Value;
                if (rotation.HasValue) root.transform.rotation = rotation.Value;
                foreach (GameObject g in map.Values.OfType<GameObject>()) if (!held.Contains(g)) held.Add(g);
            });
            return original is GameObject ? root : (Object)map[original];
        }

        static readonly Assembly stubs = typeof(Engine).Assembly;

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = f.IsPublic || t.Assembly == stubs || f.IsDefined(typeof(SerializeField));
                    if (!serialized || f.IsDefined(typeof(NonSerializedAttribute)) || typeof(Delegate).IsAssignableFrom(f.FieldType) && t.Assembly != stubs) continue;
                    f.SetValue(to, Map(f.GetValue(from), map));
                }
        }

        static object Map(object value, Dictionary<object, object> map)
        {
            switch (value)
            {
                // A null stays null in the copy, whereas Unity's serializer fills a null field of
                // a Serializable class type with a new instance.
                case null: return null;
                case Object o: return map.TryGetValue(o, out object copy) ? copy : o;
                case string _: return value;
                case Array a:
                    Array na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) na.SetValue(Map(a.GetValue(i), map), i);
                    return na;
                case IList list when value.GetType().IsGenericType:
                    IList nl = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list) nl.Add(Map(item, map));
                    return nl;
                // Dictionaries are copied here, but Unity's serializer skips them, so in a clone
                // made by Unity the field keeps whatever its initializer set.
                case IDictionary dict:
                    IDictionary nd = (IDictionary)Activator.CreateInstance(value.GetType());
                    foreach (DictionaryEntry e in dict) nd[e.Key] = Map(e.Value, map);
                    return nd;
            }
            Type type = value.GetType();
            if (type.IsClass && (type.IsDefined(typeof(SerializableAttribute), false) || type.Assembly == stubs) && !typeof(Delegate).IsAssignableFrom(type))
            {
                // An object reached twice becomes one shared copy here, whereas Unity's
                // serializer, without SerializeReference, gives each field its own copy.
                if (map.TryGetValue(value, out object done)) return done;
                object copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
                map[value] = copy;
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    f.SetValue(copy, Map(f.GetValue(value), map));
                return copy;
            }
            return value;
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
}
