// The console host: plays the engine's part for the game's scripts. It registers the scenes'
// builders, loads scene 0, then reads one command a line from standard input (see README.md).
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Every non-blank line is echoed with "&gt; " and run. An exception, such as a missing
    /// argument or a bad number, is printed as "host: ..." and the loop goes on. If input ends
    /// without a quit, Application.Quit is called here.
    /// </summary>
    public static void Main(string[] args)
    {
        Scenes.Register();
        Engine.LoadFirstScene(0);
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0) continue;
            Console.WriteLine("> " + line);
            try { Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries)); }
            catch (Exception e) { Console.WriteLine("host: " + e.Message); }
        }
        if (!Engine.QuitRequested) Application.Quit();
    }

    private static int Frames(string seconds)
    {
        // Parses with the invariant culture so "0.5" reads the same under any locale, then rounds
        // seconds over frame time. With a frame time of 1/60, "0.5" gives 30 frames.
        return (int)Math.Round(float.Parse(seconds, CultureInfo.InvariantCulture) / Engine.FrameTime);
    }

    private static GameObject Active(string name)
    {
        // Returns the first object with that name that is active in the hierarchy, skipping
        // inactive namesakes; null if there is none.
        return Engine.AllObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
    }

    private static void Run(string[] cmd)
    {
        switch (cmd[0])
        {
            case "wait":
                Engine.RunFrames(Frames(cmd[1]));
                break;
            case "look":
                Look();
                break;
            case "click":
                var button = Active(cmd[1])?.GetComponent<Button>();
                if (button == null) Console.WriteLine("host: no active button " + cmd[1]);
                else button.onClick.Invoke();
                // One frame runs even when no button was found.
                Engine.Step();
                break;
            case "hold":
                // Any word other than "jump" selects the teleport detector.
                var detector = Active(cmd[1] == "jump" ? "JumpDetector" : "TeleportDetector")?.transform as RectTransform;
                if (detector == null) { Console.WriteLine("host: no " + cmd[1] + " detector"); break; }
                Input.mousePosition = detector.screenRect.center;
                Input.mouseHeld = true;
                // Runs at least one frame with the pointer held, even when the seconds round to 0
                // frames.
                Engine.RunFrames(Math.Max(1, Frames(cmd[2])));
                Input.mouseHeld = false;
                break;
            case "key":
                // Enum.Parse throws on an unknown key name, and Main reports it.
                Input.ReleaseKey((KeyCode)Enum.Parse(typeof(KeyCode), cmd[1]));
                Engine.Step();
                break;
            case "dialog":
                // Any answer other than "yes" counts as no.
                if (!AndroidDialog.Answer(cmd[1] == "yes")) Console.WriteLine("host: no dialog is open");
                Engine.Step();
                break;
            case "send":
                var target = Active(cmd[1]);
                if (target == null) Console.WriteLine("host: no active object " + cmd[1]);
                else target.SendMessage(cmd[2], cmd.Length > 3 ? string.Join(" ", cmd.Skip(3)) : null);
                Engine.Step();
                break;
            case "quit":
                Application.Quit();
                break;
            default:
                Console.WriteLine("host: unknown command " + cmd[0]);
                break;
        }
    }

    /// <summary>The active scene, then each active object's visible text, its button and its playing audio.</summary>
    private static void Look()
    {
        Console.WriteLine("scene " + Engine.ActiveSceneName);
        foreach (var go in Engine.AllObjects().Where(g => g.activeInHierarchy))
        {
            var text = go.GetComponent<Text>();
            // Newlines are flattened to spaces so each text fits on one output line.
            if (text != null && text.color.a > 0) Console.WriteLine("text " + go.name + ": " + text.text.Replace("\n", " ").Trim());
            if (go.GetComponent<Button>() != null) Console.WriteLine("button " + go.name);
            foreach (var audio in go.GetComponents<AudioSource>().Where(a => a.isPlaying))
                Console.WriteLine("audio " + audio.clip);
        }
    }
}
