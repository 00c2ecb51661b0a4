// Stand-in for UnityEngine's WWW, Caching and AssetBundle (Unity is not available here): http(s)
// requests are answered by the server stand-ins (StandInServers), file paths from disk; the bundle
// cache is a folder keyed by URL and version; a bundle is a text file naming its scene and assets.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public class WWW : IDisposable, IStandInWait
    {
        public readonly string url;
        string body;
        byte[] data;
        string failure;
        int frames, framesNeeded;
        AssetBundle loadedBundle;
        string cacheFile;

        public WWW(string url) : this(url, 2) { }

        WWW(string url, int framesNeeded)
        {
            this.url = url;
            this.framesNeeded = framesNeeded;
            if (url.StartsWith("http://") || url.StartsWith("https://"))
            {
                if (Application.internetReachability == NetworkReachability.NotReachable) failure = "Could not resolve host: no internet connection";
                else StandInServers.Answer(url, out data, out failure);
            }
            else
            {
                var path = url.StartsWith("file://") ? url.Substring(7) : url;
                if (File.Exists(path)) data = File.ReadAllBytes(path);
                else failure = "Couldn't open file " + path;
            }
            if (data != null) body = Encoding.UTF8.GetString(data);
            StandInWww.running.Add(this);
        }

        internal void Tick() { if (frames < framesNeeded) frames++; }
        public bool isDone { get { return frames >= framesNeeded; } }
        public float progress { get { return framesNeeded == 0 ? 1f : (float)frames / framesNeeded; } }
        public string error { get { return isDone ? failure : null; } }
        public string text { get { return isDone ? body ?? "" : ""; } }
        public byte[] bytes { get { return isDone ? data ?? new byte[0] : new byte[0]; } }
        public AssetBundle assetBundle
        {
            get
            {
                if (!isDone || data == null) return null;
                if (cacheFile != null && !File.Exists(cacheFile)) { Directory.CreateDirectory(Path.GetDirectoryName(cacheFile)); File.WriteAllBytes(cacheFile, data); }
                return loadedBundle ?? (loadedBundle = AssetBundle.Open(body));
            }
        }
        /// <summary>
        /// Unity's Dispose aborts the request and frees its data; this one does nothing.
        /// </summary>
        public void Dispose() { }

        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            var file = Caching.FileFor(url, version);
            if (File.Exists(file)) return new WWW(file, 1);
            var www = new WWW(url, 12);
            www.cacheFile = file;
            return www;
        }
        public static string EscapeURL(string s) { return Uri.EscapeDataString(s).Replace("%20", "+"); }
    }

    static class StandInWww
    {
        internal static readonly List<WWW> running = new List<WWW>();
        internal static void Tick() { foreach (var w in running.ToList()) { w.Tick(); if (w.isDone) running.Remove(w); } }
    }

    public static class Caching
    {
        static string Folder { get { return Path.Combine(Application.persistentDataPath, "BundleCache"); } }
        internal static string FileFor(string url, int version)
        {
            var hash = Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(url))).Substring(0, 16);
            return Path.Combine(Folder, hash + "_v" + version);
        }
        public static bool IsVersionCached(string url, int version) { return File.Exists(FileFor(url, version)); }
        public static bool ClearCache() { if (Directory.Exists(Folder)) Directory.Delete(Folder, true); return true; }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        internal Object loaded;
        public Object asset { get { return loaded; } }
    }

    public class AssetBundle : Object
    {
        internal static readonly List<AssetBundle> open = new List<AssetBundle>();
        string scene;
        readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        // a bundle file: lines "scene NAME" and "asset NAME TYPE" (TYPE: GameObject, AudioClip, Texture2D, TextAsset)
        internal static AssetBundle Open(string text)
        {
            var b = new AssetBundle();
            foreach (var line in text.Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0 && !l.StartsWith("#")))
            {
                var parts = line.Split(new[] { ' ' }, 3);
                if (parts[0] == "scene") b.scene = parts[1];
                else if (parts[0] == "bundle") b.name = parts[1];
                else if (parts[0] == "asset") b.assets[parts[1]] = Placeholder(parts[1], parts.Length > 2 ? parts[2] : "GameObject");
            }
            open.Add(b);
            return b;
        }
        static Object Placeholder(string name, string type)
        {
            Object o;
            switch (type)
            {
                case "AudioClip": o = new AudioClip(); break;
                case "Texture2D": o = new Texture2D(4, 4); break;
                case "TextAsset": o = new TextAsset(name); break;
                default:
                    var factory = StandInServers.AssetFactory;
                    o = factory != null ? factory(name) : null;
                    if (o == null) o = StandIn.Prefab(new GameObject(name));
                    DontDestroyOnLoad(o); // an asset of the bundle, not an object of the scene
                    break;
            }
            o.name = name;
            return o;
        }
        internal static bool HoldsScene(string name) { return open.Any(b => b.scene == name); }

        public Object LoadAsset(string name) { Object o; return assets.TryGetValue(name, out o) ? o : null; }
        public Object LoadAsset(string name, Type type) { var o = LoadAsset(name); return type.IsInstanceOfType(o) ? o : null; }
        public T LoadAsset<T>(string name) where T : Object { return LoadAsset(name) as T; }
        public AssetBundleRequest LoadAssetAsync(string name, Type type)
        {
            var r = new AssetBundleRequest { loaded = LoadAsset(name, type) };
            r.Finish();
            return r;
        }
        /// <summary>
        /// The argument is ignored: unlike Unity, true does not destroy assets already loaded from
        /// the bundle.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) { open.Remove(this); }
    }
}
