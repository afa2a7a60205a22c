// Stand-in for the Unity engine's static services: Debug (console), Application (paths from EngineLoop,
// scene loading, quit), PlayerPrefs (a file in the save folder), Resources (files under the data folder,
// else blank placeholders), Screen, SystemInfo, QualitySettings, Input (the finger and keys the host feeds),
// Physics (rays against the box colliders of active objects), GUI/GUILayout (nothing drawn), SceneManager, and
// the attributes and enums the code names.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void Log(object message, Object context) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogWarning(object message, Object context) => LogWarning(message);
        public static void LogError(object message) { EngineLoop.ErrorCount++; Console.WriteLine("Error: " + message); }
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogException(Exception exception) { EngineLoop.ErrorCount++; Console.WriteLine("Exception: " + exception); }
        public static void LogException(Exception exception, Object context) => LogException(exception);
    }

    public class UnityException : Exception
    {
        public UnityException() { }
        public UnityException(string message) : base(message) { }
    }

    public sealed class Application
    {
        public static string dataPath => EngineLoop.DataFolder;
        public static string persistentDataPath { get { Directory.CreateDirectory(EngineLoop.SaveFolder); return EngineLoop.SaveFolder; } }
        // As on the device: the streaming assets are inside the package, read through WWW.
        public static string streamingAssetsPath => "jar:file://" + dataPath + "!/assets";
        /// <summary>
        /// Always Android in this stub, whatever the host; Unity reports the platform the player
        /// actually runs on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static bool isPlaying => true;
        /// <summary>The language of the process's culture (LANG): by the first word of its English name, Chinese by its script;
        /// Unknown where the engine names no such language (the C or POSIX locale).</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentUICulture;
                string name = culture.TwoLetterISOLanguageName != "zh" ? culture.EnglishName.Split(' ')[0]
                    : (culture.Name + culture.Parent.Name).Contains("Hant") ? "ChineseTraditional" : "ChineseSimplified";
                return Enum.TryParse(name, out SystemLanguage language) ? language : SystemLanguage.Unknown;
            }
        }
        public static int targetFrameRate { get; set; } = -1;

        public static void LoadLevel(string name) => EngineLoop.QueueScene(name, null);
        public static AsyncOperation LoadLevelAdditiveAsync(string name)
        {
            AsyncOperation op = new AsyncOperation();
            EngineLoop.QueueScene(name, op);
            return op;
        }

        /// <summary>
        /// Only logs the address in this stub; Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
        /// <summary>
        /// Unity ends the player after sending OnApplicationQuit; this stub only raises
        /// EngineLoop.QuitRequested and sends the message, and a second call does nothing.
        /// </summary>
        public static void Quit()
        {
            if (EngineLoop.QuitRequested) return;
            EngineLoop.QuitRequested = true;
            EngineLoop.SendToAll("OnApplicationQuit", null);
        }
    }

    public sealed class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        static Dictionary<string, string> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, string>();
                if (File.Exists(FilePath))
                    foreach (string line in File.ReadAllLines(FilePath, Encoding.UTF8))
                    {
                        int tab = line.IndexOf('\t');
                        if (tab > 0) values[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
                    }
                return values;
            }
        }
        internal static void Forget() => values = null;

        public static void Save()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> kv in Values)
                lines.Add(Uri.EscapeDataString(kv.Key) + "\t" + Uri.EscapeDataString(kv.Value));
            File.WriteAllLines(FilePath, lines, Encoding.UTF8);
        }
        /// <summary>
        /// Every set writes the whole file at once in this stub; Unity keeps changes in memory
        /// until Save or a normal quit.
        /// </summary>
        static void Set(string key, string value) { Values[key] = value; Save(); }
        static string Get(string key) => Values.TryGetValue(key, out string v) ? v : null;

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => Get(key) ?? defaultValue;
        public static void SetString(string key, string value) => Set(key, value ?? "");
    }

    public sealed class Resources
    {
        static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();
        internal static void ClearCache() => cache.Clear();

        public static Object Load(string path) => Load(path, EngineLoop.AssetKind?.Invoke(path) ?? typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        /// <summary>The file DataFolder/Resources/path.* as a TextAsset when there is one, else a blank placeholder of the asked kind.</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            Type type = systemTypeInstance ?? typeof(Object);
            if (cache.TryGetValue((path, type), out Object found) && found != null) return found;
            Object result = null;
            if (type.IsAssignableFrom(typeof(TextAsset)))
            {
                string file = FindFile(path);
                if (file != null) result = new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileNameWithoutExtension(file) };
            }
            // A path with no file gives a blank placeholder here, never null; Unity's
            // Resources.Load returns null for an asset that is not there.
            if (result == null && (result = Blank(type, path.Substring(path.LastIndexOf('/') + 1))) is GameObject prefab)
                EngineLoop.OnPrefabLoaded(path, prefab);
            cache[(path, type)] = result;
            return result;
        }
        /// <summary>The text assets of the files in the folder DataFolder/Resources/path (MoonSharp's script loader on this
        /// engine asks for its scripts so); of other kinds, none.</summary>
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            List<Object> all = new List<Object>();
            string dir = Path.Combine(EngineLoop.DataFolder, "Resources", path);
            if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)) && Directory.Exists(dir))
                foreach (string file in Directory.GetFiles(dir))
                    all.Add(Load(path + "/" + Path.GetFileNameWithoutExtension(file), typeof(TextAsset)));
            return all.ToArray();
        }
        static string FindFile(string path)
        {
            string full = Path.Combine(EngineLoop.DataFolder, "Resources", path);
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            string[] files = Directory.GetFiles(dir, Path.GetFileName(full) + ".*");
            if (files.Length == 0 && File.Exists(full)) return full;
            Array.Sort(files, StringComparer.Ordinal);
            return files.Length > 0 ? files[0] : null;
        }
        /// <summary>A blank placeholder: a GameObject (or a component on one) that answers every lookup, or a blank asset.</summary>
        internal static Object Blank(Type type, string name)
        {
            if (type == typeof(Object) || type == typeof(GameObject))
                return new GameObject(name, false, true);
            if (typeof(Component).IsAssignableFrom(type))
            {
                GameObject g = new GameObject(name, false, true);
                return GameObject.CanCreate(type) ? g.AddComponent(type, true) : null;
            }
            if (type.IsAbstract || type.GetConstructor(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public
                | System.Reflection.BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) return null;
            Object o = (Object)Activator.CreateInstance(type, true);
            o.name = name;
            return o;
        }
        /// <summary>
        /// Done at once and frees nothing in this stub; Unity unloads the assets no longer
        /// referenced.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { done = true };
    }

    public sealed class Screen
    {
        /// <summary>
        /// A fixed 1280 by 720 in this stub; Unity gives the size of the actual screen or window.
        /// </summary>
        public static int width => 1280;
        public static int height => 720;
        public static int sleepTimeout { get; set; }
    }

    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public sealed class SystemInfo
    {
        /// <summary>
        /// Fixed values in this stub, except the OS string; Unity reads these from the device.
        /// </summary>
        public static string deviceModel => "PC";
        public static string operatingSystem => Environment.OSVersion.ToString();
        public static int systemMemorySize => 4096;
        public static int graphicsMemorySize => 1024;
        public static bool supportsGyroscope => false;
    }

    public sealed class QualitySettings
    {
        public static int masterTextureLimit { get; set; }
    }

    public sealed class RenderSettings
    {
        public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);
        public static float fogStartDistance { get; set; }
        public static float fogEndDistance { get; set; } = 300f;
    }

    /// <summary>The device's input as the host feeds it (EngineLoop.SetFinger, EngineLoop.SetKey): one finger, which a phone
    /// also reports as the mouse (its button 0 and position), and keys, each state holding for the frames it lasts.</summary>
    public sealed class Input
    {
        static readonly Gyroscope gyroscope = new Gyroscope();
        static Touch[] touches = new Touch[0];
        static Vector2 last;
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), held = new HashSet<KeyCode>();

        /// <summary>At the start of a frame: the finger's phase since the frame before (Began, Moved, Stationary, and Ended
        /// on the frame after it is lifted) and the keys pressed since then.</summary>
        internal static void NextFrame(Vector2? finger, HashSet<KeyCode> keys)
        {
            bool wasDown = touches.Length > 0 && touches[0].phase != TouchPhase.Ended;
            if (finger != null)
            {
                Vector2 at = finger.Value;
                TouchPhase phase = !wasDown ? TouchPhase.Began : at == last ? TouchPhase.Stationary : TouchPhase.Moved;
                touches = new[] { new Touch { position = at, deltaTime = Time.deltaTime, tapCount = 1, phase = phase } };
                last = at;
            }
            else touches = wasDown ? new[] { new Touch { position = last, deltaTime = Time.deltaTime, tapCount = 1, phase = TouchPhase.Ended } } : new Touch[0];
            down.Clear();
            foreach (KeyCode k in keys) if (!held.Contains(k)) down.Add(k);
            held.Clear();
            held.UnionWith(keys);
        }

        internal static void Forget()
        {
            touches = new Touch[0];
            down.Clear();
            held.Clear();
        }

        public static Vector3 mousePosition => last;
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => index >= 0 && index < touches.Length ? touches[index] : throw new ArgumentException("Index out of bounds.");
        public static bool GetMouseButton(int button) => button == 0 && touches.Length > 0 && touches[0].phase != TouchPhase.Ended;
        public static bool GetMouseButtonDown(int button) => button == 0 && touches.Length > 0 && touches[0].phase == TouchPhase.Began;
        public static bool GetMouseButtonUp(int button) => button == 0 && touches.Length > 0 && touches[0].phase == TouchPhase.Ended;
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static Gyroscope gyro => gyroscope;
    }

    public sealed class Gyroscope
    {
        public bool enabled { get; set; }
        /// <summary>
        /// Always straight down in this stub; Unity's gyro gravity follows the device's sensor.
        /// </summary>
        public Vector3 gravity => new Vector3(0, -1, 0);
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; set; }
        public Rigidbody rigidbody => collider != null ? collider.GetComponent<Rigidbody>() : null;
        public Transform transform => collider != null ? collider.transform : null;
    }

    /// <summary>Rays hit the enabled box colliders of active objects (the only shaped colliders there are).</summary>
    public sealed class Physics
    {
        /// <summary>The nearest box the ray enters (or starts in).</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray, out hitInfo, float.MaxValue, -1);

        /// <summary>The nearest box on a layer of the mask that the ray enters (or starts in) within the distance.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            float best = maxDistance;
            foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>())
            {
                Transform t = box.transform;
                Vector3 scale = t.lossyScale;
                if (!box.enabled || (layerMask & 1 << box.gameObject.layer) == 0 || scale.x == 0 || scale.y == 0 || scale.z == 0) continue;
                Vector3 o = t.InverseTransformPoint(ray.origin), d = t.InverseTransformPoint(ray.origin + ray.direction) - o;
                // Because near starts at 0, a ray that starts inside a box hits it at distance 0
                // in this stub; Unity's Raycast does not detect a collider the ray starts inside.
                float near = 0, far = float.MaxValue;
                for (int i = 0; i < 3 && near <= far; i++)
                {
                    float min = At(box.center, i) - At(box.size, i) / 2, max = At(box.center, i) + At(box.size, i) / 2;
                    if (Math.Abs(At(d, i)) < 1e-9f)
                    {
                        if (At(o, i) < min || At(o, i) > max) far = -1;
                        continue;
                    }
                    float a = (min - At(o, i)) / At(d, i), b = (max - At(o, i)) / At(d, i);
                    near = Math.Max(near, Math.Min(a, b));
                    far = Math.Min(far, Math.Max(a, b));
                }
                if (near > far) continue;
                float distance = (t.TransformPoint(o + d * near) - ray.origin).magnitude;
                if (distance < best) { best = distance; hitInfo = new RaycastHit { collider = box }; }
            }
            return hitInfo.collider != null;
        }
        static float At(Vector3 v, int i) => i == 0 ? v.x : i == 1 ? v.y : v.z;
    }

    /// <summary>Immediate-mode GUI: nothing is drawn and no button is ever pressed.</summary>
    public class GUI
    {
        public static Color contentColor { get; set; } = Color.white;
        public static bool Button(Rect position, string text) => false;
        public static void Label(Rect position, string text) { }
    }

    public class GUILayout
    {
        public static bool Button(string text) => false;
        public static void Label(string text) { }
        public static void Box(string text) { }
        public static void Space(float pixels) { }
        public static Vector2 BeginScrollView(Vector2 scrollPosition) => scrollPosition;
        public static void EndScrollView() { }
    }

    // ---- attributes ----
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
        public AddComponentMenu(string menuName, int order) { }
    }
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; m_Type2 = requiredComponent3; }
    }

    // ---- enums ----
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4, WindowsWebPlayer = 5,
        WindowsEditor = 7, IPhonePlayer = 8, Android = 11, WP8Player = 20
    }
    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Dutch, English, Estonian, Faroese, Finnish, French,
        German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
        Norwegian, Portuguese, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian,
        Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
    }
    public enum KeyCode { None = 0, Escape = 27, A = 97, B = 98, Q = 113 }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Application.LoadLevel(sceneName);
    }
}
