// Stand-in for the Unity engine's player loop: lifecycle messages, the frame (FixedUpdate, Start, Update,
// coroutines, LateUpdate, end of frame, destroys, scene loads), coroutines and their yield forms, Time, and
// EngineLoop: the small driver the host program and the tests use to run the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>What the host and the tests use to drive the engine stand-in.</summary>
    public static class EngineLoop
    {
        /// <summary>The data folder: Application.dataPath, WWW's jar:file URLs, Resources (DataFolder/Resources).</summary>
        public static string DataFolder { get; set; } = ".";
        /// <summary>The save folder: Application.persistentDataPath and the PlayerPrefs file.</summary>
        public static string SaveFolder { get; set; } = "save";
        /// <summary>The length of one frame in unscaled seconds (Time.deltaTime is this times Time.timeScale).</summary>
        public static float FrameLength { get; set; } = 1f / 30f;
        /// <summary>Errors and exceptions logged so far (Debug.LogError / LogException, exceptions thrown by messages).</summary>
        public static int ErrorCount { get; internal set; }
        /// <summary>Raised with the scene's name after a scene load has put its blank root object in place
        /// (the host builds there what that scene holds, e.g. the main scene's GameApp object).</summary>
        public static event Action<string> SceneLoaded;
        /// <summary>Raised with the path and the blank prefab when Resources.Load first makes a blank GameObject
        /// (the host gives it there what that prefab holds and the code finds by name).</summary>
        public static event Action<string, GameObject> PrefabLoaded;
        internal static void OnPrefabLoaded(string path, GameObject prefab) => PrefabLoaded?.Invoke(path, prefab);
        /// <summary>The kind of asset kept at a path where an untyped Resources.Load can not tell it (the host knows the
        /// project's materials); null or no answer: a prefab.</summary>
        public static Func<string, Type> AssetKind;
        /// <summary>The kind a blank object makes for a component another one requires, where the prefab holds a
        /// particular one (the host knows which); null or no answer: the required kind itself.</summary>
        public static Func<Type, Type> RequiredKind;
        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested { get; internal set; }

        internal static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
        static readonly List<KeyValuePair<string, AsyncOperation>> pendingScenes = new List<KeyValuePair<string, AsyncOperation>>();
        static float fixedAccumulator;
        static bool inEndOfFrame;
        static Vector2? finger;
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

        /// <summary>Puts the finger down at (or moves it to) this screen point, or lifts it (null), from the next frame on:
        /// Input gives it as a touch that begins, moves or stays, and ends on the frame after it is lifted.</summary>
        public static void SetFinger(Vector2? screenPoint) => finger = screenPoint;
        /// <summary>Holds a key down or lets it go from the next frame on (Input.GetKeyDown on the frame it goes down).</summary>
        public static void SetKey(KeyCode key, bool down)
        {
            if (down) keys.Add(key); else keys.Remove(key);
        }

        /// <summary>Runs one frame.</summary>
        public static void RunFrame()
        {
            Time.deltaTime = FrameLength * Time.timeScale;
            Time.frameCount++;
            Time.realtimeSinceStartup += FrameLength;
            Input.NextFrame(finger, keys);

            // FixedUpdate at the fixed step, as often as the scaled time asks.
            fixedAccumulator += Time.deltaTime;
            float dt = Time.deltaTime;
            while (fixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                foreach (MonoBehaviour b in behaviours.ToArray())
                    if (Running(b)) Messages.Call(b, "FixedUpdate", null, true);
            }
            Time.deltaTime = dt;
            Time.time += dt;
            Time.smoothDeltaTime = dt;

            foreach (MonoBehaviour b in behaviours.ToArray())
                if (Active(b) && b.enabled && !b.started)
                {
                    b.started = true;
                    Messages.Call(b, "Start", null, true);
                }
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (Running(b)) Messages.Call(b, "Update", null, true);
            Animation.TickAll();
            RunCoroutines(false);
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (Running(b)) Messages.Call(b, "LateUpdate", null, true);

            inEndOfFrame = true;
            RunCoroutines(true);
            inEndOfFrame = false;
            for (int i = 0; i < pendingDestroys.Count; i++)
                if (pendingDestroys[i].Value <= Time.time)
                {
                    Object o = pendingDestroys[i].Key;
                    pendingDestroys.RemoveAt(i--);
                    DestroyNow(o);
                }
            behaviours.RemoveAll(b => b.destroyed);
            coroutines.RemoveAll(c => c.done);
            LoadPendingScenes();
        }

        /// <summary>Runs frames until the given number of unscaled seconds has passed (at least one frame).</summary>
        public static void Run(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds / FrameLength));
            for (int i = 0; i < frames; i++) RunFrame();
        }

        /// <summary>Destroys every object (kept-on-load ones too) and resets time, caches and the saved-settings cache.</summary>
        public static void Reset()
        {
            foreach (GameObject g in roots.ToArray()) DestroyNow(g);
            roots.Clear();
            behaviours.Clear();
            coroutines.Clear();
            pendingDestroys.Clear();
            pendingScenes.Clear();
            Resources.ClearCache();
            PlayerPrefs.Forget();
            Time.time = Time.realtimeSinceStartup = 0;
            Time.frameCount = 0;
            Time.timeScale = 1;
            fixedAccumulator = 0;
            finger = null;
            keys.Clear();
            Input.Forget();
            ErrorCount = 0;
            QuitRequested = false;
        }

        static bool Active(MonoBehaviour b) => !b.destroyed && b.go != null && b.go.live && b.awoken;
        static bool Running(MonoBehaviour b) => Active(b) && b.enabled && b.started;

        internal static void Register(MonoBehaviour b) => behaviours.Add(b);

        // ---- activation ----
        internal static void Awaken(Component c)
        {
            // An animation set to play automatically plays its default clip when it comes on.
            if (c is Animation a && a.enabled && a.playAutomatically && a.clip != null && a.go.live) a.Play(a.clip.name);
            if (!(c is MonoBehaviour b)) return;
            if (!b.awoken)
            {
                b.awoken = true;
                Messages.Call(b, "Awake", null, true);
            }
            if (b.enabled && !b.destroyed && b.go.live) Messages.Call(b, "OnEnable", null, true);
        }

        internal static void EnabledChanged(MonoBehaviour b)
        {
            if (b.go == null || !b.go.live || !b.awoken) return;
            Messages.Call(b, b.enabled ? "OnEnable" : "OnDisable", null, true);
        }

        /// <summary>Applies a change that may switch objects of the subtree on or off, and fires Awake/OnEnable/OnDisable.</summary>
        internal static void ChangeActivation(GameObject top, Action change)
        {
            List<GameObject> all = new List<GameObject>(top.Subtree());
            bool[] before = all.ConvertAll(g => g.live).ToArray();
            change();
            for (int i = 0; i < all.Count; i++)
            {
                GameObject g = all[i];
                bool now = g.live;
                if (now == before[i]) continue;
                foreach (Component c in g.comps.ToArray())
                {
                    if (now && c is Animation && g.live) Awaken(c);
                    if (!(c is MonoBehaviour b) || b.destroyed) continue;
                    if (now) { if (g.live) Awaken(b); }
                    else
                    {
                        if (b.awoken && b.enabled) Messages.Call(b, "OnDisable", null, true);
                        StopCoroutines(b, x => true);
                    }
                }
            }
        }

        // ---- destroy ----
        internal static void QueueDestroy(Object obj, float t)
        {
            if (obj == null) return;
            pendingDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + Math.Max(0, t)));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject g)
            {
                List<GameObject> all = new List<GameObject>(g.Subtree());
                foreach (GameObject x in all)
                    foreach (Component c in x.comps.ToArray())
                        if (c is MonoBehaviour b && !b.destroyed)
                        {
                            if (x.live && b.awoken && b.enabled) Messages.Call(b, "OnDisable", null, true);
                            StopCoroutines(b, y => true);
                        }
                if (g.tr.parentT != null) g.tr.parentT.children.Remove(g.tr);
                else roots.Remove(g);
                foreach (GameObject x in all)
                {
                    foreach (Component c in x.comps.ToArray())
                    {
                        if (c is MonoBehaviour b && b.awoken && !b.destroyed) Messages.Call(b, "OnDestroy", null, true);
                        c.destroyed = true;
                    }
                    x.destroyed = true;
                }
            }
            else if (obj is Component c)
            {
                if (c is Transform)
                {
                    Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                    return;
                }
                if (c is MonoBehaviour b)
                {
                    if (b.go != null && b.go.live && b.awoken && b.enabled) Messages.Call(b, "OnDisable", null, true);
                    StopCoroutines(b, y => true);
                    if (b.awoken) Messages.Call(b, "OnDestroy", null, true);
                }
                c.go?.comps.Remove(c);
                c.destroyed = true;
            }
            else obj.destroyed = true;
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (owner.go == null || !owner.go.live)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void Invoke(MonoBehaviour owner, string methodName, float time)
        {
            Coroutine c = new Coroutine { owner = owner, methodName = methodName, isInvoke = true };
            c.routine = InvokeRoutine(owner, methodName, time);
            coroutines.Add(c);
            Step(c);
        }
        static IEnumerator InvokeRoutine(MonoBehaviour owner, string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            MethodInfo m = Messages.Find(owner.GetType(), methodName, null, true);
            if (m != null) Messages.Invoke(owner, m, null);
            else Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + methodName + " couldn't be called.");
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
        {
            foreach (Coroutine c in coroutines)
                if (c.owner == (object)owner && !c.done && which(c)) c.done = true;
        }

        static void Step(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            c.stepFrame = Time.frameCount;
            c.stepAtEnd = inEndOfFrame;
            if (!more)
            {
                c.done = true;
                // A coroutine that waits on this one goes on in the same frame.
                Coroutine waiter = c.waiter;
                c.waiter = null;
                if (waiter != null && !waiter.done && waiter.wait == c && waiter.owner.go != null && waiter.owner.go.live) Step(waiter);
                return;
            }
            object y = c.routine.Current;
            c.wait = y;
            if (y is Coroutine waited && !waited.done) waited.waiter = c;
            if (y is WaitForSeconds w) c.waitUntil = Time.time + w.seconds;
            else if (y is IEnumerator nested)
            {
                Coroutine child = new Coroutine { owner = c.owner, routine = nested };
                coroutines.Add(child);
                c.wait = child;
                Step(child);
                if (!child.done) child.waiter = c;
            }
        }

        static bool Ready(Coroutine c, bool endOfFrame)
        {
            object y = c.wait;
            if (y is WaitForEndOfFrame) return endOfFrame && !(c.stepAtEnd && c.stepFrame == Time.frameCount);
            if (endOfFrame) return false;
            switch (y)
            {
                case WaitForSeconds _: return Time.time >= c.waitUntil && c.stepFrame < Time.frameCount;
                case Coroutine child: return child.done;
                case IWaitable op: return op.Done && c.stepFrame < Time.frameCount;
                default: return c.stepFrame < Time.frameCount;
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done) continue;
                MonoBehaviour o = c.owner;
                if (o.destroyed || o.go == null || !o.go.live) { c.done = true; continue; }
                if (Ready(c, endOfFrame)) Step(c);
            }
        }

        // ---- scenes ----
        internal static void QueueScene(string name, AsyncOperation op) => pendingScenes.Add(new KeyValuePair<string, AsyncOperation>(name, op));

        static void LoadPendingScenes()
        {
            if (pendingScenes.Count == 0) return;
            KeyValuePair<string, AsyncOperation>[] loads = pendingScenes.ToArray();
            pendingScenes.Clear();
            foreach (KeyValuePair<string, AsyncOperation> load in loads)
            {
                string scene = load.Key.Substring(load.Key.LastIndexOf('/') + 1);
                if (load.Value == null)
                {
                    foreach (GameObject g in roots.ToArray())
                        if (!g.keepOnLoad) DestroyNow(g);
                }
                // The scene itself is not in the repository: it stands as one blank object named after it.
                new GameObject(scene, true, true);
                SceneLoaded?.Invoke(scene);
                if (load.Value != null) load.Value.done = true;
                else
                    foreach (MonoBehaviour b in behaviours.ToArray())
                        if (Active(b)) Messages.Call(b, "OnLevelWasLoaded", 0);
            }
        }

        internal static void SendToAll(string message, object arg)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (Active(b)) Messages.Call(b, message, arg, arg == null);
        }
    }

    /// <summary>Something a coroutine can wait on until it is done (WWW, AsyncOperation).</summary>
    internal interface IWaitable { bool Done { get; } }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal bool isInvoke, done, stepAtEnd;
        internal object wait;
        internal Coroutine waiter;
        internal float waitUntil;
        internal int stepFrame;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public class AsyncOperation : YieldInstruction, IWaitable
    {
        internal bool done;
        bool IWaitable.Done => done;
        public bool isDone => done;
    }

    public class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float smoothDeltaTime { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        internal static float fixedDeltaTime = 0.02f;
        public static int frameCount { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }

    /// <summary>Finds and calls the engine's messages (Awake, Update, OnClick, ...) by name, private ones too.</summary>
    internal static class Messages
    {
        static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        static MethodInfo[] Candidates(Type t, string name)
        {
            if (cache.TryGetValue((t, name), out MethodInfo[] found)) return found;
            List<MethodInfo> list = new List<MethodInfo>();
            for (Type x = t; x != null && x != typeof(MonoBehaviour) && x != typeof(object); x = x.BaseType)
                foreach (MethodInfo m in x.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1
                        && !list.Exists(o => o.GetBaseDefinition() == m.GetBaseDefinition()))
                        list.Add(m);
            return cache[(t, name)] = list.ToArray();
        }

        /// <summary>The method to call: with an argument, one parameter that takes it, else none; without one, none,
        /// else one parameter that takes null. Lifecycle messages (noArgOnly) take no parameter.</summary>
        internal static MethodInfo Find(Type t, string name, object arg, bool noArgOnly = false)
        {
            MethodInfo none = null, one = null;
            foreach (MethodInfo m in Candidates(t, name))
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 0) { if (none == null) none = m; }
                else if (one == null && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg))) one = m;
            }
            if (noArgOnly) return none;
            return arg != null ? one ?? none : none ?? one;
        }

        internal static object Invoke(Component target, MethodInfo m, object arg)
        {
            try
            {
                object[] args = m.GetParameters().Length == 0 ? null : new[] { arg };
                return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return null;
            }
        }

        /// <summary>Calls the message on the behaviour if it has it; an IEnumerator one runs as a coroutine.</summary>
        internal static bool Call(MonoBehaviour b, string name, object arg = null, bool noArgOnly = false)
        {
            MethodInfo m = Find(b.GetType(), name, arg, noArgOnly);
            if (m == null) return false;
            object r = Invoke(b, m, arg);
            if (r is IEnumerator e) EngineLoop.StartCoroutine(b, e, null);
            return true;
        }

        /// <summary>Calls the method on every behaviour of the object that has it.</summary>
        internal static bool Send(GameObject g, string name, object arg)
        {
            bool any = false;
            if (!g.activeInHierarchy || g.destroyed) return false;
            foreach (Component c in g.comps.ToArray())
                if (c is MonoBehaviour b && !b.destroyed) any |= Call(b, name, arg);
            return any;
        }

        internal static Type TypeByName(string name)
        {
            if (types.TryGetValue(name, out Type t)) return t;
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] all;
                try { all = a.GetTypes(); } catch (ReflectionTypeLoadException e) { all = e.Types; }
                foreach (Type x in all)
                    if (x != null && (x.Name == name || x.FullName == name) && typeof(Component).IsAssignableFrom(x)) { t = x; break; }
                if (t != null) break;
            }
            return types[name] = t;
        }
    }

    /// <summary>The blank-placeholder rule: blank children on lookup, and inspector fields filled with blank children.</summary>
    internal static class Placeholders
    {
        static readonly List<Type> filling = new List<Type>();

        internal static Transform MakeChild(Transform parent, string name)
        {
            GameObject g = new GameObject(name, false, true);
            g.inWorld = parent.go.inWorld;
            g.tr.parentT = parent;
            parent.children.Add(g.tr);
            return g.tr;
        }

        /// <summary>Fills each null public or [SerializeField] field of an engine or widget type with a blank child named after it (a string with "");
        /// a field of a type from the component's own assembly only when own (the blank made the component itself).</summary>
        internal static void FillFields(Component c, bool own)
        {
            Type type = c.GetType();
            if (filling.Contains(type) || filling.Count > 6) return;
            filling.Add(type);
            try
            {
                foreach (FieldInfo f in Cloner.SerializedFields(type, false))
                {
                    Type ft = f.FieldType;
                    if (f.GetValue(c) != null) continue;
                    if (ft == typeof(string)) f.SetValue(c, "");   // the engine gives a serialized string ""
                    else if (ft == typeof(GameObject) || (typeof(Component).IsAssignableFrom(ft) && !filling.Contains(ft) && (own || ft.Assembly != c.GetType().Assembly || ft.Assembly == typeof(Object).Assembly)))
                    {
                        // A wired component sits in a blank holder of its own, as in a prefab it sits in the part of
                        // the screen it belongs to (so that what it does to its parent stays there).
                        Transform child = ft == typeof(GameObject) ? c.transform.Find(f.Name) : MakeChild(MakeChild(c.transform, f.Name), f.Name);
                        object v = ft == typeof(GameObject) ? child.go : (object)child.go.GetOrBlank(ft);
                        if (v != null) f.SetValue(c, v);
                    }
                    else if (ft.IsArray && IsEngineType(ft.GetElementType()))
                        f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) && IsEngineType(ft.GetGenericArguments()[0]))
                        f.SetValue(c, Activator.CreateInstance(ft));
                }
            }
            finally { filling.Remove(type); }
        }
        static bool IsEngineType(Type t) => t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t);
    }

    /// <summary>Instantiate: copies an object; a GameObject with its hierarchy, components and their serialized fields.</summary>
    internal static class Cloner
    {
        static readonly Dictionary<(Type, bool), List<FieldInfo>> fieldCache = new Dictionary<(Type, bool), List<FieldInfo>>();

        /// <summary>The fields the engine would serialize: public or [SerializeField], not [NonSerialized];
        /// with allEngine, every field the engine stand-in itself declares below Component.</summary>
        internal static List<FieldInfo> SerializedFields(Type type, bool allEngine)
        {
            if (fieldCache.TryGetValue((type, allEngine), out List<FieldInfo> list)) return list;
            list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component)
                 && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    bool engine = allEngine && t.Assembly == typeof(Object).Assembly;
                    if (!engine && (typeof(Delegate).IsAssignableFrom(f.FieldType) || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)))) continue;
                    if (!engine && !Serializable(f.FieldType)) continue;
                    list.Add(f);
                }
            return fieldCache[(type, allEngine)] = list;
        }

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsValueType && t.Assembly == typeof(Object).Assembly) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            return t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System") && !t.IsGenericType;
        }

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                Object copy = original.CopyBare();
                copy.destroyed = false;
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<object, object> map = new Dictionary<object, object>();
            GameObject root = CopyTree(srcGo, map);
            root.name = srcGo.name + "(Clone)";
            root.tr.localPosition = position ?? srcGo.tr.position;
            root.tr.localRotation = rotation ?? srcGo.tr.rotation;
            List<GameObject> all = new List<GameObject>(root.Subtree());
            foreach (GameObject g in all) g.inWorld = true;
            EngineLoop.roots.Add(root);
            foreach (object key in new List<object>(map.Keys))
                if (key is Component src && !(src is Transform)) CopyFields(src, (Component)map[key], map);
            foreach (GameObject g in all)
                foreach (Component c in g.comps.ToArray())
                {
                    if (c is MonoBehaviour mb) EngineLoop.Register(mb);
                    if (g.live) EngineLoop.Awaken(c);
                }
            return original is GameObject ? root : (Object)map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
        {
            GameObject g = new GameObject(src.name, false, src.blank)
            {
                activeFlag = src.activeFlag, layer = src.layer, tag = src.tag
            };
            map[src] = g;
            map[src.tr] = g.tr;
            g.tr.localPosition = src.tr.localPosition;
            g.tr.localRotation = src.tr.localRotation;
            g.tr.localScale = src.tr.localScale;
            foreach (Component c in src.comps)
            {
                if (c is Transform || c.destroyed) continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.go = g;
                g.comps.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in src.tr.children)
            {
                if (child.destroyed) continue;
                GameObject cg = CopyTree(child.go, map);
                cg.tr.parentT = g.tr;
                g.tr.children.Add(cg.tr);
            }
            return g;
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            if (src is Behaviour sb) ((Behaviour)dst).enabled = sb.enabled;
            foreach (FieldInfo f in SerializedFields(src.GetType(), true))
                f.SetValue(dst, Remap(f.GetValue(src), map, 0));
        }

        static object Remap(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null || v is string || v.GetType().IsValueType) return v;
            if (v is Object o) return map.TryGetValue(o, out object m) ? m : o;
            if (depth > 8) return v;
            Type t = v.GetType();
            if (v is Array a)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object x in (IList)v) copy.Add(Remap(x, map, depth + 1));
                return copy;
            }
            if (Serializable(t) && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                if (map.TryGetValue(v, out object done)) return done;
                object copy = Activator.CreateInstance(t, true);
                map[v] = copy;
                foreach (FieldInfo f in SerializedFields(t, true)) f.SetValue(copy, Remap(f.GetValue(v), map, depth + 1));
                return copy;
            }
            return v;
        }
    }
}
