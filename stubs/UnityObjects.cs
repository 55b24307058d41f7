// Stand-in for the Unity engine's object model: Object, GameObject, Component, Transform, Behaviour, MonoBehaviour
// (messages by name, coroutines, Invoke) and Instantiate, a deep copy that points references inside the copy at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name = "";
        [NonSerialized] internal bool destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Cloner.Clone(original, parent);
        public static void Destroy(Object obj, float t = 0) => Engine.Destroy(obj, t);
        public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);
        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
    }

    public class GameObject : Object
    {
        [NonSerialized] internal List<Component> components = new List<Component>();
        [NonSerialized] internal bool asset, live;
        [NonSerialized] public Transform transform;
        bool active = true;

        internal GameObject(bool bare) { }
        public GameObject(string name = "New Game Object", params Type[] comps)
        {
            this.name = name;
            Engine.objects.Add(this);
            Attach(comps.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            foreach (var t in comps.Where(t => t != typeof(RectTransform)))
                AddComponent(t);
            Refresh();
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            if (c is Transform t)
                transform = t;
            components.Add(c);
        }

        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => !asset && !destroyed && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
            Refresh();
        }

        internal void Refresh()
        {
            bool now = activeInHierarchy;
            if (now != live)
            {
                live = now;
                foreach (var b in components.OfType<MonoBehaviour>().ToArray())
                    if (now) b.Activate(); else b.Deactivate();
            }
            foreach (var child in transform.children.ToArray())
                child.gameObject.Refresh();
        }

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            Attach(c);
            if (c is MonoBehaviour b && live)
                b.Activate();
            return c;
        }
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            if (includeInactive || activeInHierarchy)
            {
                list.AddRange(components.OfType<T>());
                foreach (var child in transform.children)
                    list.AddRange(child.gameObject.GetComponentsInChildren<T>(includeInactive));
            }
            return list.ToArray();
        }

        public static GameObject Find(string path)
        {
            var parts = path.TrimStart('/').Split('/');
            var roots = Engine.objects.Where(g => g.activeInHierarchy && g.name == parts[0] && (!path.StartsWith("/") || g.transform.parent == null));
            foreach (var root in roots.ToArray())
            {
                Transform t = root.transform;
                for (int i = 1; i < parts.Length && t != null; i++)
                    t = t.Find(parts[i]);
                if (t != null && t.gameObject.activeInHierarchy)
                    return t.gameObject;
            }
            return null;
        }

        public void SendMessage(string methodName, object value = null)
        {
            foreach (var b in components.OfType<MonoBehaviour>().ToArray())
                Engine.Call(b, methodName, value);
        }
    }

    public class Component : Object
    {
        [NonSerialized] public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public void SendMessage(string methodName, object value = null) => gameObject.SendMessage(methodName, value);
    }

    public class Transform : Component
    {
        [NonSerialized] internal Transform _parent;
        [NonSerialized] internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        Vector3 euler;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get => _parent; set => SetParent(value); }
        public int childCount => children.Count;
        public Transform GetChild(int i) => children[i];
        /// <summary>
        /// Besides an exact name, a child named n plus "(Clone)" also matches here, which Unity's
        /// Transform.Find does not allow; the first match in sibling order wins.
        /// </summary>
        public Transform Find(string n) => children.FirstOrDefault(c => c.name == n || c.name == n + "(Clone)");
        public new string name { get => gameObject.name; set => gameObject.name = value; }
        public void SetAsLastSibling()
        {
            if (_parent != null) { _parent.children.Remove(this); _parent.children.Add(this); }
        }

        public Vector3 localEulerAngles
        {
            get => euler;
            // Only z is wrapped into 0 to 360, so -90 becomes 270 and 450 becomes 90; x and y are
            // kept as given but turn nothing here, unlike Unity, which rotates about all three
            // axes.
            set => euler = new Vector3(value.x, value.y, ((value.z % 360) + 360) % 360);
        }
        /// <summary>
        /// World z is the plain sum of local z angles up the parents and is never wrapped, so it
        /// can pass 360, unlike Unity, whose eulerAngles stay within 0 to 360; x and y always read
        /// 0.
        /// </summary>
        public Vector3 eulerAngles => new Vector3(0, 0, WorldAngle);
        public void Rotate(Vector3 eulers) => localEulerAngles = euler + eulers;

        float WorldAngle => euler.z + (_parent != null ? _parent.WorldAngle : 0);
        public Vector3 lossyScale
        {
            get
            {
                var p = _parent != null ? _parent.lossyScale : Vector3.one;
                return new Vector3(localScale.x * p.x, localScale.y * p.y, localScale.z * p.z);
            }
        }

        /// <summary>
        /// Rotation is about z only, unlike Unity: a point is scaled, turned, moved by
        /// localPosition and passed up the parents, so with localScale 2 and angle 90, (1, 0, 0)
        /// becomes (0, 2, 0) plus localPosition.
        /// </summary>
        public Vector3 TransformPoint(Vector3 p)
        {
            float a = euler.z * Mathf.Deg2Rad, x = p.x * localScale.x, y = p.y * localScale.y;
            var local = new Vector3(x * MathF.Cos(a) - y * MathF.Sin(a) + localPosition.x, x * MathF.Sin(a) + y * MathF.Cos(a) + localPosition.y, p.z * localScale.z + localPosition.z);
            return _parent != null ? _parent.TransformPoint(local) : local;
        }
        public Vector3 InverseTransformPoint(Vector3 w)
        {
            var p = (_parent != null ? _parent.InverseTransformPoint(w) : w) - localPosition;
            float a = -euler.z * Mathf.Deg2Rad;
            float x = p.x * MathF.Cos(a) - p.y * MathF.Sin(a), y = p.x * MathF.Sin(a) + p.y * MathF.Cos(a);
            return new Vector3(Div(x, localScale.x), Div(y, localScale.y), Div(p.z, localScale.z));
        }
        static float Div(float a, float b) => b == 0 ? 0 : a / b;

        public Vector3 position
        {
            get => _parent != null ? _parent.TransformPoint(localPosition) : localPosition;
            set => localPosition = _parent != null ? _parent.InverseTransformPoint(value) : value;
        }

        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            Vector3 pos = position, scale = lossyScale;
            float angle = WorldAngle;
            _parent?.children.Remove(this);
            _parent = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                var ps = p != null ? p.lossyScale : Vector3.one;
                localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
                localEulerAngles = new Vector3(0, 0, angle - (p != null ? p.WorldAngle : 0));
            }
            gameObject.Refresh();
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value)
                    return;
                _enabled = value;
                if (this is MonoBehaviour b && b.awoken && gameObject.live)
                    Engine.Call(b, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class Coroutine
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal double resumeAt;
        internal long frame;
    }

    public class YieldInstruction { }
    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    /// <summary>
    /// Here it derives from WaitForSeconds, unlike Unity, where it is a CustomYieldInstruction, so
    /// any code that tests for WaitForSeconds also takes it.
    /// </summary>
    public class WaitForSecondsRealtime : WaitForSeconds
    {
        public WaitForSecondsRealtime(float time) : base(time) { }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started;

        internal void Activate()
        {
            if (!awoken)
            {
                awoken = true;
                Engine.behaviours.Add(this);
                Engine.Call(this, "Awake");
            }
            if (enabled && gameObject.live)
                Engine.Call(this, "OnEnable");
        }

        internal void Deactivate()
        {
            Engine.coroutines.RemoveAll(c => c.owner == this);
            if (enabled && awoken)
                Engine.Call(this, "OnDisable");
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { routine = routine, owner = this, frame = Engine.frame };
            Engine.coroutines.Add(c);
            Engine.Advance(c);
            return c;
        }
        public void StopCoroutine(Coroutine c) => Engine.coroutines.Remove(c);

        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Engine.now + time));
        public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName);
    }

    static class Cloner
    {
        internal static Object Clone(Object original, Transform parent)
        {
            if (original is Component comp)
                return ((GameObject)Clone(comp.gameObject, parent)).GetComponent(comp.GetType());
            if (!(original is GameObject go))
            {
                var copy = original is Material mat ? mat.Copy() : (Object)MemberwiseCopy(original);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var root = Shell(go, map);
            foreach (var pair in map.ToArray())
                if (pair.Key is Component c)
                    CopyFields(c, pair.Value, map);
            root.name = go.name + "(Clone)";
            var t = root.transform;
            t.localPosition = go.transform.localPosition;
            t.localEulerAngles = go.transform.localEulerAngles;
            t.localScale = go.transform.localScale;
            if (parent != null)
                t.SetParent(parent, false);
            foreach (var g in map.Values.OfType<GameObject>())
                Engine.objects.Add(g);
            root.Refresh();
            return root;
        }

        static GameObject Shell(GameObject go, Dictionary<object, object> map)
        {
            var copy = new GameObject(true) { name = go.name };
            typeof(GameObject).GetField("active", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(copy, go.activeSelf);
            map[go] = copy;
            foreach (var c in go.components)
            {
                var cc = (Component)Activator.CreateInstance(c.GetType());
                map[c] = cc;
                copy.Attach(cc);
            }
            foreach (var child in go.transform.children)
            {
                var cg = Shell(child.gameObject, map);
                cg.transform._parent = copy.transform;
                copy.transform.children.Add(cg.transform);
            }
            return copy;
        }

        static object MemberwiseCopy(object o) => typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, null);

        static IEnumerable<FieldInfo> Fields(Type t)
        {
            for (; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return f;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            foreach (var f in Fields(from.GetType()))
            {
                if (f.IsNotSerialized || f.IsInitOnly)
                    continue;
                bool engineField = f.DeclaringType.Assembly == typeof(Cloner).Assembly;
                if (!engineField && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)
                    continue;
                if (!engineField && typeof(Delegate).IsAssignableFrom(f.FieldType))
                    continue;
                f.SetValue(to, Copy(f.GetValue(from), map, engineField));
            }
        }

        static object Copy(object v, Dictionary<object, object> map, bool engine)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case string _: return v;
                case Delegate _: return engine ? v : null;
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++)
                        arr.SetValue(Copy(a.GetValue(i), map, engine), i);
                    return arr;
                case IList list when v.GetType().IsGenericType:
                    var l = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var e in list)
                        l.Add(Copy(e, map, engine));
                    return l;
            }
            var type = v.GetType();
            if (type.IsValueType || (type.Attributes & TypeAttributes.Serializable) == 0)
                return v;
            var copy = Activator.CreateInstance(type, true);
            CopyFields(v, copy, map);
            return copy;
        }
    }
}
