// Stand-in for the Unity engine's WWW (reads file:// and the app's jar:file://<dataPath>!/assets/ URLs from
// the data folder; fetches http(s):// with the framework's HttpClient, a POST when it has data; any other URL ends
// with an error), WWWForm, AssetBundle (the bundles
// are not in the repository: a bundle answers every asset name with a blank placeholder), the Android Java bridge
// (no Java here: calls do nothing, runOnUiThread runs its runnable), and the few other names the code uses.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>
    /// A request does its work in the constructor. Local files are read at once, and http(s) URLs
    /// start an asynchronous fetch. The result, error and bytes only show once a later frame has
    /// begun and that fetch has finished, so a request never completes in the frame it was made.
    /// </summary>
    public sealed class WWW : IDisposable, IWaitable
    {
        static readonly HttpClient Client = new HttpClient { Timeout = TimeSpan.FromSeconds(60) };
        readonly int startFrame;
        readonly Task fetch;
        byte[] data;
        string err;
        Texture2D tex;
        AssetBundle bundle;

        public WWW(string url) : this(url, (byte[])null, null) { }
        public WWW(string url, WWWForm form) : this(url, form?.data, form?.headers) { }
        public WWW(string url, byte[] postData) : this(url, postData, null) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            startFrame = Time.frameCount;
            if (url != null && (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase)))
            {
                fetch = Fetch(postData, headers);
                return;
            }
            string file = LocalFile(url);
            if (file == null) err = "Could not resolve host: no network in this build (" + url + ")";
            else if (!File.Exists(file)) err = "File not found: " + file;
            else data = File.ReadAllBytes(file);
        }

        /// <summary>The local file a URL names: file://PATH, or jar:file://dataPath!/assets/REST as DataFolder/REST.</summary>
        static string LocalFile(string url)
        {
            if (url == null) return null;
            string jar = "jar:file://" + Application.dataPath + "!/assets/";
            if (url.StartsWith(jar, StringComparison.Ordinal)) return Path.Combine(EngineLoop.DataFolder, url.Substring(jar.Length));
            if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) return url.Substring("file://".Length);
            return null;
        }

        /// <summary>The body, whatever the status; an error for a status other than 2xx (as "404 Not Found") or no answer.</summary>
        async Task Fetch(byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                using (HttpRequestMessage message = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url))
                {
                    if (postData != null)
                    {
                        message.Content = new ByteArrayContent(postData);
                        if (headers != null)
                            foreach (KeyValuePair<string, string> h in headers)
                                if (!message.Headers.TryAddWithoutValidation(h.Key, h.Value)) message.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    }
                    using (HttpResponseMessage answer = await Client.SendAsync(message).ConfigureAwait(false))
                    {
                        data = await answer.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                        if (!answer.IsSuccessStatusCode) err = (int)answer.StatusCode + " " + answer.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                err = e.Message;
            }
        }

        /// <summary>
        /// The version is ignored and nothing is cached: every call makes a new request, unlike
        /// Unity, which keeps a downloaded bundle in its cache under that version.
        /// </summary>
        public static WWW LoadFromCacheOrDownload(string url, int version) => new WWW(url);

        public string url { get; }
        public bool isDone => Time.frameCount > startFrame && (fetch == null || fetch.IsCompleted);
        bool IWaitable.Done => isDone;
        /// <summary>
        /// Progress jumps straight from 0 to 1, unlike Unity, which reports the fraction downloaded
        /// so far.
        /// </summary>
        public float progress => isDone ? 1f : 0f;
        public string error => isDone ? err : null;
        public byte[] bytes => isDone && data != null ? data : new byte[0];
        public string text
        {
            get
            {
                byte[] b = bytes;
                int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(b, skip, b.Length - skip);
            }
        }
        public Texture2D texture
        {
            get
            {
                if (tex == null) { tex = new Texture2D(2, 2); LoadImageIntoTexture(tex); }
                return tex;
            }
        }
        public void LoadImageIntoTexture(Texture2D texture) { if (texture != null && data != null && isDone) texture.LoadImage(data); }
        public AssetBundle assetBundle => isDone && data != null ? (bundle ?? (bundle = new AssetBundle { name = Path.GetFileNameWithoutExtension(url) })) : null;
        /// <summary>
        /// Dispose does nothing here, unlike Unity, where it aborts the request and frees its data;
        /// a started http fetch runs on to its end.
        /// </summary>
        public void Dispose() { }
    }

    public sealed class WWWForm
    {
        readonly List<KeyValuePair<string, byte[]>> fields = new List<KeyValuePair<string, byte[]>>();
        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, byte[]>(fieldName, Encoding.UTF8.GetBytes(value ?? "")));
        /// <summary>
        /// The file name is ignored and the form stays url-encoded, with the binary contents sent
        /// as a UTF-8-decoded field, unlike Unity, which switches to a multipart form when binary
        /// data is added.
        /// </summary>
        public void AddBinaryData(string fieldName, byte[] contents, string fileName) => fields.Add(new KeyValuePair<string, byte[]>(fieldName, contents ?? new byte[0]));
        public Dictionary<string, string> headers => new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } };
        /// <summary>The fields url-encoded, as the engine posts a form without binary parts.</summary>
        public byte[] data
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                foreach (KeyValuePair<string, byte[]> f in fields)
                {
                    if (sb.Length > 0) sb.Append('&');
                    sb.Append(Uri.EscapeDataString(f.Key)).Append('=').Append(Uri.EscapeDataString(Encoding.UTF8.GetString(f.Value)));
                }
                return Encoding.UTF8.GetBytes(sb.ToString());
            }
        }
    }

    /// <summary>A bundle whose content is not in the repository: every asset name answers with a blank placeholder.</summary>
    public sealed class AssetBundle : Object
    {
        readonly Dictionary<(string, Type), Object> loaded = new Dictionary<(string, Type), Object>();
        public Object mainAsset => LoadAsset(name, typeof(GameObject));
        public bool Contains(string name) => !string.IsNullOrEmpty(name);
        public Object LoadAsset(string name) => LoadAsset(name, typeof(Object));
        public Object LoadAsset(string name, Type type)
        {
            if (!Contains(name)) return null;
            type = type ?? typeof(Object);
            if (!loaded.TryGetValue((name, type), out Object o) || o == null)
                loaded[(name, type)] = o = Resources.Blank(type, name.Substring(name.LastIndexOf('/') + 1));
            return o;
        }
        public AssetBundleRequest LoadAssetAsync(string name, Type type) => new AssetBundleRequest { asset = LoadAsset(name, type), done = true };
        /// <summary>
        /// Only the assets asked for so far are returned, unlike Unity, which returns every asset
        /// in the bundle.
        /// </summary>
        public Object[] LoadAllAssets() => new List<Object>(loaded.Values).ToArray();
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects) foreach (Object o in loaded.Values) EngineLoop.DestroyNow(o);
            loaded.Clear();
        }
        /// <summary>
        /// The bytes are never read: any non-null array gives an empty bundle at once, unlike
        /// Unity, which parses them.
        /// </summary>
        public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary) =>
            new AssetBundleCreateRequest { assetBundle = binary == null ? null : new AssetBundle(), done = true };
    }

    public sealed class AssetBundleRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public sealed class AssetBundleCreateRequest : AsyncOperation
    {
        public AssetBundle assetBundle { get; internal set; }
    }

    public delegate void AndroidJavaRunnable();

    /// <summary>No Java here: a Java object whose calls do nothing and answer the type's empty value.</summary>
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) { this.className = className; }
        internal readonly string className;
        public void Call(string methodName, params object[] args)
        {
            if (methodName == "runOnUiThread" && args != null && args.Length == 1 && args[0] is AndroidJavaRunnable run) run();
        }
        public T Call<T>(string methodName, params object[] args) => Empty<T>();
        public void CallStatic(string methodName, params object[] args) { }
        public T CallStatic<T>(string methodName, params object[] args) => Empty<T>();
        public T GetStatic<T>(string fieldName) => Empty<T>();
        internal static T Empty<T>()
        {
            if (typeof(T) == typeof(string)) return (T)(object)"";
            if (typeof(AndroidJavaObject).IsAssignableFrom(typeof(T))) return (T)(object)new AndroidJavaObject("java.lang.Object");
            return default;
        }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}



/// <summary>Marks a static method that native code calls back (ahead-of-time compiled runtimes); nothing to do here.</summary>
[AttributeUsage(AttributeTargets.Method)]
public sealed class MonoPInvokeCallbackAttribute : Attribute
{
    public MonoPInvokeCallbackAttribute(Type t) { }
}
