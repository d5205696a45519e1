using System;
using System.Globalization;
using System.Threading;
using UnityEngine;

/// <summary>
/// The host: builds the scenes, opens the menu and runs the typed commands until input ends.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
        Scenes.Start();
        string line;
        while (!Engine.HasQuit && (line = Console.ReadLine()) != null)
        {
            Commands.Run(line);
        }
        Engine.Quit();
        Console.WriteLine("quit");
    }
}
