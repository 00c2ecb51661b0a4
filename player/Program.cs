// Starts the app: `player [SceneName] [--data DIR] [--assets DIR]`, then reads commands from standard input.
using System;
using UnityEngine;

namespace StandInPlayer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string scene = null, data = null;
            // --data and --assets take the next word; any other word names the scene, and the last
            // one wins.
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--data") data = args[++i];
                else if (args[i] == "--assets") StandInServers.assetFolder = args[++i];
                else scene = args[i];
            }
            var player = new Player(data);
            player.Start(scene);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                // Echoes each line after "> " so the output reads as a transcript of commands and
                // what they printed.
                Console.WriteLine("> " + line);
                player.Run(line);
            }
            // Always 0: failed commands do not change the exit code.
            return 0;
        }
    }
}
