using System;
using UnityEngine;

/// <summary>
/// Starts the game as the engine player would and reads commands, one a line, from standard input
/// until it ends or the game quits. Every log line prints.
/// </summary>
public static class Program
{
    public static void Main()
    {
        EngineHost.OnLog += Console.WriteLine;
        GameHost.Boot();
        string line;
        while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
        {
            string output = GameHost.Run(line);
            if (output.Length > 0)
                Console.WriteLine(output);
        }
        // Input ended: the player closes the app, as Unity does on quit.
        if (!EngineHost.QuitRequested)
            Application.Quit();
    }
}
