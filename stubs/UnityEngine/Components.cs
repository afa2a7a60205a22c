// Stand-in for the Unity engine's built-in components and assets: Camera (projection arithmetic), Animation
// (states that play for their clip length in game time), Animator, AudioSource/AudioClip (nothing is heard),
// renderers, materials, shaders, textures (pixels kept; PNG encoding), meshes, colliders, particles, TextAsset.
// Nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public bool orthographic;
        /// <summary>
        /// These are private fields fixed at 60 degrees, 0.3 and 1000 here. Unity exposes
        /// fieldOfView, nearClipPlane and farClipPlane as settable properties.
        /// </summary>
        float fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f;
        public Rect rect = new Rect(0, 0, 1, 1);
        public RenderTexture targetTexture;

        /// <summary>The first enabled camera tagged MainCamera, or null.</summary>
        public static Camera main
        {
            get
            {
                foreach (Object o in FindObjectsOfType(typeof(Camera)))
                    if (((Camera)o).enabled && ((Camera)o).gameObject.tag == "MainCamera") return (Camera)o;
                return null;
            }
        }

        Rect pixelRect => new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height);
        float aspect => pixelRect.height > 0 ? pixelRect.width / pixelRect.height : 1f;
        /// <summary>
        /// Render draws nothing here; Unity renders the camera's view into its target or the
        /// screen.
        /// </summary>
        public void Render() { }

        // Camera space: x right, y up, z forward (the view direction), without the transform's scale.
        Vector3 ToView(Vector3 world) => Quaternion.Inverse(transform.rotation) * (world - transform.position);
        Vector3 FromView(Vector3 view) => transform.position + transform.rotation * view;
        float HalfHeightAt(float z) => orthographic ? orthographicSize : Math.Abs(z) * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 v = ToView(position);
            float h = HalfHeightAt(v.z), w = h * aspect;
            if (h == 0 || w == 0) return new Vector3(0.5f, 0.5f, v.z);
            return new Vector3((v.x / w + 1f) * 0.5f, (v.y / h + 1f) * 0.5f, v.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float h = HalfHeightAt(position.z), w = h * aspect;
            return FromView(new Vector3((position.x * 2f - 1f) * w, (position.y * 2f - 1f) * h, position.z));
        }
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            Rect r = pixelRect;
            return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 position) => ViewportToWorldPoint(ScreenToViewportPoint(position));
        Vector3 ScreenToViewportPoint(Vector3 position)
        {
            Rect r = pixelRect;
            return new Vector3(r.width != 0 ? (position.x - r.x) / r.width : 0, r.height != 0 ? (position.y - r.y) / r.height : 0, position.z);
        }
        Ray ViewportPointToRay(Vector3 position)
        {
            Vector3 near = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            Vector3 far = ViewportToWorldPoint(new Vector3(position.x, position.y, farClipPlane));
            return new Ray(near, far - near);
        }
        public Ray ScreenPointToRay(Vector3 position) => ViewportPointToRay(ScreenToViewportPoint(position));
    }

    public sealed class AnimationClip : Object
    {
        public float length;
        public WrapMode wrapMode;
        internal readonly List<AnimationEvent> eventList = new List<AnimationEvent>();
        public void AddEvent(AnimationEvent evt) => eventList.Add(evt);
    }

    /// <summary>A call the clip makes on its object's behaviours when its time passes.</summary>
    public sealed class AnimationEvent
    {
        public float time;
        public string functionName;
        public string stringParameter;
    }

    [Serializable]
    public sealed class AnimationState
    {
        public AnimationClip clip;
        public string name;
        public float speed = 1f;
        public float weight;
        public bool enabled;
        public WrapMode wrapMode;
        public float time;
        public float length => clip != null ? clip.length : 0f;
    }

    /// <summary>Legacy animation: a played state runs for its clip length (scaled by speed) in game time;
    /// a looping one until stopped. A blank object's Animation answers any state name with a blank clip of length 0.</summary>
    public sealed class Animation : Behaviour, IEnumerable
    {
        public AnimationClip clip;
        public bool playAutomatically = true;
        public WrapMode wrapMode;
        public AnimationCullingType cullingType;
        public List<AnimationState> states = new List<AnimationState>();
        [NonSerialized] List<string> queue = new List<string>();
        [NonSerialized] float stateStart, lastTick = -1f;

        public AnimationState this[string name] => State(name, gameObject != null && gameObject.blank);

        AnimationState State(string name, bool makeBlank)
        {
            foreach (AnimationState s in states) if (s.name == name) return s;
            if (!makeBlank || name == null) return null;
            AnimationState st = new AnimationState { name = name, clip = new AnimationClip { name = name } };
            states.Add(st);
            return st;
        }
        public IEnumerator GetEnumerator() => states.ToArray().GetEnumerator();
        public AnimationClip GetClip(string name) => this[name]?.clip;
        public void AddClip(AnimationClip clip, string newName)
        {
            if (clip == null) return;
            RemoveClip(newName);
            states.Add(new AnimationState { name = newName, clip = clip, wrapMode = clip.wrapMode });
        }
        public void RemoveClip(string clipName) => states.RemoveAll(s => s.name == clipName);

        WrapMode ModeOf(AnimationState s) => s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode != WrapMode.Default ? wrapMode : s.clip != null ? s.clip.wrapMode : WrapMode.Default;
        bool Ends(AnimationState s) { WrapMode m = ModeOf(s); return m != WrapMode.Loop && m != WrapMode.ClampForever; }

        /// <summary>The animations that play a clip with events, moved on every frame so that the events come.</summary>
        static readonly List<Animation> withEvents = new List<Animation>();
        internal static void TickAll()
        {
            foreach (Animation a in withEvents.ToArray())
                if (a == null || !a.isPlaying) withEvents.Remove(a);
        }

        /// <summary>Moves the playing states on to the current game time, calling the events the time passes; an ended
        /// state stops and the next queued one starts.</summary>
        void Tick()
        {
            // Time moves on only when isPlaying, IsPlaying, PlayQueued or TickAll asks, not every
            // frame as in Unity. Events therefore fire when one of these runs, late by up to the
            // gap since the last call.
            float now = Time.time;
            if (lastTick == now) return;
            lastTick = now;
            foreach (AnimationState s in states.ToArray())
                if (s.enabled)
                {
                    float before = s.time;
                    s.time = (now - stateStart) * s.speed;
                    if (s.clip != null && gameObject != null)
                        foreach (AnimationEvent e in s.clip.eventList)
                            if (e.time > before && e.time <= s.time)
                                gameObject.SendMessage(e.functionName, e.stringParameter, SendMessageOptions.DontRequireReceiver);
                    if (Ends(s) && Math.Abs(s.time) >= s.length)
                    {
                        s.enabled = false; s.weight = 0; s.time = 0;
                        float endAt = stateStart + (s.speed != 0 ? s.length / Math.Abs(s.speed) : 0);
                        if (queue.Count > 0)
                        {
                            string next = queue[0];
                            queue.RemoveAt(0);
                            Start(next, endAt);
                            lastTick = -1f;
                            Tick();
                            return;
                        }
                    }
                }
        }
        void Start(string name, float at)
        {
            AnimationState s = this[name];
            foreach (AnimationState o in states) { o.enabled = false; o.weight = 0; }
            if (s == null) return;
            s.enabled = true; s.weight = 1; s.time = -1e-6f;   // just before 0, so that an event at 0 comes on the first tick
            stateStart = at;
            if (s.clip != null && s.clip.eventList.Count > 0 && !withEvents.Contains(this)) withEvents.Add(this);
        }

        public bool isPlaying { get { Tick(); return states.Exists(s => s.enabled); } }
        public bool IsPlaying(string name) { Tick(); AnimationState s = State(name, false); return s != null && s.enabled; }
        public bool Play() => clip != null ? Play(clip.name) : states.Count > 0 && Play(states[0].name);
        public bool Play(PlayMode mode) => Play();
        public bool Play(string animation) => Play(animation, PlayMode.StopSameLayer);
        /// <summary>
        /// The mode is ignored and every other state stops. This matches Unity only while all
        /// states share one layer, as they do by default.
        /// </summary>
        public bool Play(string animation, PlayMode mode)
        {
            if (this[animation] == null) return false;
            queue.Clear();
            Start(animation, Time.time);
            lastTick = -1f;
            return true;
        }
        /// <summary>
        /// There is no blending: CrossFade switches at once, while Unity fades the weights over
        /// fadeLength.
        /// </summary>
        public void CrossFade(string animation) => Play(animation);
        public void CrossFade(string animation, float fadeLength) => Play(animation);
        public void CrossFade(string animation, float fadeLength, PlayMode mode) => Play(animation, mode);
        public AnimationState PlayQueued(string animation) => PlayQueued(animation, QueueMode.CompleteOthers, PlayMode.StopSameLayer);
        public AnimationState PlayQueued(string animation, QueueMode queue) => PlayQueued(animation, queue, PlayMode.StopSameLayer);
        /// <summary>
        /// Returns the named state itself. Unity plays a queued clip in a new clone of that state
        /// and returns the clone, so here changes to the returned state affect the original.
        /// </summary>
        public AnimationState PlayQueued(string animation, QueueMode queueMode, PlayMode mode)
        {
            AnimationState s = this[animation];
            if (s == null) return null;
            if (queueMode == QueueMode.PlayNow || !isPlaying) Play(animation, mode);
            else queue.Add(animation);
            return s;
        }
        public AnimationState CrossFadeQueued(string animation) => PlayQueued(animation);
        public AnimationState CrossFadeQueued(string animation, float fadeLength) => PlayQueued(animation);
        public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue) => PlayQueued(animation, queue);
        public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue, PlayMode mode) => PlayQueued(animation, queue, mode);
        public void Stop() { queue.Clear(); foreach (AnimationState s in states) { s.enabled = false; s.weight = 0; s.time = 0; } }
        public void Stop(string name) { AnimationState s = State(name, false); if (s != null) { s.enabled = false; s.weight = 0; s.time = 0; } }
    }

    /// <summary>Keeps its bool parameters and the state it was told to play.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        internal string state;
        /// <summary>
        /// Play only records the name. No state machine runs, so the bools stored by SetBool drive
        /// no transition as they would in Unity.
        /// </summary>
        public void Play(string stateName) => state = stateName;
        public void SetBool(string name, bool value) => bools[name] = value;
    }

    public sealed class AudioClip : Object
    {
        public float length;
    }

    /// <summary>Nothing is heard.</summary>
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        /// <summary>
        /// Set by Play and cleared only by Stop, with no clip length counted. Unity stops a
        /// non-looping source when its clip ends.
        /// </summary>
        [NonSerialized] internal bool playing;
        public void Play() => playing = true;
        public void Stop() => playing = false;
        /// <summary>
        /// PlayOneShot does nothing here.
        /// </summary>
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        [NonSerialized] bool ownMaterial;
        /// <summary>The renderer's own copy of its material (made on first use, as the engine does).</summary>
        public Material material
        {
            get
            {
                if (!ownMaterial || sharedMaterial == null)
                {
                    sharedMaterial = sharedMaterial != null ? new Material(sharedMaterial) : new Material(Shader.Find("Diffuse"));
                    ownMaterial = true;
                }
                return sharedMaterial;
            }
            set { sharedMaterial = value; ownMaterial = true; }
        }
        /// <summary>
        /// Here this means only enabled and active; Unity sets isVisible by whether any camera
        /// actually renders the renderer.
        /// </summary>
        public bool isVisible => enabled && gameObject != null && gameObject.activeInHierarchy;
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh;
        /// <summary>
        /// Copies the shared mesh unchanged; Unity bakes the current skinned pose, with bones
        /// applied, into the mesh.
        /// </summary>
        public void BakeMesh(Mesh mesh)
        {
            if (mesh == null) return;
            mesh.Clear();
            if (sharedMesh == null) return;
            mesh.vertices = sharedMesh.vertices; mesh.normals = sharedMesh.normals;
            mesh.uv = sharedMesh.uv; mesh.triangles = sharedMesh.triangles;
        }
    }
    public sealed class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }
    public sealed class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public Vector3[] normals = new Vector3[0];
        public Vector2[] uv = new Vector2[0];
        public int[] triangles = new int[0];
        public void Clear() { vertices = new Vector3[0]; normals = new Vector3[0]; uv = new Vector2[0]; triangles = new int[0]; }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }
    public sealed class Rigidbody : Component { }
    public sealed class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }
    public sealed class MeshCollider : Collider
    {
        public Mesh sharedMesh;
    }
    /// <summary>Keeps its settings; no particles are drawn.</summary>
    public sealed class ParticleSystem : Component
    {
        public float emissionRate = 10f;
        public Color startColor = Color.white;
        public float startSize = 1f;
        bool playing = true;
        public bool isPlaying => playing;
        public void Play() => playing = true;
        public void Stop() => playing = false;
    }
    public class ParticleEmitter : Component
    {
        public bool emit = true;
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
        /// <summary>A shader of that name (any name is known: the shaders are not in the repository).</summary>
        public static Shader Find(string name)
        {
            // Unity returns null for a name that matches no shader.
            if (name == null) return null;
            if (!shaders.TryGetValue(name, out Shader s)) shaders[name] = s = new Shader { name = name };
            return s;
        }
    }

    /// <summary>Keeps its shader, colours, floats and textures by property name.</summary>
    public class Material : Object
    {
        public Shader shader;
        public int renderQueue = -1;
        Dictionary<string, Color> colors = new Dictionary<string, Color>();
        Dictionary<string, float> floats = new Dictionary<string, float>();
        Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

        public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
        public Material(Material source)
        {
            if (source == null) return;
            name = source.name; shader = source.shader; renderQueue = source.renderQueue;
            colors = new Dictionary<string, Color>(source.colors);
            floats = new Dictionary<string, float>(source.floats);
            textures = new Dictionary<string, Texture>(source.textures);
        }
        Material() : this((Shader)null) { }

        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        public Color GetColor(string propertyName) => colors.TryGetValue(propertyName, out Color c) ? c : Color.white;
        public void SetColor(string propertyName, Color color) => colors[propertyName] = color;
        public void SetFloat(string propertyName, float value) => floats[propertyName] = value;
        Texture GetTexture(string propertyName) => textures.TryGetValue(propertyName, out Texture t) ? t : null;
        void SetTexture(string propertyName, Texture texture) => textures[propertyName] = texture;
    }

    public class Texture : Object
    {
        internal int w, h;
        public virtual int width { get => w; set => w = value; }
        public virtual int height { get => h; set => h = value; }
    }

    /// <summary>Keeps its pixels; LoadImage takes the size from a PNG or JPEG header; EncodeToPNG writes a real PNG.</summary>
    public sealed class Texture2D : Texture
    {
        Color32[] pixels;
        byte[] image;
        public TextureFormat format { get; private set; }
        public Texture2D() : this(2, 2) { }
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            w = width; h = height; this.format = format;
            pixels = new Color32[Math.Max(0, width * height)];
        }

        public Color32[] GetPixels32() => (Color32[])pixels.Clone();
        public void SetPixels32(Color32[] colors) { if (colors != null && colors.Length == pixels.Length) pixels = (Color32[])colors.Clone(); }
        public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < w && y < h) pixels[y * w + x] = color; }
        /// <summary>
        /// Apply has nothing to upload here; Unity sends the pixel changes to the GPU.
        /// </summary>
        public void Apply() { }
        /// <summary>Reads screen pixels: nothing is drawn, so the block reads as black.</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                    SetPixel(destX + x, destY + y, Color.black);
        }

        /// <summary>
        /// Only the size is read: the pixels become all zero (transparent black), instead of the
        /// decoded image Unity loads.
        /// </summary>
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length < 24) return false;
            int width = 0, height = 0;
            if (data[0] == 0x89 && data[1] == (byte)'P' && data[2] == (byte)'N' && data[3] == (byte)'G')
            {
                width = BE(data, 16); height = BE(data, 20);
            }
            else if (data[0] == 0xFF && data[1] == 0xD8)
            {
                for (int i = 2; i + 9 < data.Length;)
                {
                    if (data[i] != 0xFF) { i++; continue; }
                    byte marker = data[i + 1];
                    int len = (data[i + 2] << 8) | data[i + 3];
                    if (marker >= 0xC0 && marker <= 0xC3) { height = (data[i + 5] << 8) | data[i + 6]; width = (data[i + 7] << 8) | data[i + 8]; break; }
                    i += 2 + len;
                }
            }
            if (width <= 0 || height <= 0) return false;
            w = width; h = height;
            pixels = new Color32[w * h];
            image = data;
            return true;
        }
        static int BE(byte[] d, int o) => (d[o] << 24) | (d[o + 1] << 16) | (d[o + 2] << 8) | d[o + 3];

        public byte[] EncodeToPNG()
        {
            // A texture loaded from PNG gives back its loaded bytes and ignores later SetPixel
            // calls, while Unity encodes the current pixels. A texture loaded from JPEG encodes
            // its zero pixels.
            if (image != null && image.Length > 8 && image[0] == 0x89) return (byte[])image.Clone();
            MemoryStream raw = new MemoryStream();
            for (int y = h - 1; y >= 0; y--)   // the engine's rows go bottom-up; PNG rows top-down
            {
                raw.WriteByte(0);
                for (int x = 0; x < w; x++) { Color32 c = pixels[y * w + x]; raw.WriteByte(c.r); raw.WriteByte(c.g); raw.WriteByte(c.b); raw.WriteByte(c.a); }
            }
            MemoryStream z = new MemoryStream();
            using (ZLibStream zs = new ZLibStream(z, CompressionLevel.Optimal, true)) raw.WriteTo(zs);
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A });
            byte[] ihdr = new byte[13];
            PutBE(ihdr, 0, w); PutBE(ihdr, 4, h);
            ihdr[8] = 8; ihdr[9] = 6;   // 8 bits, RGBA
            Chunk(png, "IHDR", ihdr);
            Chunk(png, "IDAT", z.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }
        static void PutBE(byte[] d, int o, int v) { d[o] = (byte)(v >> 24); d[o + 1] = (byte)(v >> 16); d[o + 2] = (byte)(v >> 8); d[o + 3] = (byte)v; }
        static void Chunk(Stream s, string type, byte[] data)
        {
            byte[] len = new byte[4]; PutBE(len, 0, data.Length); s.Write(len);
            byte[] td = new byte[4 + data.Length];
            Encoding.ASCII.GetBytes(type).CopyTo(td, 0); data.CopyTo(td, 4);
            s.Write(td);
            uint crc = 0xFFFFFFFF;
            foreach (byte b in td)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            crc ^= 0xFFFFFFFF;
            byte[] c = new byte[4]; PutBE(c, 0, (int)crc); s.Write(c);
        }
    }

    public sealed class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }
        public int depth;
        public RenderTexture(int width, int height, int depth) { w = width; h = height; this.depth = depth; }
    }

    public class TextAsset : Object
    {
        readonly byte[] data;
        TextAsset() : this(new byte[0]) { }
        internal TextAsset(byte[] bytes) { data = bytes; }
        public byte[] bytes => (byte[])data.Clone();
        public string text => Encoding.UTF8.GetString(data);
        public override string ToString() => text;
    }

    /// <summary>
    /// Unity's PingPong (4) and Clamp are missing here.
    /// </summary>
    public enum WrapMode { Default = 0, Once = 1, Loop = 2, ClampForever = 8 }
    public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
    public enum AnimationCullingType { AlwaysAnimate = 0, BasedOnRenderers = 1 }
    /// <summary>
    /// Only two of Unity's texture formats exist here, with Unity's values.
    /// </summary>
    public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }
}
