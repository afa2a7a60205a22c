// Stand-in for the Unity engine's object model: Object, Component, Behaviour, MonoBehaviour, GameObject and
// Transform, with the blank-placeholder rule for prefabs and scenes that are not in the repository
// (a blank object answers every child lookup and GetComponent with a new blank one that stays).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Every object in the world hangs from a root kept in EngineLoop.roots. Lookups walk those
    /// roots' subtrees, and destruction, activation changes and parenting go through EngineLoop,
    /// which runs the lifecycle. A GameObject owns its Transform as the first entry of its
    /// component list.
    /// </summary>
    public class Object
    {
        static int lastId;
        int id = ++lastId;
        string objName = "";
        internal bool destroyed;

        public virtual string name { get => objName; set => objName = value; }
        public int GetInstanceID() => id;
        public override string ToString() => name + " (" + GetType().FullName + ")";

        static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool da = Dead(a), db = Dead(b);
            if (da || db) return da && db;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
        public override int GetHashCode() => id;

        internal Object CopyBare()
        {
            Object o = (Object)MemberwiseClone();
            o.id = ++lastId;
            return o;
        }

        public static void Destroy(Object obj) => EngineLoop.QueueDestroy(obj, 0f);
        public static void Destroy(Object obj, float t) => EngineLoop.QueueDestroy(obj, t);
        public static void DestroyObject(Object obj) => EngineLoop.QueueDestroy(obj, 0f);
        public static void DestroyObject(Object obj, float t) => EngineLoop.QueueDestroy(obj, t);
        public static void DestroyImmediate(Object obj) => EngineLoop.DestroyNow(obj);
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) => EngineLoop.DestroyNow(obj);
        /// <summary>
        /// For an object below a parent, this marks that object's whole root, unlike Unity, which
        /// only applies it to root objects and warns otherwise.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.keepOnLoad = true;
        }

        public static Object Instantiate(Object original) => Cloner.Clone(original, null, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Cloner.Clone(original, position, rotation);
        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Cloner.Clone(original, position, rotation);

        public static T FindObjectOfType<T>() where T : Object { Object[] all = FindObjectsOfType(typeof(T)); return all.Length > 0 ? (T)all[0] : null; }
        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject root in EngineLoop.roots.ToArray())
                foreach (GameObject go in root.Subtree())
                {
                    if (!go.activeInHierarchy) continue;
                    if (type.IsInstanceOfType(go)) found.Add(go);
                    foreach (Component c in go.comps)
                        if (type.IsInstanceOfType(c) && !c.destroyed) found.Add(c);
                }
            return found.ToArray();
        }
        public static T[] FindObjectsOfType<T>() where T : Object => Array.ConvertAll(FindObjectsOfType(typeof(T)), o => (T)o);
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go?.transform;
        public override string name { get => go != null ? go.name : base.name; set { if (go != null) go.name = value; else base.name = value; } }

        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(Type type) => go.GetComponent(type);
        public Component GetComponent(string type) => go.GetComponent(type);
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => go.GetComponentsInChildren<T>(includeInactive);
        public Component[] GetComponentsInChildren(Type type) => go.GetComponentsInChildren(type);
        public Component[] GetComponentsInChildren(Type type, bool includeInactive) => go.GetComponentsInChildren(type, includeInactive);
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();

        public void SendMessage(string methodName) => go.SendMessage(methodName);
        public void SendMessage(string methodName, object value) => go.SendMessage(methodName, value);
        public void SendMessage(string methodName, SendMessageOptions options) => go.SendMessage(methodName, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => go.SendMessage(methodName, value, options);
        public void SendMessageUpwards(string methodName) => go.SendMessageUpwards(methodName);
        public void SendMessageUpwards(string methodName, object value) => go.SendMessageUpwards(methodName, value);
        public void SendMessageUpwards(string methodName, SendMessageOptions options) => go.SendMessageUpwards(methodName, options);
        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) => go.SendMessageUpwards(methodName, value, options);
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (this is MonoBehaviour mb) EngineLoop.EnabledChanged(mb);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public static void print(object message) => Debug.Log(message);

        public Coroutine StartCoroutine(IEnumerator routine) => EngineLoop.StartCoroutine(this, routine, null);
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Messages.Find(GetType(), methodName, value);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            IEnumerator routine = (IEnumerator)Messages.Invoke(this, m, value);
            return routine == null ? null : EngineLoop.StartCoroutine(this, routine, methodName);
        }
        public void StopCoroutine(IEnumerator routine) => EngineLoop.StopCoroutines(this, c => c.routine == routine);
        public void StopCoroutine(Coroutine routine) => EngineLoop.StopCoroutines(this, c => c == routine);
        public void StopCoroutine(string methodName) => EngineLoop.StopCoroutines(this, c => c.methodName == methodName);
        public void StopAllCoroutines() => EngineLoop.StopCoroutines(this, c => !c.isInvoke);

        public void Invoke(string methodName, float time) => EngineLoop.Invoke(this, methodName, time);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal Transform tr;
        internal bool activeFlag = true;
        internal bool blank;      // a stand-in for a prefab or scene object that is not in the repository
        internal bool inWorld;    // false for assets (prefabs loaded from Resources), which get no lifecycle
        internal bool keepOnLoad;
        // the assemblies (besides the engine's) whose components the code added to this blank object itself: it builds
        // them in code, so a lookup of another of their kinds finds none rather than making a blank one
        internal HashSet<System.Reflection.Assembly> built;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true, false) { }
        public GameObject(string name, params Type[] components) : this(name, true, false)
        {
            foreach (Type t in components) AddComponent(t);
        }
        internal GameObject(string name, bool inWorld, bool blank)
        {
            this.name = name;
            this.inWorld = inWorld;
            this.blank = blank;
            tr = new Transform { go = this };
            comps.Add(tr);
            if (inWorld) EngineLoop.roots.Add(this);
        }

        public Transform transform => tr;
        public GameObject gameObject => this;
        public int layer { get; set; }
        /// <summary>
        /// Any string is accepted, unlike Unity, where setting a tag that is not defined throws.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool activeSelf => activeFlag;
        public bool activeInHierarchy => activeFlag && (tr.parentT == null || tr.parentT.go.activeInHierarchy);
        internal bool live => !destroyed && inWorld && activeInHierarchy;

        public void SetActive(bool value)
        {
            if (activeFlag == value) return;
            EngineLoop.ChangeActivation(this, () => activeFlag = value);
        }

        internal IEnumerable<GameObject> Subtree()
        {
            yield return this;
            foreach (Transform c in tr.children.ToArray())
                foreach (GameObject g in c.go.Subtree()) yield return g;
        }

        // ---- components ----
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type) => AddComponent(type, false);
        /// <summary>made: the blank object makes the component itself (a lookup, a loaded asset), as a prefab would
        /// hold it wired; on an explicit add the game's own component fields stay null, as the code wires them.</summary>
        internal Component AddComponent(Type type, bool made)
        {
            if (type == typeof(Transform)) return tr;
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (req != null && GetComponentNoBlank(req) == null && CanCreate(req)) AddComponent(blank ? EngineLoop.RequiredKind?.Invoke(req) ?? req : req, made);
            Component c = (Component)Activator.CreateInstance(type, true);
            if (blank && !made && type.Assembly != typeof(Object).Assembly) (built ??= new HashSet<System.Reflection.Assembly>()).Add(type.Assembly);
            c.go = this;
            comps.Add(c);
            if (blank) Placeholders.FillFields(c, made);
            if (c is MonoBehaviour mb) EngineLoop.Register(mb);
            if (live) EngineLoop.Awaken(c);
            return c;
        }

        bool Makes(Type t) => blank && CanCreate(t) && (built == null || !built.Contains(t.Assembly));
        internal static bool CanCreate(Type t) =>
            t != null && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.IsInterface && !t.ContainsGenericParameters;

        internal Component GetComponentNoBlank(Type type)
        {
            foreach (Component c in comps)
                if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }
        internal Component GetOrBlank(Type type)
        {
            Component c = GetComponentNoBlank(type);
            if (c == null && Makes(type)) c = AddComponent(type, true);
            return c;
        }
        public T GetComponent<T>() => (T)(object)GetOrBlank(typeof(T));
        public Component GetComponent(Type type) => GetOrBlank(type);
        public Component GetComponent(string type)
        {
            Type t = Messages.TypeByName(type);
            return t == null ? null : GetOrBlank(t);
        }
        public T[] GetComponents<T>() => Array.ConvertAll(GetComponents(typeof(T)), c => (T)(object)c);
        public Component[] GetComponents(Type type) => comps.FindAll(c => type.IsInstanceOfType(c) && !c.destroyed).ToArray();

        public T GetComponentInChildren<T>() => (T)(object)GetComponentInChildren(typeof(T), false);
        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            Component[] all = GetComponentsInChildren(type, includeInactive);
            if (all.Length > 0) return all[0];
            return Makes(type) ? AddComponent(type, true) : null;
        }
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) =>
            Array.ConvertAll(GetComponentsInChildren(typeof(T), includeInactive), c => (T)(object)c);
        public Component[] GetComponentsInChildren(Type type) => GetComponentsInChildren(type, false);
        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            List<Component> found = new List<Component>();
            Collect(this, type, includeInactive, found, true);
            return found.ToArray();
        }
        static void Collect(GameObject g, Type type, bool includeInactive, List<Component> found, bool top)
        {
            if (!includeInactive && !g.activeSelf && !top) return;
            found.AddRange(g.GetComponents(type));
            foreach (Transform c in g.tr.children) Collect(c.go, type, includeInactive, found, false);
        }
        public T GetComponentInParent<T>() => (T)(object)GetComponentInParent(typeof(T));
        public Component GetComponentInParent(Type type)
        {
            // Inactive objects on the way up are searched as well, unlike Unity, whose
            // GetComponentInParent skips components on inactive objects by default.
            for (Transform t = tr; t != null; t = t.parentT)
            {
                Component c = t.go.GetComponentNoBlank(type);
                if (c != null) return c;
            }
            return Makes(type) ? AddComponent(type, true) : null;
        }

        // ---- messages ----
        public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!Messages.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public void SendMessageUpwards(string methodName) => SendMessageUpwards(methodName, null, SendMessageOptions.RequireReceiver);
        public void SendMessageUpwards(string methodName, object value) => SendMessageUpwards(methodName, value, SendMessageOptions.RequireReceiver);
        public void SendMessageUpwards(string methodName, SendMessageOptions options) => SendMessageUpwards(methodName, null, options);
        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
        {
            bool any = false;
            for (Transform t = tr; t != null; t = t.parentT) any |= Messages.Send(t.go, methodName, value);
            if (!any && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        // ---- finding ----
        /// <summary>By name among active objects; "a/b/c" is a path from a root (a blank root answers it with blank children).</summary>
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            if (name.IndexOf('/') >= 0)
            {
                string path = name.TrimStart('/');
                int slash = path.IndexOf('/');
                string first = slash < 0 ? path : path.Substring(0, slash);
                foreach (GameObject root in EngineLoop.roots.ToArray())
                {
                    if (root.destroyed || !root.activeSelf || root.name != first) continue;
                    if (slash < 0) return root;
                    Transform t = root.tr.Find(path.Substring(slash + 1));
                    if (t != null && t.go.activeInHierarchy) return t.go;
                }
                return null;
            }
            foreach (GameObject root in EngineLoop.roots.ToArray())
                foreach (GameObject g in root.Subtree())
                    if (g.name == name && g.activeInHierarchy && !g.destroyed) return g;
            return null;
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 lp;
        Quaternion lr = Quaternion.identity;
        Vector3 ls = Vector3.one;

        public Vector3 localPosition { get => lp; set => lp = value; }
        public Quaternion localRotation { get => lr; set => lr = value; }
        public Vector3 localScale { get => ls; set => ls = value; }
        public Vector3 localEulerAngles { get => lr.eulerAngles; set => lr = Quaternion.Euler(value); }
        public Vector3 position
        {
            get => parentT == null ? lp : parentT.TransformPoint(lp);
            set => lp = parentT == null ? value : parentT.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => parentT == null ? lr : parentT.rotation * lr;
            set => lr = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        /// <summary>
        /// Scales multiply axis by axis, without regard to rotation, unlike Unity, whose lossy
        /// scale accounts for a parent that is rotated against its child.
        /// </summary>
        public Vector3 lossyScale => parentT == null ? ls : Vector3.Scale(parentT.lossyScale, ls);
        public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
        public Vector3 up => rotation * Vector3.up;

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 q = lr * Vector3.Scale(ls, p) + lp;
            return parentT == null ? q : parentT.TransformPoint(q);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (parentT != null) p = parentT.InverseTransformPoint(p);
            Vector3 q = Quaternion.Inverse(lr) * (p - lp);
            return new Vector3(Div(q.x, ls.x), Div(q.y, ls.y), Div(q.z, ls.z));
        }
        static float Div(float a, float b) => b == 0 ? 0 : a / b;

        public void Translate(Vector3 t) => position += rotation * t;
        public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));
        public void Rotate(Vector3 eulers) => lr = lr * Quaternion.Euler(eulers);

        // ---- hierarchy ----
        public Transform parent { get => parentT; set => SetParent(value, true); }
        public Transform root { get { Transform t = this; while (t.parentT != null) t = t.parentT; return t; } }
        public int childCount => children.Count;
        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == this || p == parentT || (p != null && p.IsChildOf(this))) return;
            Vector3 wp = position; Quaternion wr = rotation; Vector3 ws = lossyScale;
            EngineLoop.ChangeActivation(go, () =>
            {
                if (parentT != null) parentT.children.Remove(this); else EngineLoop.roots.Remove(go);
                parentT = p;
                if (p != null)
                {
                    p.children.Add(this);
                    if (p.go.inWorld && !go.inWorld) foreach (GameObject g in go.Subtree()) g.inWorld = true;
                }
                else if (go.inWorld) EngineLoop.roots.Add(go);
            });
            if (worldPositionStays)
            {
                position = wp; rotation = wr;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                ls = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
            }
        }
        internal bool IsChildOf(Transform p)
        {
            for (Transform t = this; t != null; t = t.parentT) if (t == p) return true;
            return false;
        }

        public Transform GetChild(int index)
        {
            if (go.blank)
                while (children.Count <= index) Placeholders.MakeChild(this, "Child" + children.Count);
            return index >= 0 && index < children.Count ? children[index] : throw new UnityException("Transform child out of bounds");
        }
        public Transform Find(string name)
        {
            if (name == null) return null;
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (Transform c in t.children)
                    if (c.go.name == part && !c.destroyed) { next = c; break; }
                if (next == null && t.go.blank) next = Placeholders.MakeChild(t, part);
                if (next == null) return null;
                t = next;
            }
            return t;
        }
        public Transform FindChild(string name) => Find(name);
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
    }
}
