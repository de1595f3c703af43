// Stand-in for the Unity player loop: the scene's roots, blank placeholders, the component
// lifecycle (Awake, OnEnable, Start, Update, OnDisable, OnDestroy), frames on simulated time,
// coroutines, Invoke, destroys at the end of a frame and rolling Rigidbodies. Player drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        private static readonly List<GameObject> Roots = new List<GameObject>();
        private static readonly HashSet<Component> Awoken = new HashSet<Component>();
        private static readonly HashSet<Component> Enabled = new HashSet<Component>();
        private static readonly HashSet<Component> Started = new HashSet<Component>();
        private static readonly List<Object> PendingDestroys = new List<Object>();
        private static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        private static readonly List<InvokeEntry> Invokes = new List<InvokeEntry>();
        private static readonly Dictionary<(Type, string), MethodInfo> Messages = new Dictionary<(Type, string), MethodInfo>();

        public static readonly List<string> Log = new List<string>();

        private class InvokeEntry
        {
            public MonoBehaviour Target;
            public string Method;
            public float Due;
        }

        // ---- scene ----

        public static void AddRoot(GameObject go)
        {
            if (!Roots.Contains(go)) Roots.Add(go);
        }

        public static void RemoveRoot(GameObject go) { Roots.Remove(go); }

        public static IEnumerable<GameObject> SceneRoots { get { return Roots.Where(r => !r.destroyed).ToList(); } }

        public static GameObject FindInScene(string path)
        {
            string[] parts = path.Split('/').Where(p => p.Length > 0).ToArray();
            if (parts.Length == 0) return null;
            GameObject root = Roots.FirstOrDefault(r => !r.destroyed && r.name == parts[0]);
            if (root == null) root = new GameObject(parts[0], true, true);
            return parts.Length == 1 ? root : root.transform.Find(string.Join("/", parts.Skip(1)))?.gameObject;
        }

        public static Transform MakeChild(Transform parent, string name)
        {
            GameObject child = new GameObject(name, true, false);
            child.inScene = parent.gameObject.inScene;
            child.transform.SetParent(parent, false);
            return child.transform;
        }

        // ---- lifecycle ----

        public static MethodInfo Message(Type type, string name)
        {
            if (Messages.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && !m.IsGenericMethod && m.GetParameters().Length <= 1);
                if (found != null) break;
            }
            Messages[(type, name)] = found;
            return found;
        }

        public static void Send(Component c, string message, params object[] args)
        {
            MethodInfo m = Message(c.GetType(), message);
            if (m == null) return;
            object[] callArgs = m.GetParameters().Length == 0 ? null : args;
            Guard(() => m.Invoke(c, callArgs));
        }

        public static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e);
            }
        }

        public static void Added(Component c, bool fromPrefab)
        {
            if (c.gameObject.activeInHierarchy) Wake(c);
            else if (fromPrefab && c is MonoBehaviour && Awoken.Add(c)) Send(c, "Awake");
        }

        private static void Wake(Component c)
        {
            if (!(c is MonoBehaviour) || c.destroyed) return;
            if (Awoken.Add(c)) Send(c, "Awake");
            if (!c.destroyed && c.gameObject.activeInHierarchy && Enabled.Add(c)) Send(c, "OnEnable");
        }

        /// <summary>
        /// Disabling keeps a script's coroutines and Invokes running here. Unity stops a
        /// MonoBehaviour's coroutines when its GameObject is deactivated.
        /// </summary>
        private static void Sleep(Component c)
        {
            if (Enabled.Remove(c)) Send(c, "OnDisable");
        }

        public static void ActiveChanged(GameObject go, bool active)
        {
            foreach (Component c in Hierarchy(go).SelectMany(g => g.components).ToList())
            {
                if (active && c.gameObject.activeInHierarchy) Wake(c);
                else if (!active) Sleep(c);
            }
        }

        private static IEnumerable<GameObject> Hierarchy(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform.children.ToList())
                foreach (GameObject g in Hierarchy(child.gameObject))
                    yield return g;
        }

        private static List<Component> LiveComponents()
        {
            return Roots.ToList().Where(r => !r.destroyed && r.activeInHierarchy)
                .SelectMany(Hierarchy).Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components.ToList()).Where(c => !c.destroyed && c is MonoBehaviour).ToList();
        }

        // ---- copies ----

        public static GameObject Copy(GameObject source)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, null, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map.ToList())
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
            foreach (GameObject g in Hierarchy(copy).ToList())
                if (g.activeInHierarchy)
                    foreach (Component c in g.components.ToList()) Wake(c);
            return copy;
        }

        private static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name, source.placeholder, parent == null);
            if (parent != null)
            {
                copy.inScene = true;
                copy.transform.SetParent(parent, false);
            }
            map[source] = copy;
            map[source.transform] = copy.transform;
            if (source.placeholder) copy.source = source;
            copy.tag = source.tag;
            copy.layer = source.layer;
            if (!source.activeSelf) copy.SetActive(false);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components.Where(c => !(c is Transform) && !c.destroyed))
            {
                Component made = (Component)Activator.CreateInstance(c.GetType(), true);
                made.Attach(copy);
                copy.components.Add(made);
                map[c] = made;
            }
            foreach (Transform child in source.transform.children.Where(t => !t.destroyed).ToList())
                CopyTree(child.gameObject, copy.transform, map);
            return copy;
        }

        private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Public readonly fields are copied here, though Unity does not serialize
                    // them. Fields of types Unity does not serialize, such as dictionaries, are
                    // also copied here as the same shared object.
                    if (f.IsDefined(typeof(NonSerializedAttribute)) || typeof(Delegate).IsAssignableFrom(f.FieldType)
                        || (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            if (value is Array array)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(array.GetValue(i), map), i);
                return copy;
            }
            // Listeners added at run time are not serialized, so a copy's events start empty.
            if (value is UnityEngine.Events.UnityEvent || IsGenericEvent(value)) return Activator.CreateInstance(value.GetType());
            if (value != null && value.GetType().IsClass && value.GetType().IsDefined(typeof(SerializableAttribute), false) && value.GetType().Assembly != typeof(object).Assembly)
                return MemberwiseCopy.Invoke(value, null);
            return value;
        }

        private static readonly MethodInfo MemberwiseCopy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        private static bool IsGenericEvent(object value)
        {
            for (Type t = value?.GetType(); t != null; t = t.BaseType)
                if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(UnityEngine.Events.UnityEvent<>)) return true;
            return false;
        }

        // ---- destroy ----

        public static void Destroy(Object obj)
        {
            if (obj != null && !PendingDestroys.Contains(obj)) PendingDestroys.Add(obj);
        }

        public static void FlushDestroys()
        {
            while (PendingDestroys.Count > 0)
            {
                Object obj = PendingDestroys[0];
                PendingDestroys.RemoveAt(0);
                if (obj.destroyed) continue;
                if (obj is GameObject go)
                {
                    List<GameObject> all = Hierarchy(go).ToList();
                    foreach (Component c in all.SelectMany(g => g.components).ToList()) Sleep(c);
                    foreach (Component c in all.SelectMany(g => g.components).ToList()) Kill(c);
                    if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                    Roots.Remove(go);
                    foreach (GameObject g in all) g.destroyed = true;
                }
                else if (obj is Component c && !(c is Transform))
                {
                    Sleep(c);
                    Kill(c);
                    c.gameObject.components.Remove(c);
                }
                else
                {
                    obj.destroyed = true;
                }
            }
        }

        private static void Kill(Component c)
        {
            if (Awoken.Contains(c)) Send(c, "OnDestroy");
            c.destroyed = true;
            Awoken.Remove(c);
            Started.Remove(c);
            if (c is MonoBehaviour mb)
            {
                StopCoroutines(mb);
                CancelInvoke(mb, null);
            }
        }

        // ---- coroutines and Invoke ----

        public static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine(owner, routine);
            Coroutines.Add(co);
            Step(co);
            return co;
        }

        public static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in Coroutines.Where(c => c.Owner == owner)) co.Done = true;
        }

        // Runs a coroutine until it yields something to wait for, or ends.
        private static void Step(Coroutine co)
        {
            while (!co.Done)
            {
                IEnumerator top = co.Stack.Peek();
                bool moved = false;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    co.Done = true;
                    break;
                }
                if (co.Done) break;
                if (!moved)
                {
                    co.Stack.Pop();
                    if (co.Stack.Count == 0) co.Done = true;
                    continue;
                }
                object yielded = top.Current;
                if (yielded is IEnumerator nested)
                {
                    co.Stack.Push(nested);
                    continue;
                }
                co.Waiting = yielded;
                if (yielded is WaitForSeconds wait) co.WakeAt = Time.time + wait.Seconds;
                // A yielded WWW resumes on the next frame here, whereas Unity waits until the
                // download finishes.
                if (yielded is WWW) co.Waiting = null;
                return;
            }
        }

        private static bool Ready(Coroutine co)
        {
            switch (co.Waiting)
            {
                case WaitForSeconds _: return Time.time >= co.WakeAt - 1e-5f;
                case Coroutine other: return other.Done;
                // Every other yielded value resumes on the next frame's coroutine pass,
                // WaitForEndOfFrame included. Unity resumes WaitForEndOfFrame at the end of the
                // same frame.
                default: return true;
            }
        }

        public static void Invoke(MonoBehaviour target, string method, float seconds)
        {
            Invokes.Add(new InvokeEntry { Target = target, Method = method, Due = Time.time + seconds });
        }

        public static void CancelInvoke(MonoBehaviour target, string method)
        {
            Invokes.RemoveAll(i => i.Target == (object)target && (method == null || i.Method == method));
        }

        public static bool IsInvoking(MonoBehaviour target, string method)
        {
            return Invokes.Any(i => i.Target == (object)target && i.Method == method);
        }

        // ---- the frame ----

        public static void RunFrame()
        {
            Time.Advance();
            foreach (Component c in LiveComponents())
            {
                if (!c.destroyed && Started.Add(c)) Send(c, "Start");
            }
            // FixedUpdate runs exactly once per frame with the frame's deltaTime. Unity runs it
            // zero or more times per frame on a fixed timestep.
            foreach (Component c in LiveComponents()) Send(c, "FixedUpdate");
            Physics.Step(Time.deltaTime);
            foreach (Component c in LiveComponents())
            {
                if (!c.destroyed && Started.Contains(c)) Send(c, "Update");
            }
            // No LateUpdate pass is run, although Unity calls LateUpdate after Update every frame.
            foreach (InvokeEntry entry in Invokes.Where(i => i.Due <= Time.time + 1e-5f).ToList())
            {
                Invokes.Remove(entry);
                if (entry.Target == null) continue;
                MethodInfo m = Message(entry.Target.GetType(), entry.Method);
                if (m != null) Guard(() => m.Invoke(entry.Target, null));
            }
            foreach (Coroutine co in Coroutines.ToList())
            {
                if (co.Owner == null) co.Done = true;
                if (!co.Done && co.Started && Ready(co)) Step(co);
                co.Started = true;
            }
            Coroutines.RemoveAll(c => c.Done);
            FlushDestroys();
            Input.EndFrame();
        }

        public static void Broadcast(string message, params object[] args)
        {
            foreach (Component c in LiveComponents()) Send(c, message, args);
        }
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour Owner;
        internal readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
        internal object Waiting;
        internal float WakeAt;
        internal bool Done;
        internal bool Started;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Owner = owner;
            Stack.Push(routine);
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float Seconds;

        public WaitForSeconds(float seconds) { Seconds = seconds; }
    }
}
