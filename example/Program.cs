using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Does Unity's part for the scripts: opens the loader scene, runs the frames, and turns typed
/// commands into touches, clicks, keys and ball contacts. After each command it prints the new log
/// lines and a status line: the open scene and each active Text.
/// </summary>
public static partial class Example
{
    /// <summary>What each button calls, in order, as "PATH METHOD [ARG]" (the send command's form).</summary>
    static readonly Dictionary<string, string[]> clicks = new Dictionary<string, string[]>
    {
        ["Watch Ad"] = new[] { "Game Controller WatchAd", "Canvas HidePanelResults", "Main Camera MoveCamBack" },
        ["Restart"] = new[] { "Game Manager RestartLevel" },
        ["Menu"] = new[] { "Game Manager MenuScene" },
        ["Sound"] = new[] { "Sound SoundButton", "Game Manager MusicControl" },
        ["Continue"] = new[] { "Game Manager PreviousLevel" },
        ["Rate"] = new[] { "Canvas RateGame" },
        ["Website"] = new[] { "Canvas OpenWebsite https://example.com/" },
    };

    /// <summary>The triggers a ball is inside: it gets OnTriggerStay each frame until it leaves.</summary>
    static readonly List<(GameObject ball, Collider trigger)> inside = new List<(GameObject, Collider)>();
    static int printed;

    static void Main()
    {
        Console.Write(Start());
        for (string line; (line = Console.ReadLine()) != null && line.Trim() != "quit";)
            if (line.Trim() != "") Console.Write(Do(line));
    }

    /// <summary>Opens the loader scene and runs frames until it has opened the saved level.</summary>
    public static string Start()
    {
        Engine.Reset();
        printed = 0;
        inside.Clear();
        Engine.scenes.Add(("Scene Manager", Loader));
        Engine.scenes.Add(("Menu", Menu));
        for (int n = 1; n <= 10; n++)
        {
            int level = n;
            Engine.scenes.Add(("Level " + n, () => Level(level)));
        }
        SceneManager.LoadScene(0);
        for (int frame = 0; frame < 10 && SceneManager.GetActiveScene().name is null or "Scene Manager"; frame++) Engine.Step();
        return Output();
    }

    public static string Do(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string rest = string.Join(' ', words.Skip(1));
        try
        {
            switch (words[0])
            {
                case "wait":
                    for (int i = (int)Math.Round(Number(words[1]) / Engine.step); i > 0; i--) Frame();
                    return Output();
                case "touch":
                    Engine.Press(Number(words[1]), Number(words[2]));
                    if (Ball() is GameObject touched) touched.SendMessage("OnMouseDown");
                    break;
                case "release":
                    Engine.Release(Number(words[1]), Number(words[2]));
                    break;
                case "enter":
                    var sensor = Find(rest).GetComponent<Collider>();
                    if (Ball() is GameObject entering)
                    {
                        inside.Add((entering, sensor));
                        entering.SendMessage("OnTriggerEnter", sensor);
                    }
                    break;
                case "leave":
                    var left = Find(rest).GetComponent<Collider>();
                    foreach (var pair in inside.Where(i => i.trigger == left).ToList())
                    {
                        inside.Remove(pair);
                        if (pair.ball != null) pair.ball.SendMessage("OnTriggerExit", left);
                    }
                    break;
                case "hit":
                    var (target, speed) = Split(words.Skip(1).ToArray());
                    Ball()?.SendMessage("OnCollisionEnter", new Collision(target.transform, new Vector3(0, 0, speed.Length > 0 ? Number(speed[0]) : 10)));
                    break;
                case "click":
                    string[] calls = rest.StartsWith("Level ") ? new[] { "Game Manager LevelSelectInMenu " + int.Parse(rest[6..]) } : clicks.GetValueOrDefault(rest);
                    if (GameObject.Find(rest) is null || calls is null) Debug.Log("no button " + rest);
                    else foreach (var call in calls) Send(call);
                    break;
                case "send":
                    Send(rest);
                    break;
                case "key":
                    Engine.PressKey(Enum.Parse<KeyCode>(words[1], true));
                    break;
                default:
                    Debug.Log("unknown command " + words[0]);
                    return Output();
            }
        }
        catch (Exception e)
        {
            Debug.Log($"cannot {line}: {e.Message}");
            return Output();
        }
        // A second frame lets the HUD, refreshed in Update, catch up with what the command did.
        Frame();
        Frame();
        return Output();
    }

    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    static void Frame()
    {
        foreach (var (ball, trigger) in inside.ToList())
            if (ball != null) ball.SendMessage("OnTriggerStay", trigger);
        Engine.Step();
    }

    /// <summary>The ball the camera holds or last threw.</summary>
    static GameObject Ball()
    {
        var ball = GameObject.Find("Main Camera")?.GetComponent<PerfectCamera>()?.ball;
        if (ball != null) return ball;
        Debug.Log("no ball");
        return null;
    }

    /// <summary>"Canvas/Result Panel": the first part is found in the scene, the rest below it.</summary>
    static GameObject Find(string path)
    {
        string[] parts = path.Split('/', 2);
        var found = GameObject.Find(parts[0]);
        return parts.Length == 1 || found is null ? found : found.transform.Find(parts[1])?.gameObject;
    }

    /// <summary>Splits words into the longest path they start with and the words after it.</summary>
    static (GameObject, string[]) Split(string[] words)
    {
        for (int n = words.Length; n > 0; n--)
            if (Find(string.Join(' ', words.Take(n))) is GameObject found) return (found, words.Skip(n).ToArray());
        throw new ArgumentException("nothing named " + string.Join(' ', words));
    }

    /// <summary>Calls METHOD by name on the object at PATH, with ARG when given.</summary>
    static void Send(string call)
    {
        var (target, args) = Split(call.Split(' ', StringSplitOptions.RemoveEmptyEntries));
        target.SendMessage(args[0], args.Length > 1 ? string.Join(' ', args.Skip(1)) : null);
    }

    static string Output()
    {
        var lines = Engine.log.Skip(printed).ToList();
        printed = Engine.log.Count;
        var texts = UnityEngine.Object.FindObjectsOfType<Text>().Select(t => $"{t.name}: {t.text}");
        lines.Add(string.Join(" | ", texts.Prepend(SceneManager.GetActiveScene().name)));
        return string.Join(Environment.NewLine, lines) + Environment.NewLine;
    }
}
