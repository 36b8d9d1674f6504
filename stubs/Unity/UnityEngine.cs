// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform, RectTransform) and its player loop. Not Unity: a plain replacement written from
// what the game's scripts call, so that they run in a .NET host. Engine holds the host's hooks.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public class Object
    {
        private string _name = "";
        internal bool destroyed;

        public virtual string name { get { return _name; } set { _name = value; } }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public override bool Equals(object o) { return o is Object other ? this == other : o == null && IsNull(this); }

        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

        public override string ToString() { return name; }

        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original, null); }

        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }

        public static Object Instantiate(Object original) { return Instantiate(original, null); }

        public static Object Instantiate(Object original, Transform parent)
        {
            if (original is GameObject go) return Cloner.Clone(go, parent);
            if (original is Component c)
            {
                var clone = Cloner.Clone(c.gameObject, parent);
                return clone.components[c.gameObject.components.IndexOf(c)];
            }
            // Only GameObjects and Components can be copied in this stub; any other Object, such
            // as a Texture2D, throws an ArgumentException, where Unity clones it.
            throw new ArgumentException("Instantiate: unsupported object " + original);
        }

        /// <summary>
        /// The delay t is ignored here: the object is queued and destroyed at the end of the
        /// current Engine.Step, where Unity waits t seconds before destroying it.
        /// </summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            if (!IsNull(obj)) Engine.pendingDestroy.Add(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (IsNull(obj)) return;
            // Destroying a Transform here destroys its whole GameObject, where Unity refuses to
            // destroy a Transform and logs an error instead.
            if (obj is GameObject go) go.DestroyNow();
            else if (obj is Transform tr) tr.gameObject.DestroyNow();
            else if (obj is Component c) c.gameObject.RemoveComponent(c);
            else obj.destroyed = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (var go in Engine.SceneObjects())
                if (go.activeInHierarchy && go.GetComponent<T>() is T t) return t;
            return null;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isAssetRoot;
        private bool _active = true;

        public GameObject(string name)
        {
            this.name = name;
            var rt = new RectTransform();
            rt.gameObject = this;
            components.Add(rt);
            Engine.roots.Add(this);
        }

        /// <summary>
        /// Every GameObject here gets a RectTransform as its first component, including clones made
        /// by Instantiate, where Unity gives a plain Transform to objects outside the UI, so a test
        /// for RectTransform always succeeds in this stub.
        /// </summary>
        public Transform transform { get { return (Transform)components[0]; } }

        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return _active; } }

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || !_active) return false;
                var p = transform.parent;
                return p == null ? !isAssetRoot : p.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (destroyed || _active == value) return;
            _active = value;
            Engine.Refresh(this);
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (var c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponents<T>() { return components.Where(c => !c.destroyed).OfType<T>().ToArray(); }

        public T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, list, includeInactive, true);
            return list.ToArray();
        }

        static void Collect<T>(GameObject go, List<T> list, bool includeInactive, bool self)
        {
            if (!self && !includeInactive && !go.activeSelf) return;
            list.AddRange(go.GetComponents<T>());
            foreach (var child in go.transform.children.ToList()) Collect(child.gameObject, list, includeInactive, false);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            Engine.Refresh(this);
            return c;
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour mb) Engine.behaviours.Add(mb);
        }

        internal void RemoveComponent(Component c)
        {
            if (c is MonoBehaviour mb) Engine.Kill(mb);
            c.destroyed = true;
            components.Remove(c);
        }

        internal void DestroyNow()
        {
            if (destroyed) return;
            if (activeInHierarchy)
            {
                _active = false;
                Engine.Refresh(this);
            }
            foreach (var child in transform.children.ToList()) child.gameObject.DestroyNow();
            foreach (var c in components.ToList()) if (c is MonoBehaviour mb) Engine.Kill(mb);
            foreach (var c in components) c.destroyed = true;
            destroyed = true;
            transform.Detach();
            Engine.roots.Remove(this);
        }

        public static GameObject Find(string path)
        {
            var parts = path.Trim('/').Split('/');
            foreach (var go in Engine.SceneObjects())
            {
                if (go.name != parts[0] || !go.activeInHierarchy) continue;
                var t = parts.Length == 1 ? go.transform : go.transform.Find(string.Join("/", parts.Skip(1)));
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

        public Component GetComponent(Type type) { return gameObject.GetComponent(type); }

        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }

        public T GetComponentInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentInChildren<T>(includeInactive); }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
    }

    public class Behaviour : Component
    {
        private bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (gameObject != null) Engine.Refresh(gameObject);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, live, started;
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform _parent;

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        /// <summary>
        /// No hierarchy math is done: position is just the local position, where Unity composes the
        /// parents' positions, rotations and scales into a world position.
        /// </summary>
        public Vector3 position { get { return localPosition; } set { localPosition = value; } }

        public Transform parent { get { return _parent; } set { SetParent(value); } }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }

        public void SetParent(Transform p) { SetParent(p, true); }

        /// <summary>
        /// worldPositionStays is ignored and localPosition is left as it was, where Unity, when it
        /// is true, recomputes the local position so that the world position stays the same.
        /// </summary>
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, _parent)) return;
            Detach();
            _parent = p;
            if (p == null) Engine.roots.Add(gameObject);
            else p.children.Add(this);
            Engine.Refresh(gameObject);
        }

        internal void Detach()
        {
            if (_parent != null) _parent.children.Remove(this);
            else Engine.roots.Remove(gameObject);
            _parent = null;
        }

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (var part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public void SetAsLastSibling()
        {
            if (_parent == null) return;
            _parent.children.Remove(this);
            _parent.children.Add(this);
        }

        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    /// <summary>Copies a hierarchy as Instantiate does, pointing references inside it at the copy.</summary>
    static class Cloner
    {
        public static GameObject Clone(GameObject original, Transform parent)
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var clone = CopyTree(original, map);
            clone.name = original.name + "(Clone)";
            foreach (var pair in map.ToList())
                if (pair.Key is Component src) CopyFields(src, (Component)pair.Value, map);
            clone.transform.SetParent(parent, false);
            return clone;
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name);
            go.transform.SetParent(Engine.AssetRoot.transform, false);
            go.SetActive(src.activeSelf);
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (var c in src.components.Skip(1))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(copy);
                map[c] = copy;
            }
            foreach (var child in src.transform.children)
                CopyTree(child.gameObject, map).transform.SetParent(go.transform, false);
            return go;
        }

        static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
        {
            for (var t = src.GetType(); t != typeof(Component); t = t.BaseType)
            {
                if (t == typeof(MonoBehaviour)) continue;
                bool engineType = t.Assembly == typeof(Object).Assembly;
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.Name == "children" || f.Name == "_parent") continue;
                    bool serialized = engineType || (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsNotSerialized
                        && !typeof(Delegate).IsAssignableFrom(f.FieldType);
                    if (serialized) f.SetValue(dst, Remap(f.GetValue(src), map));
                }
            }
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            if (value == null) return null;
            if (value is Object && map.TryGetValue(value, out var mapped)) return mapped;
            if (value is Array arr)
            {
                var copy = Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) copy.SetValue(Remap(arr.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list) copy.Add(Remap(item, map));
                return copy;
            }
            return value;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    /// <summary>
    /// The host's side of the stand-in: the frame loop, typed keys, prefab assets and a fresh scene.
    /// </summary>
    public static class Engine
    {
        public const float FrameTime = 1f / 30f;
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static FrameContext context = new FrameContext();
        static GameObject assetRoot;

        /// <summary>True once Application.Quit has been called.</summary>
        public static bool quitRequested;

        /// <summary>Never active: prefab assets live under it and wake only when cloned into the scene.</summary>
        public static GameObject AssetRoot
        {
            get
            {
                if (assetRoot == null)
                {
                    assetRoot = new GameObject("Assets") { isAssetRoot = true };
                    assetRoot.SetActive(false);
                }
                return assetRoot;
            }
        }

        /// <summary>Destroys the scene and clears the loop's state, for a fresh start in the same process.</summary>
        public static void Reset()
        {
            foreach (var go in roots.ToList()) go.DestroyNow();
            assetRoot = null;
            behaviours.Clear();
            pendingDestroy.Clear();
            keysDown.Clear();
            prefabs.Clear();
            LeanTween.Clear();
            com.ootii.Messages.MessageDispatcher.Clear();
            context = new FrameContext();
            quitRequested = false;
            SynchronizationContext.SetSynchronizationContext(context);
        }

        /// <summary>Registers a prefab asset that Resources.Load&lt;GameObject&gt;(path) returns.</summary>
        public static GameObject RegisterPrefab(string path, GameObject prefab)
        {
            prefab.transform.SetParent(AssetRoot.transform, false);
            prefabs[path] = prefab;
            return prefab;
        }

        public static void PressKey(KeyCode key) { keysDown.Add(key); }

        /// <summary>One frame: Start, Update, tweens, posted callbacks, then deferred destroys.</summary>
        public static void Step(float dt = FrameTime)
        {
            SynchronizationContext.SetSynchronizationContext(context);
            Time.deltaTime = dt;
            // Only Start and Update run each frame; LateUpdate and FixedUpdate, which Unity also
            // calls, are never called by this loop.
            foreach (var b in behaviours.ToList())
                if (b.live && !b.started && b.enabled)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            foreach (var b in behaviours.ToList())
                if (b.live && b.started && b.enabled) Call(b, "Update");
            LeanTween.Update(dt);
            context.Drain();
            keysDown.Clear();
            foreach (var o in pendingDestroy.ToList()) Object.DestroyImmediate(o);
            pendingDestroy.Clear();
        }

        /// <summary>No tween, start, destroy, posted callback or async request is pending.</summary>
        public static bool IsIdle
        {
            get
            {
                return LeanTween.Count == 0 && context.Idle && pendingDestroy.Count == 0
                    && !behaviours.Any(b => b.live && !b.started && b.enabled);
            }
        }

        /// <summary>Runs frames until the loop is idle (or the game time runs out, or the game quits).</summary>
        public static void RunUntilIdle(float maxSeconds = 60f)
        {
            for (float t = 0; t < maxSeconds && !quitRequested; t += FrameTime)
            {
                Step();
                if (IsIdle) return;
                if (LeanTween.Count == 0 && !context.Idle) Thread.Sleep(2);
            }
        }

        /// <summary>Runs frames for the given seconds of game time.</summary>
        public static void Wait(float seconds)
        {
            for (float t = 0; t < seconds && !quitRequested; t += FrameTime) Step();
        }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            var stack = new Stack<GameObject>(roots.Where(r => !r.isAssetRoot).Reverse());
            while (stack.Count > 0)
            {
                var go = stack.Pop();
                yield return go;
                for (int i = go.transform.children.Count - 1; i >= 0; i--) stack.Push(go.transform.children[i].gameObject);
            }
        }

        /// <summary>Brings the lifecycle of a hierarchy up to date after a change of activity or parent.</summary>
        internal static void Refresh(GameObject go)
        {
            if (go.destroyed) return;
            foreach (var c in go.components.ToList())
            {
                if (!(c is MonoBehaviour b) || b.destroyed) continue;
                bool live = go.activeInHierarchy;
                if (live && !b.awoken)
                {
                    b.awoken = true;
                    Call(b, "Awake");
                    live = go.activeInHierarchy;
                }
                if (live && b.enabled && !b.live)
                {
                    b.live = true;
                    Call(b, "OnEnable");
                }
                else if ((!live || !b.enabled) && b.live)
                {
                    b.live = false;
                    Call(b, "OnDisable");
                }
            }
            foreach (var child in go.transform.children.ToList()) Refresh(child.gameObject);
        }

        internal static void Kill(MonoBehaviour b)
        {
            if (b.live)
            {
                b.live = false;
                Call(b, "OnDisable");
            }
            if (b.awoken) Call(b, "OnDestroy");
            b.destroyed = true;
            behaviours.Remove(b);
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Calls a lifecycle method by name; an exception is logged and the frame goes on, as in Unity.</summary>
        internal static void Call(MonoBehaviour b, string method)
        {
            var key = (b.GetType(), method);
            if (!methods.TryGetValue(key, out var m))
            {
                for (var t = b.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[key] = m;
            }
            if (m == null) return;
            // The returned value is discarded, so a Start declared as an IEnumerator, which Unity
            // runs as a coroutine, never runs its body here.
            try { m.Invoke(b, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        /// <summary>Unity's main-thread context: await continuations run on the frame loop.</summary>
        class FrameContext : SynchronizationContext
        {
            readonly Queue<(SendOrPostCallback, object)> queue = new Queue<(SendOrPostCallback, object)>();
            int outstanding;

            public bool Idle { get { lock (queue) return queue.Count == 0 && outstanding == 0; } }

            public override void Post(SendOrPostCallback d, object state) { lock (queue) queue.Enqueue((d, state)); }

            public override void Send(SendOrPostCallback d, object state) { d(state); }

            public override void OperationStarted() { Interlocked.Increment(ref outstanding); }

            public override void OperationCompleted() { Interlocked.Decrement(ref outstanding); }

            public override SynchronizationContext CreateCopy() { return this; }

            public void Drain()
            {
                while (true)
                {
                    (SendOrPostCallback d, object state) item;
                    lock (queue)
                    {
                        if (queue.Count == 0) return;
                        item = queue.Dequeue();
                    }
                    try { item.d(item.state); }
                    catch (Exception e) { Debug.LogException(e); }
                }
            }
        }
    }
}
