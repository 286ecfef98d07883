// The host: loads the scene, runs the frame loop and takes typed commands, one a line:
//   click NAME     presses the active button of that name (none while the ScreenLock is shown)
//   wait SECONDS   runs the game that long, frame by frame (Debug.Break stops it)
//   screen         prints the active panels, the playfield and the sounds since the last print
//   quit
// Optional arguments: screen WIDTH HEIGHT (default 1280 720). PlayerPrefs are kept in
// playerprefs.txt in the working folder.
using System;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        if (args.Length == 2)
        {
            Screen.width = int.Parse(args[0]);
            Screen.height = int.Parse(args[1]);
        }
        PlayerPrefs.KeepIn("playerprefs.txt");
        Scene.Load();
        Player.Frame();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            var parts = line.Trim().Split(new[] { ' ' }, 2);
            var argument = parts.Length > 1 ? parts[1].Trim() : "";
            switch (parts[0])
            {
                case "click":
                    Console.WriteLine(Host.Click(argument) ? "clicked " + argument : "no active button " + argument);
                    break;
                case "wait":
                    float seconds;
                    if (!float.TryParse(argument, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds))
                    {
                        Console.WriteLine("wait SECONDS");
                        break;
                    }
                    var ran = Host.Wait(seconds);
                    Console.WriteLine(Player.paused ? string.Format("paused by Debug.Break after {0:0.00} s", ran) : "waited " + argument + " s");
                    Player.paused = false;
                    break;
                case "screen":
                    Console.Write(Host.Screen());
                    break;
                case "quit":
                    return;
                case "":
                    break;
                default:
                    Console.WriteLine("commands: click NAME, wait SECONDS, screen, quit");
                    break;
            }
        }
    }
}
