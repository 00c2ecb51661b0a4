// Stand-in for UnityEngine's assets and render components (Unity is not available here): no
// rendering; textures hold pixels, materials keep colours and textures by property name, audio
// sources keep their clip and state, cameras project points with a plain perspective or ortho.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public FilterMode filterMode;
    }
    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public class Texture2D : Texture
    {
        Color[] pixels;
        public TextureFormat format = TextureFormat.RGBA32;
        public Texture2D(int width, int height) { Init(width, height); }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) { Init(width, height); this.format = format; }
        void Init(int w, int h) { width = w; height = h; pixels = new Color[w * h]; for (int i = 0; i < pixels.Length; i++) pixels[i] = Color.white; }
        public Color GetPixel(int x, int y) { x = Mathf.Clamp(x, 0, width - 1); y = Mathf.Clamp(y, 0, height - 1); return pixels[y * width + x]; }
        public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = c; }
        public Color[] GetPixels() { return (Color[])pixels.Clone(); }
        public void SetPixels(Color[] colors) { Array.Copy(colors, pixels, Math.Min(colors.Length, pixels.Length)); }
        // a trivial image format of the stand-in's own: width, height, then RGBA bytes
        public byte[] EncodeToPNG()
        {
            var bytes = new byte[8 + pixels.Length * 4];
            BitConverter.GetBytes(width).CopyTo(bytes, 0);
            BitConverter.GetBytes(height).CopyTo(bytes, 4);
            for (int i = 0; i < pixels.Length; i++)
            {
                Color32 c = pixels[i];
                bytes[8 + i * 4] = c.r; bytes[9 + i * 4] = c.g; bytes[10 + i * 4] = c.b; bytes[11 + i * 4] = c.a;
            }
            return bytes;
        }
        /// <summary>
        /// Reads only the layout EncodeToPNG writes, not real PNG or JPEG data as Unity does; the
        /// first two ints set the size.
        /// </summary>
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length < 8) return false;
            Init(BitConverter.ToInt32(data, 0), BitConverter.ToInt32(data, 4));
            for (int i = 0; i < pixels.Length && 11 + i * 4 < data.Length; i++)
                pixels[i] = new Color32(data[8 + i * 4], data[9 + i * 4], data[10 + i * 4], data[11 + i * 4]);
            return true;
        }
        public Color GetPixelBilinear(float u, float v)
        {
            float x = u * width - 0.5f, y = v * height - 0.5f;
            int x0 = Mathf.FloorToInt(x), y0 = Mathf.FloorToInt(y);
            float fx = x - x0, fy = y - y0;
            return Color.Lerp(Color.Lerp(GetPixel(x0, y0), GetPixel(x0 + 1, y0), fx), Color.Lerp(GetPixel(x0, y0 + 1), GetPixel(x0 + 1, y0 + 1), fx), fy);
        }
        public bool Resize(int w, int h) { Init(w, h); return true; }
        // the screen holds no picture here: reading it gives the blank screen colour
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++) SetPixel(destX + x, destY + y, Color.black);
        }
        /// <summary>
        /// Both Apply overloads do nothing; Unity uploads the pixels to the GPU, while here
        /// GetPixel already sees each SetPixel.
        /// </summary>
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
    }

    public class Sprite : Object { }
    public class Shader : Object
    {
        /// <summary>
        /// Returns a new shader for any name; Unity returns null when no shader of that name is
        /// found.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        public Shader shader;
        public int renderQueue = 2000;
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; colors = new Dictionary<string, Color>(source.colors); textures = new Dictionary<string, Texture>(source.textures); name = source.name; }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Color GetColor(string property) { Color c; return colors.TryGetValue(property, out c) ? c : Color.white; }
        public void SetColor(string property, Color c) { colors[property] = c; }
        public Texture GetTexture(string property) { Texture t; return textures.TryGetValue(property, out t) ? t : null; }
        public void SetTexture(string property, Texture t) { textures[property] = t; }
    }

    public class AudioClip : Object
    {
        /// <summary>
        /// Every clip lasts one second unless this field is set; a Unity clip reports its sound's
        /// real length.
        /// </summary>
        public float length = 1f;
    }

    public class Renderer : Component
    {
        Material[] materials_ = { new Material((Shader)null) };
        bool shared = true;
        public bool enabled = true;
        public Material sharedMaterial { get { return materials_[0]; } set { materials_[0] = value; } }
        public Material material
        {
            get { if (shared) { materials_[0] = new Material(materials_[0]); shared = false; } return materials_[0]; }
            set { materials_[0] = value; shared = false; }
        }
        /// <summary>
        /// Gives the shared array itself; Unity's getter copies each material for this renderer, as
        /// material does.
        /// </summary>
        public Material[] materials { get { return materials_; } set { materials_ = value; } }
        /// <summary>
        /// A box at the object's position sized by its scale; Unity uses the bounds of the rendered
        /// mesh.
        /// </summary>
        public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }


    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public bool orthographic;
        public float orthographicSize = 5f;
        public float nearClipPlane = 0.3f, farClipPlane = 1000f;
        public float depth;
        public Rect rect = new Rect(0, 0, 1, 1);

        public static Camera main
        {
            get
            {
                foreach (var c in StandIn.LiveComponents(typeof(Camera)))
                    if (c.gameObject.CompareTag("MainCamera") && ((Camera)c).enabled) return (Camera)c;
                return null;
            }
        }
        public float aspect { get { return (float)pixelWidth / pixelHeight; } }
        public int pixelWidth { get { return (int)(Screen.width * rect.width); } }
        public int pixelHeight { get { return (int)(Screen.height * rect.height); } }

        // camera space: +z forward in view; screen: pixels from the bottom left
        public Vector3 WorldToScreenPoint(Vector3 world)
        {
            var local = Quaternion.Inverse(transform.rotation) * (world - transform.position);
            Vector2 ndc;
            if (orthographic) ndc = new Vector2(local.x / (orthographicSize * aspect), local.y / orthographicSize);
            else
            {
                float f = 1f / Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
                float z = Mathf.Abs(local.z) < 1e-6f ? 1e-6f : local.z;
                ndc = new Vector2(local.x * f / (aspect * z), local.y * f / z);
            }
            return new Vector3((ndc.x + 1) * 0.5f * pixelWidth, (ndc.y + 1) * 0.5f * pixelHeight, local.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 screen)
        {
            var ray = ScreenPointToRay(screen);
            if (orthographic) return ray.origin + ray.direction * screen.z;
            var dirLocal = Quaternion.Inverse(transform.rotation) * ray.direction;
            return transform.position + ray.direction * (screen.z / dirLocal.z);
        }
        public Ray ScreenPointToRay(Vector3 screen)
        {
            float nx = screen.x / pixelWidth * 2 - 1, ny = screen.y / pixelHeight * 2 - 1;
            if (orthographic)
            {
                var origin = transform.position + transform.rotation * new Vector3(nx * orthographicSize * aspect, ny * orthographicSize, nearClipPlane);
                return new Ray(origin, transform.forward);
            }
            float t = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            var dir = transform.rotation * new Vector3(nx * t * aspect, ny * t, 1);
            return new Ray(transform.position, dir);
        }
        /// <summary>
        /// A fixed matrix that ignores fieldOfView, aspect and the clip planes; Unity's follows the
        /// camera's settings.
        /// </summary>
        public Matrix4x4 projectionMatrix = Matrix4x4.Perspective(60f, 16f / 9f, 0.3f, 1000f);
    }

    public static class RenderSettings
    {
        public static bool fog;
    }

    public static class Graphics
    {
        public static void DrawTexture(Rect screenRect, Texture texture) { }
    }

    /// The screen holds no picture here: a capture writes a blank image file in the stand-in's format.
    public static class ScreenCapture
    {
        public static void CaptureScreenshot(string filename)
        {
            var path = System.IO.Path.IsPathRooted(filename) ? filename : System.IO.Path.Combine(Application.persistentDataPath, filename);
            System.IO.File.WriteAllBytes(path, new Texture2D(Screen.width / 16, Screen.height / 16).EncodeToPNG());
        }
    }

    public class MissingComponentException : Exception
    {
        public MissingComponentException(string message) : base(message) { }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
        public static bool pause;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f, time;
        public bool loop, mute, playOnAwake = true;
        bool playing;
        float startedAt;
        /// As Unity's: only an enabled source with a clip plays; disabling stops it, and enabling plays it again on playOnAwake.
        public bool isPlaying { get { return playing && clip != null && (loop || Time.time - startedAt < clip.length / Mathf.Max(pitch, 0.01f)); } }
        public void Play() { if (!live) Debug.LogWarning("Can not play a disabled audio source"); else { playing = true; startedAt = Time.time; } }
        public void Stop() { playing = false; }
        /// <summary>
        /// Acts as Stop; Unity's Pause keeps the playback position so that UnPause resumes from it.
        /// </summary>
        public void Pause() { playing = false; }
        /// <summary>
        /// Only logs the clip's name; nothing is heard, and the volumeScale overload drops its
        /// scale.
        /// </summary>
        public void PlayOneShot(AudioClip c) { Debug.Log("[sound] " + (c != null ? c.name : "none")); }
        public void PlayOneShot(AudioClip c, float volumeScale) { PlayOneShot(c); }
        void OnEnable() { if (playOnAwake && clip != null) Play(); }
        void OnDisable() { playing = false; }
    }
}
