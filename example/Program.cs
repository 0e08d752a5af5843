using System;
using UnityEngine;

/// <summary>
/// The start: dotnet run --project example -- PREFS.json CarShop|TuningShop [click ...]
/// Loads the saved values, opens the screen, performs the clicks, prints what the screen shows
/// and saves the values back.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        if (args.Length < 2)
        {
            Console.Error.WriteLine("usage: PREFS.json CarShop|TuningShop [Method | Method:argument | field=value ...]");
            return 2;
        }

        PlayerPrefs.LoadFile(args[0]);
        MonoBehaviour manager = Scene.Open(args[1]);

        for (int i = 2; i < args.Length; i++)
        {
            Scene.Click(manager, args[i]);
        }

        Console.Write(Scene.Report(manager));
        PlayerPrefs.SaveFile(args[0]);
        return EngineLoop.errors.Count == 0 ? 0 : 1;
    }
}
