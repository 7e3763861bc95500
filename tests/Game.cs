/*
 * Starts the built example host as a separate process, types semicolon-separated commands into its
 * standard input and returns everything it printed. Each Game owns a fresh temporary folder,
 * handed to the host through PERSISTENT_DATA_PATH, so saves from one test never reach another. A
 * test calls Save to seed that folder's playerprefs.json, then Run, then Prefs or Progress to read
 * what the host left behind. DefaultProgress builds the five-level save that a new player gets.
 * Parallel test runs are switched off for the whole assembly because Rules changes Console.Out,
 * PlayerPrefs and process environment variables.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text.Json;
using System.Xml.Serialization;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the built example host as its own process, with its own saved-data folder.</summary>
public sealed class Game
{
    /// <summary>
    /// The "N" format writes the Guid as 32 hex digits with no dashes, so every instance gets its
    /// own folder name.
    /// </summary>
    public string DataPath { get; } = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    public Game() { Directory.CreateDirectory(DataPath); }

    /// <summary>Types the commands (one a line) and returns everything the host printed.</summary>
    public string Run(string commands)
    {
        // The dll path is wrapped in quotes so a base directory that contains spaces stays a
        // single argument to the dotnet launcher.
        var start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "example.dll") + "\"")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            UseShellExecute = false,
        };
        start.Environment["PERSISTENT_DATA_PATH"] = DataPath;
        using var process = Process.Start(start);
        // Reading starts before any input is written. Otherwise a host that prints a lot could
        // fill the output pipe and block while the test is still writing input, and neither side
        // would move.
        var output = process.StandardOutput.ReadToEndAsync();
        // Each semicolon becomes a newline, so every command ends up on its own line, and the
        // trailing newline ends the last one. For example, "wait 8;click BtnPlay" becomes "wait
        // 8\nclick BtnPlay\n". Closing the input stream on the next line gives the host
        // end-of-input.
        process.StandardInput.Write(commands.Replace(";", "\n") + "\n");
        process.StandardInput.Close();
        // After two minutes a host that has not quit fails the test instead of hanging the run.
        Assert.True(process.WaitForExit(120000), "the host did not quit");
        return output.Result;
    }

    /// <summary>The saved preferences, as the host left them.</summary>
    public Dictionary<string, string> Prefs()
    {
        var file = Path.Combine(DataPath, "playerprefs.json");
        // A folder with no saved file yet gives an empty dictionary, so Save on a fresh Game
        // starts from nothing.
        return File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();
    }

    public UserProgress Progress()
    {
        // Every saved value carries a two-character type prefix such as "s:". Removing it leaves
        // the bare XML. The indexer throws if no progress was ever saved.
        var xml = Prefs()[NAMES.KEY_USER_PROGRESS].Substring(2);
        return (UserProgress)new XmlSerializer(typeof(UserProgress)).Deserialize(new StringReader(xml));
    }

    /// <summary>Test input: a save of the five default levels, changed by <paramref name="change"/>.</summary>
    public void Save(Action<UserProgress> change, params (string key, string value)[] prefs)
    {
        var progress = DefaultProgress();
        change(progress);
        var writer = new StringWriter();
        new XmlSerializer(typeof(UserProgress)).Serialize(writer, progress);
        var values = Prefs();
        // The "s:" prefix marks a string value. StringWriter.ToString returns the serialised XML.
        values[NAMES.KEY_USER_PROGRESS] = "s:" + writer;
        // The extra prefs overwrite any existing keys. Their values must already carry a type
        // prefix, for example "i:1".
        foreach (var (key, value) in prefs) values[key] = value;
        File.WriteAllText(Path.Combine(DataPath, "playerprefs.json"), JsonSerializer.Serialize(values));
    }

    public static UserProgress DefaultProgress()
    {
        var levels = new List<GameLevel>();
        // The requirement grows by 50 per level, so the levels need 50, 100, 150, 200 and 250.
        int requirement = 50;
        foreach (eLevelType type in new[] { eLevelType.EgyptLevel, eLevelType.JapanLevel, eLevelType.FranceLevel, eLevelType.ItalyLevel, eLevelType.BritainLevel })
        {
            levels.Add(new GameLevel
            {
                Type = type, UnlockRequirements = requirement, Unlocked = type == eLevelType.EgyptLevel || type == eLevelType.FranceLevel,
                CollectableNameID = "collectable_name_" + type.ToString().Replace("Level", "").ToLowerInvariant()
            });
            requirement += 50;
        }
        // LevelCurrent refers to the same Egypt object that sits in GameLevels, not to a copy.
        return new UserProgress { GameLevels = levels, LevelCurrent = levels[0] };
    }

    /// <summary>
    /// Find returns null when no level has the given type.
    /// </summary>
    public static GameLevel Level(UserProgress progress, eLevelType type) { return progress.GameLevels.Find(l => l.Type == type); }
}
