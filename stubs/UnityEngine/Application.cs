// Stand-in for UnityEngine's Application, Time, Screen, Input, PlayerPrefs, Resources, Debug and
// SystemInfo (Unity is not available here): what the scripts read, set by the console player.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum RuntimePlatform { WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum DeviceType { Unknown, Handheld, Console, Desktop }

    public static class Application
    {
        static string dataPath = Path.Combine(Path.GetTempPath(), "InteractivePuzzles");
        /// <summary>
        /// Unity's property is read-only; setting it here also reloads PlayerPrefs from the new
        /// folder.
        /// </summary>
        public static string persistentDataPath { get { return dataPath; } set { dataPath = value; PlayerPrefs.Reload(); } }
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static bool isPlaying { get { return true; } }
        public static string loadedLevelName { get { return StandIn.currentScene; } }
        public static event Action<string> onOpenURL;

        public static void LoadLevel(string name) { StandIn.RequestLoad(name, null); }
        public static void LoadLevel(int index) { StandIn.RequestLoad(StandIn.SceneName(index), null); }
        public static AsyncOperation LoadLevelAsync(string name) { var op = new AsyncOperation(); StandIn.RequestLoad(name, op); return op; }
        public static AsyncOperation LoadLevelAsync(int index) { return LoadLevelAsync(StandIn.SceneName(index)); }
        public static bool CanStreamedLevelBeLoaded(string name) { return StandIn.CanLoad(name); }
        /// <summary>
        /// Nothing is opened here; Unity hands the URL to the system.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("[OpenURL] " + url); if (onOpenURL != null) onOpenURL(url); }
        /// <summary>
        /// Only logs; Unity closes the running player.
        /// </summary>
        public static void Quit() { Debug.Log("[Quit]"); }
    }

    public class AsyncOperation : YieldInstruction, IStandInWait
    {
        int frames;
        bool done;
        public bool allowSceneActivation = true;
        public bool isDone { get { return done; } }
        public float progress { get { return done ? 1f : Math.Min(0.9f, frames * 0.3f); } }
        internal bool Tick() { if (frames < 3) { frames++; return true; } return !allowSceneActivation; }
        internal void Finish() { done = true; }
    }

    public static class Time
    {
        public static float time, deltaTime, unscaledDeltaTime, realtimeSinceStartup;
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        internal static float levelStart;
        public static float timeSinceLevelLoad { get { return time - levelStart; } }
        internal static void Advance()
        {
            unscaledDeltaTime = StandIn.FrameStep;
            deltaTime = StandIn.FrameStep * timeScale;
            time += deltaTime;
            realtimeSinceStartup += StandIn.FrameStep;
        }
        internal static void Reset() { time = deltaTime = unscaledDeltaTime = realtimeSinceStartup = levelStart = 0; timeScale = 1; }
    }


    public static class Screen
    {
        /// <summary>
        /// Plain settable fields here with fixed defaults; in Unity these are read from the real
        /// screen.
        /// </summary>
        public static int width = 1280, height = 720;
        public static int sleepTimeout;
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }
        static Dictionary<string, string> Values { get { if (values == null) Reload(); return values; } }
        internal static void Reload()
        {
            values = new Dictionary<string, string>();
            if (!File.Exists(FilePath)) return;
            foreach (var line in File.ReadAllLines(FilePath))
            {
                int tab = line.IndexOf('\t');
                if (tab > 0) values[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
            }
        }
        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n"); }
        static string Unescape(string s) { return s.Replace("\\n", "\n").Replace("\\t", "\t").Replace("\\\\", "\\"); }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, Values.Select(p => Escape(p.Key) + "\t" + Escape(p.Value)));
        }
        /// <summary>
        /// Every set rewrites the whole file at once, whereas Unity writes its prefs on Save or on
        /// quit.
        /// </summary>
        static void Set(string key, string value) { Values[key] = value; Save(); }
        public static void SetInt(string key, int value) { Set(key, "i" + value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { Set(key, "f" + value.ToString("R", CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, "s" + value); }
        static string Get(string key, char type) { string v; return Values.TryGetValue(key, out v) && v.Length > 0 && v[0] == type ? v.Substring(1) : null; }
        public static int GetInt(string key, int defaultValue = 0) { var v = Get(key, 'i'); return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture); }
        public static float GetFloat(string key, float defaultValue = 0) { var v = Get(key, 'f'); return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, 's') ?? defaultValue; }
        public static void DeleteAll() { Values.Clear(); Save(); }
        /// The stand-in's listing for the player's `prefs` command.
        public static IEnumerable<string> Listing() { return Values.OrderBy(p => p.Key, StringComparer.Ordinal).Select(p => p.Key + " = " + p.Value.Substring(1)); }
    }

    public class TextAsset : Object
    {
        readonly string content;
        public TextAsset(string text) { content = text; }
        public string text { get { return content; } }
        public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(content); } }
    }

    public class ResourceRequest : AsyncOperation
    {
        internal Object loaded;
        public Object asset { get { return loaded; } }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase); // Unity finds a path whatever its letter case
        public static string root = Path.Combine(AppContext.BaseDirectory, "Resources");

        /// Registers an object the player builds (a prefab) under a Resources path.
        public static void Register(string path, Object obj) { registered[path] = obj; }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path, Type type)
        {
            Object o;
            if (registered.TryGetValue(path, out o)) return type.IsInstanceOfType(o) ? o : (o as GameObject)?.GetComponent(type);
            var file = Directory.Exists(root) ? Directory.EnumerateFiles(root, "*.*", SearchOption.AllDirectories).FirstOrDefault(f => string.Equals(Path.ChangeExtension(Path.GetRelativePath(root, f), null).Replace('\\', '/'), path, StringComparison.OrdinalIgnoreCase)) : null;
            if (file != null && (type == typeof(Object) || type == typeof(TextAsset))) return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
            return Placeholder(type, path);
        }
        /// Art that is not here (textures, materials, sprites) comes back as a blank placeholder named by its path;
        /// an audio clip that no file or registration provides is not found, as in Unity.
        static Object Placeholder(Type type, string path)
        {
            Object o = null;
            if (type == typeof(Texture2D) || type == typeof(Texture)) o = new Texture2D(4, 4);
            else if (type == typeof(Material)) o = new Material((Shader)null);
            else if (type == typeof(Sprite)) o = new Sprite();
            if (o != null) o.name = Path.GetFileName(path);
            return o;
        }
        public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }
        public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }
        public static ResourceRequest LoadAsync(string path, Type type)
        {
            var r = new ResourceRequest { loaded = Load(path, type) };
            // Loaded and marked done at once, so isDone is already true on return; Unity loads in
            // the background over later frames.
            r.Finish();
            return r;
        }
        /// <summary>
        /// Finishes at once and frees nothing here.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { var op = new AsyncOperation(); op.Finish(); return op; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogException(Exception e) { Console.WriteLine("Exception: " + e); }
        /// <summary>
        /// The draw calls do nothing here; Unity draws these lines in the editor's Scene view.
        /// </summary>
        public static void DrawLine(Vector3 a, Vector3 b) { }
        public static void DrawLine(Vector3 a, Vector3 b, Color c) { }
        public static void DrawLine(Vector3 a, Vector3 b, Color c, float d) { }
        public static void DrawRay(Vector3 a, Vector3 b) { }
        public static void DrawRay(Vector3 a, Vector3 b, Color c) { }
        public static void DrawRay(Vector3 a, Vector3 b, Color c, float d) { }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// Fixed values here; Unity reads them from the device.
        /// </summary>
        public static string deviceUniqueIdentifier = "standin-device-0001";
        public static string deviceName = "Stand-in device";
        public static string deviceModel = "Stand-in";
        public static DeviceType deviceType = DeviceType.Handheld;
        public static int systemMemorySize = 4096, graphicsMemorySize = 1024, maxTextureSize = 4096, graphicsDeviceVendorID = 0;
        public static string graphicsDeviceVendor = "none", graphicsDeviceName = "none (no renderer)";
        public static bool supportsGyroscope = true;
    }
}
