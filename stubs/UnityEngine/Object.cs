// Stand-in for UnityEngine's object graph: Object, GameObject, Component, Behaviour, MonoBehaviour.
// Messages are found by reflection and driven by Engine (Engine.cs); Instantiate clones like Unity's prefabs do.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Keeps Unity's object model in memory: each Object gets a rising id that serves as its hash,
    /// and a destroyed flag that makes ==, Equals against null and the bool conversion treat it as
    /// null. A GameObject owns its Transform and its component list, and activeInHierarchy walks up
    /// the parent chain. Destruction, cloning, scene lookup, messages, invokes and coroutines are
    /// handed to Engine, which is also told of each new GameObject and each component added through
    /// AddComponent.
    /// </summary>
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Object
    {
        internal bool _destroyed, _destroyQueued;
        static int _ids;
        readonly int _id = ++_ids;
        string _name = "";
        public virtual string name { get { return _name; } set { _name = value; } }

        static bool Dead(Object o) { return ReferenceEquals(o, null) || o._destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = Dead(a), bn = Dead(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !Dead(o); }
        public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && _destroyed; }
        public override int GetHashCode() { return _id; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static void Destroy(Object o) { Destroy(o, 0f); }
        public static void Destroy(Object o, float t)
        {
            if (Dead(o)) return;
            if (t > 0f) Engine.DestroyLater(o, t); else Engine.QueueDestroy(o);
        }
        public static void DestroyImmediate(Object o) { if (!Dead(o)) Engine.DestroyNow(o); }
        public static void DontDestroyOnLoad(Object o)
        {
            GameObject go = o is Component ? ((Component)o).gameObject : o as GameObject;
            // Here the root of the object's hierarchy is marked to be kept, so a component or
            // child object keeps its whole tree; Unity instead logs a warning and keeps nothing
            // when the object is not on a root GameObject.
            if (go != null) go.transform.root.gameObject._keepOnLoad = true;
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Object o = Engine.Clone(original, null);
            Transform t = o is GameObject ? ((GameObject)o).transform : ((Component)o).transform;
            t.position = position; t.rotation = rotation;
            return o;
        }
        public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Clone(original, null); }

        public static Object FindObjectOfType(Type t) { return FindObjectsOfType(t).FirstOrDefault(); }
        public static Object[] FindObjectsOfType(Type t)
        {
            var r = new List<Object>();
            foreach (GameObject go in Engine.Scene())
                if (go.activeInHierarchy)
                {
                    if (t.IsInstanceOfType(go)) r.Add(go);
                    foreach (Component c in go._components) if (t.IsInstanceOfType(c) && !c._destroyed) r.Add(c);
                }
            // Unity hands back an array of the type asked for, so callers may cast it (as T[]).
            Object[] typed = typeof(Object).IsAssignableFrom(t) ? (Object[])Array.CreateInstance(t, r.Count) : new Object[r.Count];
            r.CopyTo(typed);
            return typed;
        }
        public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal bool _activeSelf = true, _keepOnLoad, _asset;
        readonly Transform _transform;
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            _transform = new Transform();
            _transform._go = this;
            _components.Add(_transform);
            Engine.Register(this);
            foreach (Type t in components) AddComponent(t);
        }

        public Transform transform { get { return _transform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return _activeSelf; } }
        public bool activeInHierarchy
        {
            get { return !_asset && !_destroyed && _activeSelf && (_transform.parent == null || _transform.parent.gameObject.activeInHierarchy); }
        }
        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            bool was = activeInHierarchy;
            _activeSelf = value;
            if (was != activeInHierarchy) Engine.Activation(this, !was);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type t)
        {
            foreach (RequireComponent r in t.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type rt in r._types) if (GetComponent(rt) == null) AddComponent(rt);
            Component c = (Component)Activator.CreateInstance(t, true);
            c._go = this;
            _components.Add(c);
            Engine.Added(c);
            return c;
        }
        public Component GetComponent(Type t) { return _components.FirstOrDefault(c => t.IsInstanceOfType(c) && !c._destroyed); }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(string type) { return _components.FirstOrDefault(c => c.GetType().Name == type && !c._destroyed); }
        public Component[] GetComponents(Type t) { return _components.Where(c => t.IsInstanceOfType(c) && !c._destroyed).ToArray(); }
        public T[] GetComponents<T>() { return GetComponents(typeof(T)).Cast<T>().ToArray(); }
        public Component[] GetComponentsInChildren(Type t, bool includeInactive)
        {
            var r = new List<Component>();
            Collect(t, includeInactive, r);
            return r.ToArray();
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray(); }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        void Collect(Type t, bool inactive, List<Component> r)
        {
            if (!inactive && !activeInHierarchy && !_asset) return;
            r.AddRange(GetComponents(t));
            foreach (Transform c in _transform._children.ToArray()) c.gameObject.Collect(t, inactive, r);
        }

        public void SendMessage(string method) { SendMessage(method, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string method, object value) { SendMessage(method, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string method, SendMessageOptions options) { SendMessage(method, null, options); }
        public void SendMessage(string method, object value, SendMessageOptions options)
        {
            if (!activeInHierarchy) return;
            bool received = false;
            foreach (Component c in _components.ToArray())
                if (c is MonoBehaviour && !c._destroyed) received |= Engine.Message(c, method, value, true);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + method + " has no receiver on " + name);
        }
        public void BroadcastMessage(string method, object value) { BroadcastMessage(method, value, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string method, SendMessageOptions options) { BroadcastMessage(method, null, options); }
        public void BroadcastMessage(string method, object value, SendMessageOptions options)
        {
            if (!activeInHierarchy) return;
            SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
            foreach (Transform c in _transform._children.ToArray()) c.gameObject.BroadcastMessage(method, value, SendMessageOptions.DontRequireReceiver);
        }

        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string[] parts = name.Trim('/').Split(new[] { '/' }, 2);
                foreach (GameObject go in Engine.Scene())
                    if (go.transform.parent == null && go.name == parts[0])
                    {
                        Transform t = go.transform.Find(parts[1]);
                        if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                    }
                return null;
            }
            return Engine.Scene().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }
        /// <summary>
        /// A tag that was never defined gives an empty array here, where Unity throws a
        /// UnityException.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.Scene().Where(g => g.tag == tag && g.activeInHierarchy).ToArray(); }
    }

    public class Component : Object
    {
        internal GameObject _go;
        public GameObject gameObject { get { return _go; } }
        public Transform transform { get { return _go.transform; } }
        public override string name { get { return _go.name; } set { _go.name = value; } }
        public string tag { get { return _go.tag; } set { _go.tag = value; } }
        public T GetComponent<T>() { return _go.GetComponent<T>(); }
        public T[] GetComponents<T>() { return _go.GetComponents<T>(); }
        public T[] GetComponentsInChildren<T>() { return _go.GetComponentsInChildren<T>(); }
        public void SendMessage(string m) { _go.SendMessage(m); }
        public void SendMessage(string m, object v) { _go.SendMessage(m, v); }
        public void SendMessage(string m, SendMessageOptions o) { _go.SendMessage(m, o); }
        public void SendMessage(string m, object v, SendMessageOptions o) { _go.SendMessage(m, v, o); }
        public void BroadcastMessage(string m, object v) { _go.BroadcastMessage(m, v); }
        public void BroadcastMessage(string m, SendMessageOptions o) { _go.BroadcastMessage(m, o); }
        public void BroadcastMessage(string m, object v, SendMessageOptions o) { _go.BroadcastMessage(m, v, o); }
    }

    public class Behaviour : Component
    {
        internal bool _enabled = true, _awoken, _started;
        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (_go != null && _go.activeInHierarchy && _awoken)
                    Engine.Message(this, value ? "OnEnable" : "OnDisable", null, false);
            }
        }
    }

    public sealed class Coroutine { internal bool _done; internal MonoBehaviour _owner; internal Stack<IEnumerator> _stack = new Stack<IEnumerator>(); internal object _wait; internal string _name; }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string method, float time) { Engine.AddInvoke(this, method, time, -1f); }
        public void CancelInvoke(string method) { Engine.CancelInvoke(this, method); }
        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
        public void StopAllCoroutines() { Engine.StopCoroutines(this, null); }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    /// <summary>
    /// Takes one or two types only; Unity also has a three-type constructor.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public sealed class RequireComponent : Attribute { internal Type[] _types; public RequireComponent(Type t) { _types = new[] { t }; } public RequireComponent(Type a, Type b) { _types = new[] { a, b }; } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
}
