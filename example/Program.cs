using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: a console host that plays the engine's part. It builds the example scene, runs
/// frames and reads typed lines until end of input or Application.Quit: a key name presses that
/// key for a frame, "click X Y" clicks the left mouse button at a screen point, "wait S" runs S
/// seconds (in game time, without waiting). After each line it runs frames until the screen has been still for a second of game
/// time, and prints the screen when it changed; the log and the sounds are printed as they come.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        Host.PersistentDataPath = Path.Combine(AppContext.BaseDirectory, "persistent");
        Host.DataPath = Path.Combine(AppContext.BaseDirectory, "Assets");
        ExampleScene.Build();
        string shown = Settle("");
        string line;
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            if (!Apply(line.Trim())) Console.WriteLine("? a key name (Space, Return, Escape, A...), click X Y, or wait S");
            shown = Settle(shown);
        }
        return 0;
    }

    /// <summary>Applies one typed line of input; false when it is not understood.</summary>
    public static bool Apply(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 3 && words[0] == "click" && float.TryParse(words[1], out float x) && float.TryParse(words[2], out float y))
        {
            Host.Click(x, y);
            return true;
        }
        if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], out float seconds))
        {
            Host.Run(seconds);
            return true;
        }
        if (words.Length == 1 && Enum.TryParse(words[0], true, out KeyCode key))
        {
            Host.Press(key);
            return true;
        }
        return words.Length == 0;
    }

    /// <summary>Runs frames until the screen is still for a second; prints it when it changed.</summary>
    public static string Settle(string shown)
    {
        string screen = Read(), fades = Fades();
        float still = 0;
        var clock = System.Diagnostics.Stopwatch.StartNew();
        for (float t = 0; still < 1f && t < 120f && !Host.QuitRequested; t += Host.FrameTime)
        {
            // Frames keep to real time, as the game's would, so threads it starts keep pace.
            int ahead = (int)(t * 1000 - clock.ElapsedMilliseconds);
            if (ahead > 0) System.Threading.Thread.Sleep(ahead);
            Host.Frame();
            string now = Read(), nowFades = Fades();
            still = now == screen && nowFades == fades ? still + Host.FrameTime : 0;
            screen = now;
            fades = nowFades;
        }
        if (screen != shown) Console.Write("---- screen ----\n" + screen + "----------------\n");
        return screen;
    }

    /// <summary>The UI's fade levels: a screen that is fading is not still.</summary>
    static string Fades() => string.Join(",", UnityEngine.Object.FindObjectsByType<CanvasGroup>(FindObjectsInactive.Exclude, FindObjectsSortMode.None)
        .Select(g => g.alpha.ToString("0.00")));

    static float Alpha(Component c)
    {
        float a = 1;
        foreach (CanvasGroup g in c.GetComponentsInParent<CanvasGroup>()) a *= g.alpha;
        return a;
    }

    /// <summary>What a player sees: visible texts (as many characters as show) and buttons.</summary>
    public static string Read()
    {
        var lines = new List<string>();
        var texts = new List<string>();
        var labels = new HashSet<TMP_Text>();
        foreach (Button b in UnityEngine.Object.FindObjectsByType<Button>(FindObjectsInactive.Exclude, FindObjectsSortMode.None))
        {
            if (Alpha(b) < 0.01f) continue;
            TMP_Text label = b.GetComponentInChildren<TMP_Text>();
            if (label != null) labels.Add(label);
            Vector3 p = b.transform.position;
            lines.Add("[" + (label != null ? label.text : b.name) + "] at " + p.x + " " + p.y);
        }
        foreach (TMP_Text text in UnityEngine.Object.FindObjectsByType<TMP_Text>(FindObjectsInactive.Exclude, FindObjectsSortMode.None))
        {
            if (labels.Contains(text) || Alpha(text) < 0.01f) continue;
            string visible = text.text.Substring(0, Math.Min(text.text.Length, Math.Max(0, text.maxVisibleCharacters)));
            if (visible != "") texts.Add("\"" + visible + "\"");
        }
        return string.Concat(texts.Concat(lines).Select(l => l + "\n"));
    }
}
