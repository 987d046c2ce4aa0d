// The start: builds the scene a Unity scene file would hold (Scene.cs) and runs the engine loop,
// with the input device reading one command a line from stdin (Device.cs).
using System;
using UnityEngine;

namespace Game
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string scene = args.Length > 0 ? args[0] : "Main";
            if (!Scene.Load(scene)) { Console.Error.WriteLine("unknown scene: " + scene + " (Main, ChatServer, ChatClient)"); return 2; }
            string line;
            while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
                if (line.Trim().Length > 0 && !Device.Run(line)) break;
            // The scripts' socket threads would keep the process alive: the end of the loop ends it, as quitting a player does.
            Environment.Exit(0);
            return 0;
        }
    }
}
