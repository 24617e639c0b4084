// The engine's part: starts the game and reads the player's commands from standard input; end of input quits.
using System;
using UnityEngine;

namespace Example
{
    static class Program
    {
        static void Main(string[] args)
        {
            int option = Array.IndexOf(args, "--enemy");
            Game.Start(option >= 0 && option + 1 < args.Length ? args[option + 1] : "EnemyT1");
            string line;
            while (!EngineHost.HasQuit && (line = Console.ReadLine()) != null)
            {
                string output = Game.Execute(line);
                if (output.Length > 0) Console.WriteLine(output.TrimEnd());
            }
            EngineHost.Quit();
        }
    }
}
