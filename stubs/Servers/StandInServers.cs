// Stand-ins for the outside servers the app calls through WWW (the real ones can't be reached here):
// the asset server (a folder of bundle files, its path a setting) and the app services, a licence
// server that refuses every code. Every other host is offline: a missing file.
using System;
using System.IO;

namespace UnityEngine
{
    public static class StandInServers
    {
        public const string AssetServerUrl = "https://assets.example/interactive-puzzles/1.9/";
        public const string AppServicesUrl = "https://appservices.example/";

        /// The asset server's folder of bundle files (setting; the player's --assets option).
        public static string assetFolder = Path.Combine(AppContext.BaseDirectory, "AssetServer");

        /// Builds the placeholder for a bundle's GameObject asset by name (the player's scene art); null: an empty template.
        public static Func<string, Object> AssetFactory;

        internal static void Answer(string url, out byte[] data, out string error)
        {
            data = null;
            error = null;
            if (url.StartsWith(AssetServerUrl))
            {
                var file = Path.Combine(assetFolder, url.Substring(AssetServerUrl.Length).Split('?')[0]);
                if (File.Exists(file)) data = File.ReadAllBytes(file);
                else error = "404 Not Found: " + url;
            }
            else if (url.StartsWith(AppServicesUrl))
            {
                // no code is ever valid or redeemed: no key, list or setting makes this accept
                data = System.Text.Encoding.UTF8.GetBytes(url.StartsWith(AppServicesUrl + "find") ? "{\"remainingUses\":0}" : "{\"didRedeem\":false}");
            }
            else error = "Could not resolve host: " + new Uri(url).Host;
        }
    }
}
