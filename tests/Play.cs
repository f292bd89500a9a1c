using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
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

    public static string Prefs(params string[] lines)
    {
        string path = Path.GetTempFileName();
        File.WriteAllLines(path, lines);
        return path;
    }

    public static GameManager Start(params string[] prefs)
    {
        UnityEngine.Random.InitState(7);
        Program.Begin(Prefs(prefs));
        return GameManager.instance;
    }

    /// <summary>
    /// Sends a sequence of blocks as the spawner does for a combo.
    /// </summary>
    public static BookSpaner Sequence(string blocks)
    {
        BookSpaner spawner = GameManager.instance.gameUiInstance.mBookSparner;
        spawner.GenerateSequence(blocks, null);
        return spawner;
    }

    public static string Run(params string[] commands)
    {
        return string.Concat(commands.Select(Program.Execute));
    }

    /// <summary>
    /// The swipe events that the input devices send while act runs.
    /// </summary>
    public static List<EventControl.SwipeDirection> Swipes(Action act)
    {
        List<EventControl.SwipeDirection> seen = new List<EventControl.SwipeDirection>();
        EventControl.ControlEvent record = d => seen.Add(d);
        EventControl.Swipe += record;
        act();
        EventControl.Swipe -= record;
        return seen;
    }

    /// <summary>
    /// The handlers on the static events of the input and of the game.
    /// </summary>
    public static int Handlers()
    {
        return new[] { typeof(EventControl), typeof(GameManager) }.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.NonPublic)).Select(f => f.GetValue(null) as Delegate).Sum(d => d == null ? 0 : d.GetInvocationList().Length);
    }

    public static int Saved(string key)
    {
        return PlayerPrefs.GetInt(key, -1);
    }

    public static T Find<T>() where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault();
    }

    /// <summary>
    /// Plays as a player would, frame by frame: a block close in front of the fighter gets the
    /// move of its height. Stops when done() holds; returns the screen's changes.
    /// </summary>
    public static string Fight(float seconds, Func<bool> done)
    {
        StringBuilder screen = new StringBuilder();
        for (float t = 0.0f; t < seconds && !done(); t += EngineHost.FrameStep)
        {
            BaseProjectil near = UnityEngine.Object.FindObjectsOfType<BaseProjectil>().FirstOrDefault(b => b.transform.position.x > 1.0f && b.transform.position.x < 3.0f);
            float y = near == null ? 0.0f : near.transform.position.y;
            screen.Append(Program.Execute(near == null ? "wait 0" : y > 1.5f ? "up" : y > 0.5f ? "right" : "down"));
        }
        return screen.ToString();
    }
}
