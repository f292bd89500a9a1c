using System;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

// The engine stand-in's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the example's scene with the given saved progress and plays it through the example's
/// commands.
/// </summary>
static class Play
{
    public static readonly string[] Trained = { "IntroScenePlayerPrefs=10", "CurrentTraining=4" };
    public static string PrefsPath;

    public static string Start(params string[] prefs)
    {
        PrefsPath = Path.GetTempFileName();
        File.WriteAllLines(PrefsPath, prefs);
        UnityEngine.Random.InitState(7);
        Program.Begin(PrefsPath);
        return PrefsPath;
    }

    public static string Run(params string[] commands)
    {
        return string.Concat(commands.Select(Program.Execute));
    }

    public static int Saved(string key)
    {
        return PlayerPrefs.GetInt(key, -1);
    }

    /// <summary>
    /// Plays as a player would, frame by frame: a block close in front of the fighter gets the
    /// move of its height. Stops when done() holds; returns the screen's changes.
    /// </summary>
    public static string Fight(float seconds, Func<bool> done = null)
    {
        StringBuilder screen = new StringBuilder();
        for (float t = 0.0f; t < seconds && (done == null || !done()); t += EngineHost.FrameStep)
        {
            BaseProjectil near = UnityEngine.Object.FindObjectsOfType<BaseProjectil>().FirstOrDefault(b => b.transform.position.x > 1.0f && b.transform.position.x < 3.0f);
            float y = near == null ? 0.0f : near.transform.position.y;
            screen.Append(Program.Execute(near == null ? "wait 0" : y > 1.5f ? "up" : y > 0.5f ? "right" : "down"));
        }
        return screen.ToString();
    }
}
