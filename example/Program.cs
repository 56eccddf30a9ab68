/*
 * Sets the prefs file from "--prefs path" or uses game.prefs.json in the working directory. It
 * then boots the game and echoes and executes each non-blank line of standard input until the
 * input ends.
 */
using System;
using System.IO;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        string prefsPath = args.Length > 1 && args[0] == "--prefs" ? args[1] : "game.prefs.json";
        PlayerPrefs.filePath = Path.GetFullPath(prefsPath);
        Game.Boot();
        Host.Frame();

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0)
                continue;
            Console.WriteLine("> " + line.Trim());
            Commands.Execute(line);
        }
    }
}
