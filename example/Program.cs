using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The example host: builds the game's scene on the engine stand-in, runs its frames at a fixed
/// step and turns typed commands into what a player's device or a button of the scene does. After
/// each command it prints what changed on the screen; the player log goes to standard error.
/// </summary>
public static class Program
{
    const string Commands = "commands: left, right, up, down, swipe DX DY, tap, hold SECONDS, stick X Y, wait SECONDS, "
        + "skip, pause, video, buy, music on|off, sound on|off, select, reset, restart, play NAME, record, quit, look\n";
    static Dictionary<string, string> shown = new Dictionary<string, string>();
    static string note;

    public static void Main()
    {
        Run(Console.In, Console.Out, "PlayerPrefs.txt");
    }

    public static void Run(TextReader input, TextWriter output, string prefsPath)
    {
        Begin(prefsPath);
        output.Write(Commands + Look());
        string line;
        while (!EngineHost.HasQuit && (line = input.ReadLine()) != null)
            output.Write(Execute(line));
    }

    public static void Begin(string prefsPath)
    {
        GameScene.Register();
        shown.Clear();
        EngineHost.Start(GameScene.Name, prefsPath);
        EngineHost.Step();
    }

    /// <summary>
    /// Runs one command and the frame that follows it; returns what changed on the screen.
    /// </summary>
    public static string Execute(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return "";
        GameManager game = GameManager.instance;
        GameUI ui = game.gameUiInstance;
        Vector2 centre = new Vector2(Screen.width / 2, Screen.height / 2);
        note = "";
        try
        {
            switch (words[0])
            {
                case "left":
                case "right":
                case "up":
                case "down":
                    EngineHost.PressKey(words[0] == "left" ? KeyCode.LeftArrow : words[0] == "right" ? KeyCode.RightArrow : words[0] == "up" ? KeyCode.UpArrow : KeyCode.DownArrow);
                    break;
                case "swipe":
                    Vector2 end = new Vector2(centre.x + Number(words[1]), centre.y + Number(words[2]));
                    Frame(TouchPhase.Began, centre);
                    Frame(TouchPhase.Moved, end);
                    EngineHost.SetTouch(TouchPhase.Ended, end);
                    break;
                case "tap":
                    Frame(TouchPhase.Began, centre);
                    EngineHost.SetTouch(TouchPhase.Ended, centre);
                    break;
                case "hold":
                    Frame(TouchPhase.Began, centre);
                    for (int i = 0; i < Math.Round(Number(words[1]) / EngineHost.FrameStep); i++)
                        Frame(TouchPhase.Stationary, centre);
                    EngineHost.SetTouch(TouchPhase.Ended, centre);
                    break;
                case "stick":
                    EngineHost.SetAxis("Horizontal", Number(words[1]));
                    EngineHost.SetAxis("Vertical", Number(words[2]));
                    break;
                case "wait":
                    for (int i = 1; i < Math.Round(Number(words[1]) / EngineHost.FrameStep); i++)
                        EngineHost.Step();
                    break;
                case "skip":
                    Press(GameScene.Intro.gameObject, GameScene.Intro.SkipText);
                    break;
                case "pause":
                    Press(ui.PauseMenu.activeSelf ? ui.ResumeButton : GameScene.PauseButton, ui.ShowPauseMenu);
                    break;
                case "video":
                    Press(ui.VideoAdsButton, () => game.ShowAd(ui.VideoAdsText));
                    break;
                case "buy":
                    Press(ui.BuyChar.gameObject, ui.LoadNextChar);
                    break;
                case "music":
                    game.SetMusicOnOff(words[1] == "on");
                    break;
                case "sound":
                    game.SetSoundOnOff(words[1] == "on");
                    break;
                case "select":
                    game.PlaySelect();
                    break;
                case "reset":
                    game.ResetHighScore();
                    break;
                case "restart":
                    game.Restart();
                    break;
                case "play":
                    game.PlayLevel(words[1]);
                    break;
                case "record":
                    GameScene.Recorder.enabled = !GameScene.Recorder.enabled;
                    break;
                case "quit":
                    game.Quit();
                    break;
                case "look":
                    shown.Clear();
                    break;
                default:
                    return Commands;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException)
        {
            return Commands;
        }
        EngineHost.Step();
        // A scene loaded at the end of the frame shows once its scripts have started.
        if (GameManager.instance != game)
            EngineHost.Step();
        return note + Look();
    }

    static float Number(string text)
    {
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    static void Frame(TouchPhase phase, Vector2 position)
    {
        EngineHost.SetTouch(phase, position);
        EngineHost.Step();
    }

    /// <summary>
    /// A button works only while it is on screen and interactable.
    /// </summary>
    static void Press(GameObject button, Action click)
    {
        Button state = button.GetComponent<Button>();
        if (Visible(button) && (state == null || state.interactable))
            click();
        else
            note = "(" + button.name + " can't be pressed now)\n";
    }

    static bool Visible(GameObject item)
    {
        for (Transform t = item.transform; t != null; t = t.parent)
            if (t.localScale.x == 0.0f)
                return false;
        return item.activeInHierarchy;
    }

    /// <summary>
    /// The screen as text: the UI objects shown, with their texts and buttons, the blocks and the
    /// explosions. Returns the lines that changed since the last call.
    /// </summary>
    static string Look()
    {
        Dictionary<string, string> now = new Dictionary<string, string>();
        foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => Visible(t.gameObject)))
        {
            GameObject item = t.gameObject;
            BaseProjectil block = item.GetComponent<BaseProjectil>();
            Text text = item.GetComponent<Text>();
            Button button = item.GetComponent<Button>();
            if (block != null)
            {
                string height = t.position.y > (GameScene.MidY + GameScene.HighY) / 2 ? "high" : t.position.y > (GameScene.LowY + GameScene.MidY) / 2 ? "mid" : "low";
                now["Block " + item.GetInstanceID()] = block.BlockName.text + (block.Special ? " (bonus) " : " (bad) ") + height + " x=" + t.position.x.ToString("0.0", CultureInfo.InvariantCulture);
            }
            else if (item.GetComponent<Explode>() != null)
                now["Explosion " + item.GetInstanceID()] = "boom";
            else if (t is RectTransform)
            {
                string value = (text != null ? text.text.Replace("\n", " ") : "") + (button == null ? "" : button.interactable ? " [button]" : " [button, disabled]");
                if (text == null && button == null)
                    value = "shown";
                if (value != "")
                    now[item.name] = value.Trim();
            }
        }
        string screen = string.Concat(now.Where(p => !shown.TryGetValue(p.Key, out string v) || v != p.Value).Select(p => p.Key + ": " + p.Value + "\n"))
            + string.Concat(shown.Keys.Where(k => !now.ContainsKey(k)).Select(k => k + ": gone\n"));
        shown = now;
        return screen;
    }
}
