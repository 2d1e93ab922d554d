using System;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

// PlayerPrefs, static events and singletons are shared, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

internal static class Setup
{
    internal const float FRAME = 1f / 30f;

    // Points the saves at a folder of this run's own before anything reads them.
    [ModuleInitializer]
    internal static void PointSaves()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(Path.GetTempPath(), "runner-tests-" + Guid.NewGuid().ToString("N"), "prefs.json"));
    }

    // Unloads the last scene and empties the saves.
    internal static void Clear()
    {
        Engine.Clear();
        PlayerPrefs.DeleteAll();
    }

    // An empty save opened as the game opens it, by GameController's Awake.
    internal static GameController OpenSaves()
    {
        Clear();
        return new GameObject("GameController").AddComponent<GameController>();
    }

    internal static void Wait(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / FRAME); i++)
        {
            Engine.Frame(FRAME);
        }
    }

    internal static string Output(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }
}
