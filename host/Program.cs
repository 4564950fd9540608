// The start: plays the engine's part. Builds the named scene (MainMenu when none is named), runs frames paced to
// the clock and reads typed commands from standard input, one a line, until quit or the end of input. The player's
// prefs are kept in a file between starts.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        PlayerPrefs.FilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "WorldOfPirateShips", "PlayerPrefs");
        Game.Start(args.Length > 0 ? args[0] : "MainMenu", 1f, true);
        BlockingCollection<string> lines = new BlockingCollection<string>();
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
                lines.Add(line);
            lines.CompleteAdding();
        }) { IsBackground = true }.Start();

        while (!Engine.QuitRequested)
        {
            if (lines.TryTake(out string line))
            {
                try
                {
                    Game.Command(line, true);
                }
                catch (Exception e)
                {
                    Console.WriteLine("Can't do '" + line + "': " + e.Message);
                }
            }
            else if (lines.IsCompleted)
                break;
            else
                Game.Run(Time.deltaTime, true);
        }
        return 0;
    }
}
