// The host program: starts the game as a build does (the "Initialize" scene first), then plays it frame by
// frame from typed commands in place of the touch screen. See README.
using System;
using System.IO;
using UnityEngine;

namespace Example
{
    public static class Program
    {
        public static void Main()
        {
            Host.PersistentDataPath = Environment.GetEnvironmentVariable("HADOKEN_SAVE_DIR")
                ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Hadoken");
            Commands.Start();
            Console.WriteLine("Hadoken: type wait SECONDS, tap, click NAME, back, show or quit (save in " + Host.PersistentDataPath + ")");
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string answer = Commands.Run(line);
                if (answer == null) break;
                if (answer.Length > 0) Console.WriteLine(answer);
            }
            Host.Quit();
        }
    }
}
