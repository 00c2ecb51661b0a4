// The console player: does the Unity player's part and no more. It registers the scenes, runs the
// frame loop, feeds the user's input to the scripts and prints what the screen would show.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

namespace StandInPlayer
{
    public partial class Player
    {
        public const float FramesPerSecond = 30;
        /// <summary>
        /// Maps a command word to its handler; Run looks the word up exactly as typed, so case
        /// matters.
        /// </summary>
        readonly Dictionary<string, Action<string[]>> commands = new Dictionary<string, Action<string[]>>();

        public Player(string dataFolder = null)
        {
            StandIn.Reset();
            // Without a folder the current persistentDataPath is kept.
            Application.persistentDataPath = dataFolder ?? Application.persistentDataPath;
            RegisterScenes();
            StandInServers.AssetFactory = GeneralScene.BundleArt;
            // Built-in arguments are positional words, so "type Name hello world" types "hello
            // world" and "slide Bar 0.25" sets 0.25.
            commands["frames"] = a => StandIn.Frames(int.Parse(a[1]));
            commands["wait"] = a => StandIn.Wait(Float(a[1]));
            commands["tap"] = a => Tap(Arg(a, 1));
            commands["type"] = a => Type(a[1], string.Join(" ", a.Skip(2)));
            commands["slide"] = a => Slide(a[1], Float(a[2]));
            commands["toggle"] = a => Toggle(a[1], a[2] == "on");
            // "offline on" cuts the network; any other word makes it reachable over the local
            // network.
            commands["offline"] = a => Application.internetReachability = a[1] == "on" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
            commands["show"] = a => Console.Write(Show());
            commands["prefs"] = a => Console.Write(string.Join("", PlayerPrefs.Listing().Select(l => l + "\n")));
            // Scans the static methods, public or not, of every type in the assembly. These are
            // added after the built-ins, so an attribute command with the same name replaces a
            // built-in. A method with several attributes answers to each name.
            foreach (var m in typeof(Player).Assembly.GetTypes().SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)))
                foreach (var c in m.GetCustomAttributes<CommandAttribute>())
                {
                    // Each lambda keeps its own method and invokes it with the word array as its
                    // only argument, so a [Command] method must take exactly one string[].
                    var method = m;
                    commands[c.Name] = a => method.Invoke(null, new object[] { a });
                }
        }

        /// Every scene builder marked [Scene(name, buildIndex)]: a static Build(string sceneName).
        static void RegisterScenes()
        {
            // A class with several [Scene] attributes registers each name with the same Build.
            // Build receives the name, so one builder can make different contents per scene, as
            // GeneralScene does from Nodes.
            foreach (var t in typeof(Player).Assembly.GetTypes())
                foreach (var s in t.GetCustomAttributes<SceneAttribute>())
                {
                    // Found by name and invoked with no instance, so the builder must be a public
                    // static method named Build that takes the scene name.
                    var build = t.GetMethod("Build");
                    var name = s.Name;
                    StandIn.RegisterScene(name, s.BuildIndex, () => build.Invoke(null, new object[] { name }));
                }
        }

        static float Float(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
        /// <summary>
        /// Rejoins the words from index i, so names with spaces work: "tap Play Button" taps "Play
        /// Button".
        /// </summary>
        static string Arg(string[] a, int i) { return string.Join(" ", a.Skip(i)); }

        /// Starts the app at scene 0, or one scene directly as the editor would.
        public void Start(string scene = null)
        {
            // Without a name, the scene registered under build index 0 loads. One frame then runs
            // before the first command is read.
            StandIn.LoadScene(scene ?? StandIn.SceneName(0));
            StandIn.Frame();
        }

        /// Runs one command line; false for an unknown command.
        public bool Run(string line)
        {
            // Empty entries are dropped, so runs of spaces make no empty words; only the space
            // character separates words.
            var parts = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            // Blank lines and lines starting with # count as success and run no frame.
            if (parts.Length == 0 || parts[0].StartsWith("#")) return true;
            Action<string[]> command;
            if (!commands.TryGetValue(parts[0], out command))
            {
                Console.WriteLine("unknown command: " + parts[0] + " (commands: " + string.Join(", ", commands.Keys) + ")");
                return false;
            }
            StandIn.RunStarts();
            // A PlayerException, including one wrapped by reflection for attribute commands,
            // prints its message and fails the line without a frame. Any other exception is logged
            // unwrapped, and the line still counts as run.
            try { command(parts); }
            catch (PlayerException e) { Console.WriteLine(e.Message); return false; }
            catch (TargetInvocationException e) when (e.InnerException is PlayerException) { Console.WriteLine(e.InnerException.Message); return false; }
            catch (Exception e) { StandIn.LogException(e is TargetInvocationException ? e.InnerException : e); }
            // Every command that did not fail is followed by one frame, so consecutive commands
            // are a frame apart.
            StandIn.Frame();
            return true;
        }

        [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
        public class SceneAttribute : Attribute
        {
            /// <summary>
            /// BuildIndex is -1 when not given; Start's default is the scene registered at index 0.
            /// </summary>
            public readonly string Name; public readonly int BuildIndex;
            public SceneAttribute(string name, int buildIndex = -1) { Name = name; BuildIndex = buildIndex; }
        }

        /// A player command: a static method taking the command line's words.
        [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
        public class CommandAttribute : Attribute
        {
            public readonly string Name;
            public CommandAttribute(string name) { Name = name; }
        }

        /// <summary>
        /// Marks user errors: Run prints only the message and returns false.
        /// </summary>
        public class PlayerException : Exception { public PlayerException(string m) : base(m) { } }

        /// The active object of that name, or of that path's end ("Screen/Button").
        public static GameObject Find(string path, Func<GameObject, bool> prefer = null)
        {
            var parts = path.Split('/');
            var all = UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => Matches(t, parts)).Select(t => t.gameObject).ToList();
            // Among matches, the first one the prefer test accepts wins, otherwise the first
            // match. The order is whatever FindObjectsOfType returns.
            var found = all.FirstOrDefault(g => prefer != null && prefer(g)) ?? all.FirstOrDefault();
            if (found == null) throw new PlayerException("no active object named " + path);
            return found;
        }

        static bool Matches(Transform t, string[] parts)
        {
            // Walks the parts from last to first while climbing parents. "Screen/Button" matches a
            // Button whose parent is Screen, and the grandparent is free. A path longer than the
            // object's ancestry fails on a null parent.
            for (int i = parts.Length - 1; i >= 0; i--, t = t.parent)
                if (t == null || t.name != parts[i]) return false;
            return true;
        }

        public static void Tap(string name)
        {
            // Prefers a same-named object that handles OnClick. hoveredObject is set before the
            // message, so the handler can read which object was tapped.
            var go = Find(name, g => HasMessage(g.transform, "OnClick"));
            UICamera.hoveredObject = go;
            go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        }

        public static void Type(string name, string text)
        {
            // prefer only ranks matches, so a match without a UIInput can still be returned; the
            // null check turns that into a PlayerException. Slide and Toggle work the same way.
            var input = Find(name, g => g.GetComponent<UIInput>() != null).GetComponent<UIInput>();
            if (input == null) throw new PlayerException(name + " is not a text input");
            input.value = text;
            // Submit comes after the value is set, so submit handlers see the typed text.
            input.Submit();
        }

        public static void Slide(string name, float value)
        {
            var bar = Find(name, g => g.GetComponent<UIProgressBar>() != null).GetComponent<UIProgressBar>();
            if (bar == null) throw new PlayerException(name + " is not a slider");
            bar.value = value;
        }

        public static void Toggle(string name, bool on)
        {
            var toggle = Find(name, g => g.GetComponent<UIToggle>() != null).GetComponent<UIToggle>();
            if (toggle == null) throw new PlayerException(name + " is not a toggle");
            toggle.value = on;
        }

        /// The screen as text: the active screens and panels, labels with their text, sprites, buttons.
        public static string Show()
        {
            var sb = new StringBuilder();
            foreach (var root in UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null))
                Describe(root, 0, sb);
            return sb.ToString();
        }

        static void Describe(Transform t, int depth, StringBuilder sb)
        {
            var rect = t.GetComponent<UIRect>();
            // An inactive object, a widget at alpha 0 or a disabled panel returns before
            // recursing, which hides its whole subtree.
            if (!t.gameObject.activeInHierarchy || rect != null && (rect.alpha <= 0 || rect is UIPanel && !rect.enabled)) return;
            var what = new List<string>();
            var label = t.GetComponent<UILabel>();
            if (label != null && label.enabled) what.Add("\"" + label.text.Replace("\n", "\\n") + "\"");
            var sprite = t.GetComponent<UISprite>();
            if (sprite != null && sprite.enabled) what.Add("sprite " + sprite.spriteName);
            var tex = t.GetComponent<UITexture>();
            if (tex != null && tex.mainTexture != null) what.Add("texture " + tex.mainTexture.name);
            if (t.GetComponent<UIPanel>() != null) what.Add("panel");
            var toggle = t.GetComponent<UIToggle>();
            if (toggle != null) what.Add(toggle.value ? "[x]" : "[ ]");
            var bar = t.GetComponent<UIProgressBar>();
            if (bar != null) what.Add("value " + bar.value.ToString("0.00", CultureInfo.InvariantCulture));
            var input = t.GetComponent<UIInput>();
            if (input != null) what.Add("input \"" + input.value + "\"");
            var audio = t.GetComponent<AudioSource>();
            if (audio != null) what.Add("audio " + (audio.isPlaying ? "playing" : "stopped") + " volume " + audio.volume.ToString("0.00", CultureInfo.InvariantCulture));
            // A UIButton counts as a button, and so does an object that is not a widget but has an
            // OnClick handler.
            if (t.GetComponent<UIButton>() != null || t.GetComponent<UIWidget>() == null && HasMessage(t, "OnClick")) what.Add("button");
            // An object with nothing to report is printed only within the top two levels, as
            // structure. Deeper ones are skipped and their children keep the same depth, so
            // indentation counts only printed ancestors: depth 1 prints two spaces.
            bool shown = what.Count > 0 || t.childCount > 0 && depth < 2;
            if (shown) sb.Append(new string(' ', depth * 2)).Append(t.name).Append(what.Count > 0 ? ": " + string.Join(", ", what) : "").Append('\n');
            foreach (Transform child in t) Describe(child, shown ? depth + 1 : depth, sb);
        }

        static bool HasMessage(Transform t, string method)
        {
            // Instance methods of the component types count whether public or not.
            return t.GetComponents<MonoBehaviour>().Any(m => m.GetType().GetMethod(method, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic) != null);
        }
    }
}
