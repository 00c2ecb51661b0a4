// Test helper: a fresh player with its own data folder, started at a scene, driven by commands.
using System;
using System.IO;
using System.Runtime.ExceptionServices;
using StandInPlayer;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public sealed class Scene
    {
        public readonly Player player;
        public readonly string data;

        public Scene(string scene = null, string data = null)
        {
            // A new folder under the temp path for each scene keeps saved data from leaking
            // between tests. Restart passes the same folder back in so saved data carries over.
            this.data = data ?? Path.Combine(Path.GetTempPath(), "ip-tests", Guid.NewGuid().ToString("N"));
            player = new Player(this.data);
            player.Start(scene);
            // Checked right after Start so that a script exception while the scene starts fails
            // the constructor and not some later step.
            Check();
        }

        /// Runs command lines; each must be known and must find its object.
        public Scene Do(params string[] lines)
        {
            foreach (var line in lines) { Assert.True(player.Run(line), "command failed: " + line); Check(); }
            return this;
        }

        /// A script exception the player logged and went on from fails the test.
        static void Check()
        {
            // lastException is static and outlives a test. It is cleared before rethrowing so one
            // logged exception fails only the step that raised it.
            var e = StandIn.lastException;
            StandIn.lastException = null;
            // Capture keeps the original stack trace of the script exception.
            if (e != null) ExceptionDispatchInfo.Capture(e).Throw();
        }

        public string Show() { return Player.Show(); }
        public static GameObject Find(string name) { return Player.Find(name); }
        public static string Text(string name) { return Player.Find(name).GetComponent<UILabel>().text; }
        public static bool Active(string name)
        {
            // Find reports a missing object by throwing PlayerException, so that case answers
            // false.
            try { return Player.Find(name) != null; }
            catch (Player.PlayerException) { return false; }
        }

        /// The player started again on the same data folder, as after a restart of the app.
        public Scene Restart(string scene = null) { return new Scene(scene, data); }
    }
}
