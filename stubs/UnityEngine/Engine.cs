// Stand-in for the Unity player's loop (not a Unity type): the host (play/, tests) registers scenes, loads them
// and steps frames. Lifecycle messages, Invoke, coroutines, Destroy and level loading run here as Unity runs them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> _objects = new List<GameObject>();
        static readonly Dictionary<string, Action> _scenes = new Dictionary<string, Action>();
        static readonly List<string> _sceneOrder = new List<string>();
        static readonly List<GameObject> _deferred = new List<GameObject>();
        static readonly List<Object> _destroyQueue = new List<Object>();
        static readonly List<KeyValuePair<Object, float>> _timedDestroy = new List<KeyValuePair<Object, float>>();
        static readonly List<InvokeEntry> _invokes = new List<InvokeEntry>();
        static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<string, bool>> _loads = new List<KeyValuePair<string, bool>>();
        static readonly Dictionary<string, MethodInfo> _methods = new Dictionary<string, MethodInfo>();
        static int _building;

        class InvokeEntry { public MonoBehaviour owner; public string method; public float due, rate; }

        /// <summary>Where Debug.Log and the engine's error reports go.</summary>
        public static TextWriter Output = Console.Out;

        // ---- the host's side ----
        public static void RegisterScene(string name, Action build) { if (!_scenes.ContainsKey(name)) _sceneOrder.Add(name); _scenes[name] = build; }
        /// <summary>Loads a scene now (as the player does for the first one).</summary>
        public static void LoadNow(string name) { RequestLoad(name, false); ProcessLoads(); }
        /// <summary>Destroys every object and forgets pending work: a fresh player.</summary>
        public static void Reset()
        {
            foreach (GameObject go in _objects.ToArray()) if (go.transform.parent == null) DestroyNow(go);
            _objects.Clear(); _deferred.Clear(); _destroyQueue.Clear(); _timedDestroy.Clear();
            _invokes.Clear(); _coroutines.Clear(); _loads.Clear(); _building = 0;
            Application.loadedLevelName = null;
            Time.Reset(); Input.Reset();
        }
        /// <summary>Marks a GameObject built by the host as a prefab asset: out of the scene, never messaged.</summary>
        public static GameObject Prefab(GameObject go)
        {
            foreach (Transform t in go.GetComponentsInChildren<Transform>(true)) { t.gameObject._asset = true; _objects.Remove(t.gameObject); _deferred.Remove(t.gameObject); }
            return go;
        }
        /// <summary>Runs one frame of dt seconds.</summary>
        public static void Step(float dt)
        {
            Time.Advance(dt);
            RunStarts();
            // FixedUpdate runs exactly once per Step whatever dt is, whereas Unity runs it on its
            // fixed timestep, zero or several times in a frame.
            Broadcast("FixedUpdate");
            Broadcast("Update");
            RunInvokes();
            RunCoroutines();
            Broadcast("LateUpdate");
            GUI.BeginFrame();
            // OnGUI is sent once per frame, whereas Unity sends it once per GUI event, with at
            // least a layout pass and a repaint pass each frame.
            Broadcast("OnGUI");
            GUI.EndFrame();
            EndOfFrame();
            Input.EndFrame();
        }
        public static IEnumerable<GameObject> Scene() { return _objects.Where(g => !g._destroyed).ToArray(); }

        // ---- lifecycle ----
        internal static void Register(GameObject go) { _objects.Add(go); if (_building > 0) _deferred.Add(go); }
        internal static void BeginBuild() { _building++; }
        internal static void EndBuild()
        {
            if (--_building > 0) return;
            while (_deferred.Count > 0)
            {
                GameObject[] list = _deferred.ToArray();
                _deferred.Clear();
                foreach (GameObject go in list)
                    if (!go._destroyed && go.activeInHierarchy)
                        foreach (Component c in go._components.ToArray()) Awaken(c, true);
            }
        }
        static void Awaken(Component c, bool enable)
        {
            Behaviour b = c as Behaviour;
            if (b == null || b._awoken || c._destroyed) return;
            b._awoken = true;
            Message(b, "Awake", null, false);
            if (enable && b._enabled && !b._destroyed && b.gameObject.activeInHierarchy) Message(b, "OnEnable", null, false);
        }
        internal static void Added(Component c)
        {
            if (c._go._asset) return;
            if (_building > 0) { if (!_deferred.Contains(c._go)) _deferred.Add(c._go); return; }
            if (c._go.activeInHierarchy) Awaken(c, true);
        }
        internal static void Activation(GameObject go, bool active)
        {
            if (_building > 0 || go._asset) return;
            foreach (Component c in go._components.ToArray())
            {
                Behaviour b = c as Behaviour;
                if (b == null || c._destroyed) continue;
                if (active) { if (!b._awoken) Awaken(b, true); else if (b._enabled) Message(b, "OnEnable", null, false); }
                else if (b._awoken && b._enabled) Message(b, "OnDisable", null, false);
            }
            foreach (Transform t in go.transform._children.ToArray())
                if (t.gameObject._activeSelf) Activation(t.gameObject, active);
        }

        internal static MethodInfo Find(Type type, string name, int args)
        {
            string key = type.FullName + "|" + name + "|" + args;
            MethodInfo m;
            if (_methods.TryGetValue(key, out m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args && !x.IsGenericMethodDefinition);
            _methods[key] = m;
            return m;
        }
        /// <summary>Calls a message on a MonoBehaviour; true if it has a method of that name.</summary>
        internal static bool Message(Component c, string name, object arg, bool sendMessage)
        {
            if (!(c is MonoBehaviour)) return false;
            MethodInfo m = null; object[] args = null;
            if (arg != null || sendMessage) m = Find(c.GetType(), name, 1);
            if (m != null)
            {
                Type p = m.GetParameters()[0].ParameterType;
                object v = arg;
                if (v != null && !p.IsInstanceOfType(v) && v is IConvertible && typeof(IConvertible).IsAssignableFrom(p)) v = Convert.ChangeType(v, p);
                else if (v == null && p.IsValueType) v = Activator.CreateInstance(p);
                args = new[] { v };
            }
            else m = Find(c.GetType(), name, 0);
            if (m == null) return false;
            try
            {
                object r = m.Invoke(c, args);
                if (r is IEnumerator) StartCoroutine((MonoBehaviour)c, (IEnumerator)r, name);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return true;
        }
        static IEnumerable<MonoBehaviour> Live()
        {
            foreach (GameObject go in Scene())
                if (go.activeInHierarchy)
                    foreach (Component c in go._components.ToArray())
                    {
                        MonoBehaviour b = c as MonoBehaviour;
                        if (b != null && !b._destroyed && b._enabled && b._awoken && b._go.activeInHierarchy) yield return b;
                    }
        }
        static void RunStarts()
        {
            for (int pass = 0; pass < 100; pass++)
            {
                MonoBehaviour[] pending = Live().Where(b => !b._started).ToArray();
                if (pending.Length == 0) return;
                foreach (MonoBehaviour b in pending)
                    if (!b._started && !b._destroyed && b._enabled && b._go.activeInHierarchy) { b._started = true; Message(b, "Start", null, false); }
            }
        }
        static void Broadcast(string name)
        {
            foreach (MonoBehaviour b in Live().ToArray())
                if (b._started && !b._destroyed && b._enabled && b._go.activeInHierarchy && Find(b.GetType(), name, 0) != null)
                    Message(b, name, null, false);
        }

        // ---- Invoke and coroutines ----
        internal static void AddInvoke(MonoBehaviour b, string method, float time, float rate)
        {
            _invokes.Add(new InvokeEntry { owner = b, method = method, due = Time.time + time, rate = rate });
        }
        internal static void CancelInvoke(MonoBehaviour b, string method) { _invokes.RemoveAll(i => i.owner == b && (method == null || i.method == method)); }
        static void RunInvokes()
        {
            foreach (InvokeEntry i in _invokes.ToArray())
            {
                if (i.owner == null) { _invokes.Remove(i); continue; }
                if (Time.time + 1e-5f < i.due || !_invokes.Contains(i)) continue;
                if (i.rate > 0f) i.due += i.rate; else _invokes.Remove(i);
                Message(i.owner, i.method, null, false);
            }
        }
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            Coroutine co = new Coroutine { _owner = owner, _name = name };
            if (routine == null) { co._done = true; return co; }
            co._stack.Push(routine);
            _coroutines.Add(co);
            Advance(co);
            return co;
        }
        internal static void StopCoroutines(MonoBehaviour owner, string name)
        {
            foreach (Coroutine c in _coroutines) if (c._owner == owner && (name == null || c._name == name)) c._done = true;
        }
        static void Advance(Coroutine co)
        {
            while (!co._done)
            {
                IEnumerator top = co._stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); co._done = true; break; }
                if (!more) { co._stack.Pop(); if (co._stack.Count == 0) co._done = true; continue; }
                object y = top.Current;
                if (y is IEnumerator) { co._stack.Push((IEnumerator)y); continue; }
                co._wait = y;
                return;
            }
            _coroutines.Remove(co);
        }
        static void RunCoroutines()
        {
            foreach (Coroutine co in _coroutines.ToArray())
            {
                if (co._owner == null || !co._owner.gameObject.activeInHierarchy) co._done = true;
                if (co._done) { _coroutines.Remove(co); continue; }
                Coroutine inner = co._wait as Coroutine;
                if (inner != null && !inner._done) continue;
                Advance(co);
            }
        }

        // ---- Destroy and scene loading ----
        internal static void QueueDestroy(Object o) { if (!o._destroyQueued) { o._destroyQueued = true; _destroyQueue.Add(o); } }
        internal static void DestroyLater(Object o, float t) { _timedDestroy.Add(new KeyValuePair<Object, float>(o, Time.time + t)); }
        internal static void DestroyNow(Object o)
        {
            if (o._destroyed) return;
            GameObject go = o as GameObject;
            if (go != null)
            {
                if (go.activeInHierarchy) Activation(go, false);
                Kill(go);
                if (go.transform._parent != null) go.transform._parent._children.Remove(go.transform);
                return;
            }
            Component c = o as Component;
            // Destroying a Transform does nothing and reports nothing here; Unity refuses it with
            // an error message.
            if (c is Transform) return;
            if (c != null)
            {
                Behaviour b = c as Behaviour;
                if (b != null && b._awoken)
                {
                    if (b._enabled && c._go.activeInHierarchy) Message(b, "OnDisable", null, false);
                    Message(b, "OnDestroy", null, false);
                }
                c._destroyed = true;
                c._go._components.Remove(c);
                return;
            }
            o._destroyed = true;
        }
        static void Kill(GameObject go)
        {
            foreach (Component c in go._components.ToArray())
            {
                Behaviour b = c as Behaviour;
                if (b != null && b._awoken && !b._destroyed) Message(b, "OnDestroy", null, false);
                c._destroyed = true;
            }
            foreach (Transform t in go.transform._children.ToArray()) Kill(t.gameObject);
            go._destroyed = true;
            _objects.Remove(go);
        }
        static void EndOfFrame()
        {
            foreach (var p in _timedDestroy.ToArray())
                if (Time.time + 1e-5f >= p.Value) { _timedDestroy.Remove(p); QueueDestroy(p.Key); }
            while (_destroyQueue.Count > 0)
            {
                Object[] list = _destroyQueue.ToArray();
                _destroyQueue.Clear();
                foreach (Object o in list) DestroyNow(o);
            }
            ProcessLoads();
        }
        internal static void RequestLoad(string name, bool additive)
        {
            if (!_scenes.ContainsKey(name)) { Debug.LogError("Level '" + name + "' is not registered"); return; }
            _loads.Add(new KeyValuePair<string, bool>(name, additive));
        }
        static void ProcessLoads()
        {
            while (_loads.Count > 0)
            {
                var load = _loads[0];
                _loads.RemoveAt(0);
                if (!load.Value)
                {
                    foreach (GameObject go in _objects.ToArray())
                        if (go.transform.parent == null && !go._keepOnLoad && !go._destroyed) DestroyNow(go);
                    Application.loadedLevelName = load.Key;
                }
                BeginBuild();
                try { _scenes[load.Key](); }
                finally { EndBuild(); }
                Application.loadedLevel = _sceneOrder.IndexOf(load.Key);
                if (!load.Value)
                    foreach (MonoBehaviour b in Live().ToArray()) Message(b, "OnLevelWasLoaded", Application.loadedLevel, false);
            }
        }

        // ---- Instantiate ----
        internal static Object Clone(Object original, Transform parent)
        {
            // parent is not read. A copied GameObject or component tree comes out as a root object
            // with the source's local position, rotation and scale, whereas Unity's Instantiate
            // given a parent puts the copy under it.
            if (original is GameObject || original is Component)
            {
                GameObject src = original is GameObject ? (GameObject)original : ((Component)original).gameObject;
                var map = new Dictionary<Object, Object>();
                GameObject copy;
                BeginBuild();
                try
                {
                    copy = CloneTree(src, map);
                    foreach (var pair in map.ToArray())
                        if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
                    copy.name = src.name + "(Clone)";
                    copy._activeSelf = src._activeSelf;
                }
                finally { EndBuild(); }
                return original is GameObject ? (Object)copy : map[original];
            }
            MethodInfo mc = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
            Object o = (Object)mc.Invoke(original, null);
            typeof(Object).GetField("_id", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(o, o.GetHashCode() + 1000000);
            return o;
        }
        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(src.name);
            map[src] = go;
            go.tag = src.tag; go.layer = src.layer; go._activeSelf = src._activeSelf;
            map[src.transform] = go.transform;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            foreach (Component c in src._components)
            {
                if (c is Transform || c._destroyed) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n._go = go;
                go._components.Add(n);
                if (c is Behaviour) ((Behaviour)n)._enabled = ((Behaviour)c)._enabled;
                map[c] = n;
            }
            foreach (Transform t in src.transform._children)
            {
                GameObject child = CloneTree(t.gameObject, map);
                child.transform._parent = go.transform;
                go.transform._children.Add(child.transform);
            }
            return go;
        }
        static readonly Type[] _bases = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform) };
        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            bool engineType = from.GetType().Assembly == typeof(Engine).Assembly;
            for (Type t = from.GetType(); t != null && !_bases.Contains(t); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = engineType || (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly;
                    object v = serialized ? Remap(f.GetValue(from), map, 0, engineType) : Skip;
                    if (v != Skip) f.SetValue(to, v);
                }
        }
        static readonly object Skip = new object();
        // What Unity's serializer would copy: values, engine objects (pointed at their clones), arrays, lists, [Serializable] classes.
        static object Remap(object v, Dictionary<Object, Object> map, int depth, bool all = false)
        {
            if (v == null) return null;
            Object uo = v as Object;
            if (uo != null) { Object m; return map.TryGetValue(uo, out m) ? m : v; }
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || depth > 8) return v;
            if (t.IsArray)
            {
                Array a = (Array)v, b = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) { object x = Remap(a.GetValue(i), map, depth + 1, all); b.SetValue(x == Skip ? null : x, i); }
                return b;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList a = (IList)v, b = (IList)Activator.CreateInstance(t);
                foreach (object x in a) { object y = Remap(x, map, depth + 1, all); b.Add(y == Skip ? null : y); }
                return b;
            }
            if (t.IsValueType || t.IsDefined(typeof(SerializableAttribute), false) && !(v is Delegate))
            {
                if (t.IsValueType && t.Namespace == "UnityEngine") return v;
                object copy = t.IsValueType ? v : typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(v, null);
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    object x = Remap(f.GetValue(v), map, depth + 1);
                    if (x != Skip) f.SetValue(copy, x);
                }
                return copy;
            }
            return all ? v : Skip;
        }
    }
}
