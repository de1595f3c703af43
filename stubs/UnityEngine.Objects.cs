// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component,
// Transform, MonoBehaviour, ScriptableObject): scene objects, blank placeholders, Instantiate and
// Destroy, and the component lifecycle that Engine drives. Written from what src/ calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private static int _nextId;
        private readonly int _id = ++_nextId;
        private string _name = "";
        internal bool destroyed;

        public int GetInstanceID() { return _id; }

        // A component's name is its GameObject's.
        public string name
        {
            get { return this is Component c && c.gameObject != null ? c.gameObject.name : _name; }
            set
            {
                if (this is Component c && c.gameObject != null) c.gameObject.name = value;
                else _name = value ?? "";
            }
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return o != null; }

        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        public static Object Instantiate(Object original)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            // Anything that is neither a GameObject nor a Component, such as a ScriptableObject,
            // comes back as the same object, whereas Unity returns a copy.
            if (source == null) return original;
            GameObject copy = Engine.Copy(source);
            if (original is Component component)
                return copy.GetComponents<Component>().First(c => c.GetType() == component.GetType());
            return copy;
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Object copy = Instantiate(original);
            Transform t = (copy as GameObject)?.transform ?? (copy as Component)?.transform;
            t.position = position;
            t.rotation = rotation;
            return copy;
        }

        public static void Destroy(Object obj) { Engine.Destroy(obj); }

        public static void DestroyObject(Object obj) { Engine.Destroy(obj); }

        /// <summary>
        /// Does nothing here, whereas Unity keeps the object alive when a new scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool placeholder;
        // For a copy of a placeholder, the object it was copied from.
        internal GameObject source;
        internal bool inScene;
        private bool _activeSelf = true;
        private readonly Transform _transform;

        public string tag = "Untagged";
        public int layer;

        public GameObject(string name) : this(name, false, true) { }

        internal GameObject(string name, bool placeholder, bool inScene)
        {
            this.name = name;
            this.placeholder = placeholder;
            this.inScene = inScene;
            _transform = new Transform();
            _transform.Attach(this);
            components.Add(_transform);
            if (inScene) Engine.AddRoot(this);
        }

        public Transform transform { get { return _transform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return _activeSelf; } }

        public bool activeInHierarchy
        {
            get { return _activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            bool wasActive = activeInHierarchy;
            _activeSelf = value;
            if (inScene && wasActive != activeInHierarchy) Engine.ActiveChanged(this, value);
        }

        public bool CompareTag(string tag) { return this.tag == tag; }

        // The part of the original that a placeholder copy stands for, also where the copy made the
        // part lazily (found then by its path below the nearest copied ancestor); null for no copy.
        internal GameObject Original()
        {
            if (source != null || !placeholder || transform.parent == null) return source;
            return transform.parent.gameObject.Original()?.transform.Find(name)?.gameObject;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            // A placeholder makes and wakes a missing concrete component on request, whereas Unity
            // returns null.
            if (placeholder && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !type.IsInterface)
                return AddComponent(type, true);
            return null;
        }

        internal T[] GetComponents<T>()
        {
            return components.Where(c => !c.destroyed).OfType<T>().ToArray();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            Collect(this, found, includeInactive);
            return found.ToArray();
        }

        private static void Collect<T>(GameObject go, List<T> found, bool includeInactive)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            found.AddRange(go.GetComponents<T>());
            foreach (Transform child in go.transform.children.ToArray())
                Collect(child.gameObject, found, includeInactive);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type) { return AddComponent(type, false); }

        // A placeholder's component stands for one its prefab already had, which Unity woke when the
        // prefab came into the scene, so it wakes at once even on an inactive object.
        private Component AddComponent(Type type, bool fromPrefab)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.Attach(this);
            components.Add(c);
            if (inScene) Engine.Added(c, fromPrefab);
            return c;
        }

        public static GameObject Find(string name) { return Engine.FindInScene(name); }
    }

    public class Component : Object
    {
        private GameObject _gameObject;

        internal void Attach(GameObject go)
        {
            _gameObject = go;
        }

        public GameObject gameObject { get { return _gameObject; } }
        public Transform transform { get { return _gameObject.transform; } }
        public string tag { get { return _gameObject.tag; } set { _gameObject.tag = value; } }
        public bool CompareTag(string tag) { return _gameObject.CompareTag(tag); }
        public T GetComponent<T>() { return _gameObject.GetComponent<T>(); }
        public T[] GetComponentsInChildren<T>() { return _gameObject.GetComponentsInChildren<T>(); }
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }

        public void Invoke(string methodName, float time) { Engine.Invoke(this, methodName, time); }

        public void CancelInvoke(string methodName) { Engine.CancelInvoke(this, methodName); }
    }

    public class ScriptableObject : Object { }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform _parent;

        public Vector3 localPosition = Vector3.zero;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return _parent; }
            set { SetParent(value, true); }
        }

        public int childCount { get { return children.Count; } }

        public Vector3 position
        {
            // Parent scale is left out of world position in both directions, unlike Unity, which
            // applies the parent's scale too.
            get { return _parent == null ? localPosition : _parent.position + _parent.rotation * localPosition; }
            set { localPosition = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * (value - _parent.position); }
        }

        public Quaternion rotation
        {
            get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
            set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }

        public void SetParent(Transform parent) { SetParent(parent, true); }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            bool wasActive = gameObject.activeInHierarchy;
            if (_parent != null) _parent.children.Remove(this);
            else Engine.RemoveRoot(gameObject);
            _parent = parent;
            if (_parent != null) _parent.children.Add(this);
            else if (gameObject.inScene) Engine.AddRoot(gameObject);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
            }
            if (gameObject.inScene && wasActive != gameObject.activeInHierarchy)
                Engine.ActiveChanged(gameObject, !wasActive);
        }

        public void SetAsFirstSibling() { MoveSibling(0); }

        public void SetAsLastSibling() { MoveSibling(int.MaxValue); }

        private void MoveSibling(int index)
        {
            List<Transform> list = _parent != null ? _parent.children : null;
            // A root object keeps its order here, whereas Unity reorders it among the scene's
            // roots.
            if (list == null) return;
            list.Remove(this);
            list.Insert(Math.Min(index, list.Count), this);
        }

        public Transform Find(string path)
        {
            Transform current = this;
            foreach (string part in path.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = current.children.FirstOrDefault(c => !c.destroyed && c.name == part);
                if (next == null)
                {
                    // On a placeholder a missing name is made as a new child, whereas Unity
                    // returns null.
                    if (!current.gameObject.placeholder) return null;
                    next = Engine.MakeChild(current, part);
                }
                current = next;
            }
            return current;
        }

        public Transform FindChild(string path) { return Find(path); }

        public Transform GetChild(int index)
        {
            // A placeholder grows children named Child0, Child1 and so on up to the index, so
            // GetChild(2) on an empty one makes three children. Unity throws for an index past the
            // last child.
            while (gameObject.placeholder && children.Count <= index)
                Engine.MakeChild(this, "Child" + children.Count);
            return children[index];
        }

        public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }

        public void Rotate(float x, float y, float z, Space relativeTo)
        {
            if (relativeTo == Space.Self) Rotate(new Vector3(x, y, z));
            else rotation = Quaternion.Euler(x, y, z) * rotation;
        }

        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
    }

    public enum Space { World, Self }

    // Attributes the game's scripts carry; the stand-in reads SerializeField when copying.
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public class ExecuteInEditMode : Attribute { }
}
