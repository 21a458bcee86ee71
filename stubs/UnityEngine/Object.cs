// Stand-in for Unity's engine (UnityEngine): Object, GameObject, Component, Behaviour, MonoBehaviour, Instantiate/Destroy
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public partial class Object
    {
        [NonSerialized] string _name;
        [NonSerialized] internal bool destroyed;

        public string name
        {
            get { Component c = this as Component; return c != null ? c.gameObject?.name : _name; }
            set { Component c = this as Component; if (c != null) c.gameObject.name = value; else _name = value; }
        }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object x, Object y) => IsNull(x) || IsNull(y) ? IsNull(x) && IsNull(y) : ReferenceEquals(x, y);
        public static bool operator !=(Object x, Object y) => !(x == y);
        public override bool Equals(object other) => ReferenceEquals(this, other) || (other == null && destroyed);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static void Destroy(Object obj) { if (!ReferenceEquals(obj, null)) Player.destroyQueue.Add(obj); }
        public static void Destroy(Object obj, float t)
        {
            if (t <= 0f) Destroy(obj);
            else Player.invokes.Add(new Player.Invocation { due = Time.time + t, call = () => Destroy(obj) });
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // For a child object this marks the root of its hierarchy as kept, while Unity accepts
            // only root objects and warns otherwise.
            if (go != null) go.transform.root.gameObject.keep = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            T[] all = FindObjectsOfType<T>();
            return all.Length > 0 ? all[0] : null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var list = new List<T>();
            foreach (GameObject root in GameObject.roots.ToArray()) root.Collect(list, false);
            return list.ToArray();
        }

        public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null, false);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Instantiate(original, parent, false);

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                // This is a shallow copy, so array and list fields stay shared with the original,
                // whereas Unity's Instantiate copies serialized data into new containers.
                var copy = (Object)original.MemberwiseClone();
                copy.name = original.name + "(Clone)";
                return (T)copy;
            }
            var map = new Dictionary<Object, Object>();
            var pairs = new List<Component>();
            GameObject go = src.CloneTree(map, pairs);
            go.name = src.name + "(Clone)";
            for (int i = 0; i < pairs.Count; i += 2) CopyFields(pairs[i], pairs[i + 1], map);
            GameObject.roots.Add(go);
            if (parent != null) go.transform.Attach(parent, worldPositionStays);
            GameObject.Refresh(go);
            return (T)map[original];
        }

        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        // 复制 Unity 会序列化的字段: 值类型, 字符串, Object 引用 (层级内的改指向副本), 以及它们的 List/数组
        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            FieldInfo[] fields;
            if (!fieldCache.TryGetValue(src.GetType(), out fields))
            {
                var list = new List<FieldInfo>();
                // Fields are chosen by the NonSerialized attribute alone, so private fields
                // without SerializeField are copied too. Fields of a serializable class type fail
                // Copyable and keep the value the clone's constructor gave them. Unity copies only
                // public or SerializeField fields and deep-copies serializable classes.
                for (Type t = src.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsDefined(typeof(NonSerializedAttribute), false) && Copyable(f.FieldType, true)) list.Add(f);
                fieldCache[src.GetType()] = fields = list.ToArray();
            }
            foreach (FieldInfo f in fields)
            {
                object v = f.GetValue(src);
                if (v is Array a)
                {
                    var b = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) b.SetValue(Remap(a.GetValue(i), map), i);
                    v = b;
                }
                else if (v is IList l && !(v is Object))
                {
                    var n = (IList)Activator.CreateInstance(v.GetType());
                    foreach (object e in l) n.Add(Remap(e, map));
                    v = n;
                }
                else v = Remap(v, map);
                f.SetValue(dst, v);
            }
        }

        static bool Copyable(Type t, bool outer)
        {
            if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (!outer) return false;
            if (t.IsArray) return Copyable(t.GetElementType(), false);
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && Copyable(t.GetGenericArguments()[0], false);
        }

        static object Remap(object v, Dictionary<Object, Object> map)
        {
            Object o = v as Object, n;
            return o != null && map.TryGetValue(o, out n) ? n : v;
        }
    }

    public sealed partial class GameObject : Object
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        [NonSerialized] internal readonly List<Component> comps = new List<Component>();
        [NonSerialized] internal bool template, keep;
        bool active = true;
        /// <summary>
        /// Any string is accepted as a tag, unlike Unity, which throws when the tag is not defined
        /// in the tag manager.
        /// </summary>
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; private set; }
        public GameObject gameObject => this;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { roots.Add(this); }

        internal GameObject(string name, bool template)
        {
            this.name = name;
            this.template = template;
            // Every object gets a RectTransform, whereas Unity gives non-UI objects a plain
            // Transform.
            transform = new RectTransform();
            Attach(transform);
        }

        void Attach(Component c)
        {
            c.gameObject = this;
            comps.Add(c);
            if (c is MonoBehaviour m) Player.behaviours.Add(m);
            if (c is BoxCollider2D b) Player.colliders.Add(b);
            if (c is Rigidbody2D r) Player.bodies.Add(r);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => ActiveChain && !transform.root.gameObject.template;
        internal bool ActiveChain
        {
            get { for (Transform t = transform; t != null; t = t.parent) if (!t.gameObject.active) return false; return true; }
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            Refresh(this);
        }

        /// <summary>
        /// This only compares strings, while Unity logs an error when the tag is not defined.
        /// </summary>
        public bool CompareTag(string t) => tag == t;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return transform;
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (c is MonoBehaviour m) m.Refresh(activeInHierarchy);
            return c;
        }

        public T GetComponent<T>() { foreach (Component c in comps) if (c is T t) return t; return default(T); }
        public Component GetComponent(Type type) { foreach (Component c in comps) if (type.IsInstanceOfType(c)) return c; return null; }
        public T[] GetComponents<T>() { var l = new List<T>(); foreach (Component c in comps) if (c is T t) l.Add(t); return l.ToArray(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { T[] a = GetComponentsInChildren<T>(includeInactive); return a.Length > 0 ? a[0] : default(T); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            if (includeInactive || ActiveChain) Collect(list, includeInactive);
            return list.ToArray();
        }

        internal void Collect<T>(List<T> list, bool includeInactive)
        {
            if (!includeInactive && !active) return;
            foreach (Component c in comps) if (c is T t && !c.destroyed) list.Add(t);
            foreach (Transform ch in transform.children.ToArray()) ch.gameObject.Collect(list, includeInactive);
        }

        // GameObject.Find: 只找激活的对象; "a/b/c" 匹配层级中任意位置的这一串名字, 以 '/' 开头则从根开始
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            bool fromRoot = name[0] == '/';
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject root in roots.ToArray())
            {
                GameObject hit = root.FindChain(parts, fromRoot);
                if (hit != null) return hit;
            }
            return null;
        }

        GameObject FindChain(string[] parts, bool fromRoot)
        {
            if (!active || destroyed) return null;
            Transform t = transform;
            int i = parts.Length - 1;
            if (name == parts[i])
            {
                while (i > 0 && t.parent != null && t.parent.name == parts[i - 1]) { t = t.parent; i--; }
                if (i == 0 && (!fromRoot || t.parent == null)) return this;
            }
            foreach (Transform ch in transform.children.ToArray())
            {
                GameObject hit = ch.gameObject.FindChain(parts, fromRoot);
                if (hit != null) return hit;
            }
            return null;
        }

        internal GameObject CloneTree(Dictionary<Object, Object> map, List<Component> pairs)
        {
            var go = new GameObject(name, false) { tag = tag, layer = layer, active = active };
            map[this] = go;
            map[transform] = go.transform;
            pairs.Add(transform); pairs.Add(go.transform);
            foreach (Component c in comps)
            {
                if (c is Transform) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(n);
                map[c] = n;
                pairs.Add(c); pairs.Add(n);
            }
            foreach (Transform ch in transform.children)
            {
                GameObject cg = ch.gameObject.CloneTree(map, pairs);
                cg.transform.parentT = go.transform;
                go.transform.children.Add(cg.transform);
            }
            return go;
        }

        // 激活状态变化后: Awake (首次激活), OnEnable/OnDisable, 失活时停止协程
        internal static void Refresh(GameObject go)
        {
            if (go.destroyed) return;
            bool live = go.activeInHierarchy;
            foreach (Component c in go.comps.ToArray())
                if (c is MonoBehaviour m) m.Refresh(live);
            foreach (Transform ch in go.transform.children.ToArray()) Refresh(ch.gameObject);
        }

        internal void DestroyNow()
        {
            if (destroyed) return;
            foreach (Transform ch in transform.children.ToArray()) ch.gameObject.DestroyNow();
            foreach (Component c in comps.ToArray()) if (!(c is Transform)) c.DestroyNow();
            destroyed = transform.destroyed = true;
            transform.Detach();
            roots.Remove(this);
        }
    }

    public partial class Component : Object
    {
        [NonSerialized] GameObject go;
        public GameObject gameObject { get { return go; } internal set { go = value; } }
        public Transform transform => go.transform;
        public string tag { get { return go.tag; } set { go.tag = value; } }
        public bool CompareTag(string t) => go.tag == t;
        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(Type type) => go.GetComponent(type);
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
        public bool TryGetComponent(Type type, out Component component) { component = go.GetComponent(type); return component != null; }
        public bool TryGetComponent<T>(out T component) { component = go.GetComponent<T>(); return component != null; }

        internal virtual void DestroyNow()
        {
            if (destroyed) return;
            destroyed = true;
            go.comps.Remove(this);
            if (this is BoxCollider2D b) Player.colliders.Remove(b);
            if (this is Rigidbody2D r) Player.bodies.Remove(r);
        }
    }

    public partial class Behaviour : Component
    {
        bool _enabled = true;
        public bool enabled
        {
            get { return _enabled; }
            set { if (_enabled == value) return; _enabled = value; if (this is MonoBehaviour m) m.Refresh(gameObject.activeInHierarchy); }
        }
        public bool isActiveAndEnabled => _enabled && gameObject.activeInHierarchy;
    }

    public partial class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoke, started, running;

        internal void Refresh(bool live)
        {
            if (destroyed) return;
            if (live && !awoke) { awoke = true; Player.Send(this, Player.Msg.Awake); if (destroyed) return; }
            bool on = enabled && awoke && gameObject.activeInHierarchy;
            if (on != running) { running = on; Player.Send(this, on ? Player.Msg.OnEnable : Player.Msg.OnDisable); }
            if (!gameObject.activeInHierarchy) StopAllCoroutines();
        }

        internal override void DestroyNow()
        {
            if (destroyed) return;
            if (running) { running = false; Player.Send(this, Player.Msg.OnDisable); }
            if (awoke) Player.Send(this, Player.Msg.OnDestroy);
            StopAllCoroutines();
            CancelInvoke();
            Player.behaviours.Remove(this);
            base.DestroyNow();
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) return null;
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = this };
            co.stack.Push(routine);
            Player.coroutines.Add(co);
            co.Step();
            return co;
        }

        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in Player.coroutines) if (c.owner == this && c.stack.Count > 0 && c.stack.ToArray()[c.stack.Count - 1] == routine) c.done = true;
        }
        public void StopAllCoroutines() { foreach (Coroutine c in Player.coroutines) if (c.owner == this) c.done = true; }

        public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            MethodInfo mi = Player.FindMethod(GetType(), methodName, Type.EmptyTypes);
            if (mi == null) { Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called."); return; }
            Player.invokes.Add(new Player.Invocation { owner = this, method = methodName, due = Time.time + time, rate = repeatRate, call = () => Player.Call(this, mi, null) });
        }
        public void CancelInvoke() { foreach (Player.Invocation i in Player.invokes) if (i.owner == this) i.cancelled = true; }
        public void CancelInvoke(string methodName) { foreach (Player.Invocation i in Player.invokes) if (i.owner == this && i.method == methodName) i.cancelled = true; }
        public bool IsInvoking(string methodName) => Player.invokes.Exists(i => i.owner == this && i.method == methodName && !i.cancelled);
    }
}
