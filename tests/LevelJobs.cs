/*
 * Plays whole sessions through Game. Each test builds a command script that waits out the intro,
 * opens the level select and enters a level. It then cuts the host's transcript at the echoed ">
 * command" markers and checks each slice. Played seeds a save with the tutorial flag already set,
 * so the hints never appear. Only the tutorial test starts from an empty folder instead. Tests
 * that check saved results read them back afterwards with Game.Progress.
 */
using System.IO;
using System.Linq;
using Xunit;
using static MenuJobs;

/// <summary>The level scenes, entered from the level select as a player would.</summary>
public class LevelJobs
{
    /// <summary>
    /// The eight-second wait lets boot and the intro finish before the first click. The one-second
    /// waits give each new scene time to open.
    /// </summary>
    const string Egypt = "wait 8;click BtnPlay;wait 1;click BtnEgypt;wait 1;";
    /// <summary>
    /// "i:1" stores the integer 1 in the same prefixed form that the host uses for its prefs.
    /// </summary>
    static readonly (string, string) TutorialDone = ("Tutorial", "i:1");

    /// <summary>
    /// A null change leaves the default five-level save as it is.
    /// </summary>
    static Game Played(System.Action<UserProgress> change = null)
    {
        var game = new Game();
        game.Save(change ?? (p => { }), TutorialDone);
        return game;
    }

    [Fact]
    public void Starting_a_level_loads_it_and_swaps_menu_music_for_the_level_music()
    {
        var output = Played().Run(Egypt + "look");
        // Item2 starts at the click marker, so music that played in the menus before the click
        // does not count.
        var level = Split(output, "> click BtnEgypt").Item2;
        Assert.Contains("scene 2_EgyptLevel", level);
        Assert.Contains("audio egypt-music", level);
        Assert.DoesNotContain("audio menu-music", level);
        Assert.Contains("[Firebase] button_click {click=StartEgyptLevel}", output);
    }

    [Fact]
    public void Tutorial_shows_both_hints_for_seven_seconds_once()
    {
        var game = new Game();
        // The looks fall at 0 s, 3.5 s and 7 s after the level opens. So the left hint, the right
        // hint and the real start each get their own slice.
        var first = game.Run(Egypt + "look;wait 3.5;look;wait 3.5;look");
        // Splitting on the two "> wait 3.5" markers gives three slices: before the first wait,
        // between the waits, and after the second wait.
        var parts = first.Split("> wait 3.5");
        Assert.Contains("text LeftTutorialHint: Tap here to jump", parts[0]);
        Assert.DoesNotContain("Starting the game.", parts[0]);
        Assert.Contains("text RightTutorialHint: Tap here to teleport", parts[1]);
        Assert.DoesNotContain("LeftTutorialHint", parts[1]);
        Assert.Contains("Starting the game.", parts[2]);
        Assert.Contains("text Attempts: ATTEMPT 1", parts[2]);
        Assert.DoesNotContain("TutorialHint", parts[2]);

        // The second run uses the same folder. The tutorial must not come back, and the game must
        // start before the first look.
        var later = game.Run(Egypt + "look");
        Assert.DoesNotContain("TutorialHint", later);
        Assert.Contains("Starting the game.", Split(later, "> look").Item1);
    }

    [Fact]
    public void Play_scrolls_the_level_counts_jumps_teleports_and_collectibles()
    {
        var game = Played();
        var output = game.Run(Egypt + "look;hold teleport 0.1;wait 1;hold jump 0.1;wait 0.2;look;wait 6;look;quit");
        // Slice 0 holds everything before the first look, so slices 1 to 3 are the output of the
        // three looks in order.
        var parts = output.Split("> look");
        Assert.Contains("text Percentage: 2 %", parts[1]);
        Assert.Contains("text Percentage: 28 %", parts[2]);
        Assert.Contains("text CollectableCount: 1", parts[2]);
        Assert.Contains("text CollectableCount: 3", parts[3]);
        var egypt = Game.Level(game.Progress(), eLevelType.EgyptLevel);
        Assert.Equal(1, egypt.Jumps);
        Assert.Equal(1, egypt.Teleports);
        Assert.Equal(3, egypt.Collectibles);
        Assert.DoesNotContain("All the objects from this pool are active", output);
    }

    [Fact]
    public void Death_shows_new_best_saves_progress_shows_an_ad_every_fourth_game_and_restarts()
    {
        var game = Played();
        // The wait of 12 s leaves time for the death screen and several automatic restarts, which
        // is why at least four games are expected below.
        var output = game.Run(Egypt + "wait 3;look;wait 2.5;look;wait 12;quit");
        var parts = output.Split("> look");
        // The pattern accepts a one- or two-digit percentage that does not start with 0, for
        // example "text NewBestText: 27 %".
        Assert.Matches("text NewBestText: [1-9][0-9]? %", parts[1]);
        Assert.Contains("Restarting the game.", parts[2]);
        Assert.Contains("text Attempts: ATTEMPT 2", parts[2]);
        Assert.DoesNotContain("NewBestText", parts[2]);
        // Count returns how many times the text occurs. Over four or more games exactly one
        // interstitial may appear.
        Assert.Equal(1, Count(output, "[Appodeal] interstitial shown"));
        Assert.Contains("VIDEO ADS: interstitial shown! success: True", output);
        var progress = game.Progress();
        var egypt = Game.Level(progress, eLevelType.EgyptLevel);
        // Complete holds the best percentage reached, which this script keeps strictly between 10
        // and 40.
        Assert.True(egypt.Complete > 10 && egypt.Complete < 40, "saved " + egypt.Complete);
        // Every finished game raises both the level's attempts and the global play count, so the
        // two must match.
        Assert.True(progress.GamePlayedCount >= 4 && egypt.Attempts == progress.GamePlayedCount);
    }

    [Fact]
    public void A_square_side_and_a_triangle_kill_too_while_jumps_and_the_other_side_carry_past()
    {
        // Each call uses a fresh save, so the best completion from one script cannot hide where
        // another script died.
        float DiedAt(string play)
        {
            var game = Played();
            game.Run(Egypt + play + ";quit");
            return Game.Level(game.Progress(), eLevelType.EgyptLevel).Complete;
        }
        // A short jump at 0.7 s dies at 35 to 37 percent. A long hold, or two teleports, carries
        // on to die at 53 to 55 percent.
        Assert.InRange(DiedAt("wait 0.7;hold jump 0.05;wait 3"), 35, 37);
        Assert.InRange(DiedAt("wait 0.7;hold jump 0.7;wait 3"), 53, 55);
        Assert.InRange(DiedAt("hold teleport 0.1;wait 2;hold teleport 0.1;wait 2"), 53, 55);
    }

    [Fact]
    public void Completing_the_level_shows_the_popup_saves_100_and_returns_to_the_level_select()
    {
        var game = Played();
        // One teleport and seven seconds of waiting reach the end of the level. The look on this
        // line shows the complete popup before it is clicked.
        var output = game.Run(Egypt + "hold teleport 0.1;wait 7;look;click BtnLevelComplete;wait 2;look");
        var (popup, back) = Split(output, "> click BtnLevelComplete");
        Assert.Contains("text LevelCompleteTitle: LEVEL COMPLETE", popup);
        Assert.Contains("text CompleteAttempts: 1", popup);
        Assert.Contains("text CompleteCollected: 3", popup);
        Assert.Contains("text CompleteTotal: 3", popup);
        Assert.Contains("[Firebase] level_complete {level=EgyptLevel, attempts=1, collect_items=3}", popup);
        Assert.Contains("[AppMetrica] level_complete {level=EgyptLevel, attempts=1, collect_items=3}", popup);
        Assert.Contains("text LevelSelectTitle: SELECT LEVEL", back);
        Assert.Contains("text PercentEgypt: 100 %", back);
        var egypt = Game.Level(game.Progress(), eLevelType.EgyptLevel);
        Assert.Equal(100f, egypt.Complete);
        Assert.Equal(3, egypt.Collectibles);
    }

    [Fact]
    public void Pause_stops_the_game_resume_counts_down_restart_restarts_main_menu_returns()
    {
        // The script pauses, looks twice, resumes, then restarts from the pause menu and finally
        // returns to the main menu, with a look after each step.
        var output = Played().Run(Egypt + "wait 0.5;click BtnPause;wait 0.1;look;wait 2;look;click BtnResume;wait 0.5;look;wait 2;"
            + "click BtnPause;click BtnRestart;wait 0.5;look;click BtnPause;click BtnMainMenu;wait 2;look");
        var parts = output.Split("> look");
        Assert.Contains("text PauseTitle: PAUSE", parts[1]);
        // This takes the percentage line from the first look after pausing. Finding the same line
        // two seconds later shows that the level did not move while paused.
        var percent = parts[1].Split('\n').First(l => l.StartsWith("text Percentage"));
        Assert.Contains(percent, parts[2]);
        // Slice 3 runs from the third look to the fourth, so it covers both the resume countdown
        // and the restart click. That is why both the resume and the restart messages are expected
        // in it.
        Assert.Contains("text ResumeCountdown: 3", parts[3]);
        Assert.DoesNotContain("PauseTitle", parts[3]);
        Assert.Contains("Resuming the game.", parts[3]);
        Assert.Contains("Restarting the game.", parts[3]);
        // Slice 4 contains the main-menu click, so the back-to-main event must be in it, while
        // slice 5 shows the level select.
        Assert.Contains("text Attempts: ATTEMPT 2", parts[4]);
        Assert.Contains("[Firebase] back_to_main_click {click=BackToMain, level=EgyptLevel}", parts[4]);
        Assert.Contains("[AppMetrica] back_to_main_click {click=BackToMain, level=EgyptLevel}", parts[4]);
        Assert.Contains("text LevelSelectTitle: SELECT LEVEL", parts[5]);
    }

    [Fact]
    public void Enough_Egypt_collectibles_with_Japan_locked_show_the_unlock_notice()
    {
        // 100 Egypt collectibles equals Japan's default requirement of 100, while Japan is still
        // locked in the default save.
        var output = Played(p => Game.Level(p, eLevelType.EgyptLevel).Collectibles = 100).Run(Egypt + "wait 1;look");
        Assert.Contains("text UnlockTitle: Japan is unlocked!", output);
        Assert.Contains("text UnlockMessage: You can now play Japan from the level select.", output);
        // With the default collectibles the notice must not appear.
        Assert.DoesNotContain("text UnlockTitle: Japan", Played().Run(Egypt + "wait 1;look"));
    }

    [Fact]
    public void France_plays_a_rewarded_video_then_loads_its_level()
    {
        // France is unlocked in the default save, but entering it still goes through the
        // rewarded-video popup.
        var output = Played().Run("wait 8;click BtnPlay;wait 1;click BtnFrance;wait 0.5;look;click BtnWatch;wait 2;look");
        var (popup, after) = Split(output, "> click BtnWatch");
        Assert.Contains("text RewardVideoText: Watch a video to play this level", popup);
        Assert.Contains("[Appodeal] rewarded video shown", after);
        Assert.Contains("scene 4_FranceLevel", after);
        Assert.Contains("audio france-music", after);
    }

    [Fact]
    public void Banner_shows_on_levels_and_hides_on_the_menus()
    {
        var output = Played().Run(Egypt + "click BtnPause;click BtnMainMenu;wait 2");
        // The first slice is the menu time before Egypt opens. The second starts at entering Egypt
        // and is split again at the return to the menu.
        var (menu, level) = Split(output, "> click BtnEgypt");
        Assert.Contains("[Appodeal] banner hidden", menu);
        Assert.DoesNotContain("[Appodeal] banner shown", menu);
        var (inLevel, back) = Split(level, "> click BtnMainMenu");
        Assert.Contains("[Appodeal] banner shown", inLevel);
        Assert.Contains("[Appodeal] banner hidden", back);
    }

    [Fact]
    public void Sharing_from_the_level_complete_popup_writes_the_screenshot_and_sends_the_share_intent()
    {
        var game = Played();
        var output = game.Run(Egypt + "hold teleport 0.1;wait 7;click BtnShare;wait 0.1");
        // The screenshot is written directly into the Game's data folder.
        Assert.True(File.Exists(Path.Combine(game.DataPath, "Screenshot.png")));
        Assert.Contains("share intent: action=android.intent.action.SEND, type=image/png, stream=file://" + game.DataPath + "/Screenshot.png, "
            + "text=I've completed the Egypt Level in #", output);
    }
}
