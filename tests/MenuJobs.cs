/*
 * Checks the loading scene and the menus by running the host from a fresh or seeded save folder
 * and searching its transcript. Menu and LevelSelect are script prefixes: the first waits out boot
 * and the intro, the second also opens the level select. Several tests run one Game twice, so the
 * second run sees what the first one saved. Split and Count are also used by LevelJobs and Rules.
 */
using System;
using System.IO;
using Xunit;

/// <summary>The loading scene and the main menu, run from the host's start.</summary>
public class MenuJobs
{
    const string Menu = "wait 8;";
    /// <summary>
    /// LevelSelect extends Menu, so its scripts start from the main menu.
    /// </summary>
    const string LevelSelect = Menu + "click BtnPlay;wait 1;";

    [Fact]
    public void Boot_wakes_the_managers_then_loads_the_menu_after_two_seconds()
    {
        // The look at 1.5 s falls inside the loading scene, and the look at 3 s falls after the
        // two-second load into the menu.
        var output = new Game().Run("wait 1.5;look;wait 1.5;look");
        Assert.Contains("[Appodeal] initialize appodeal-app-id-placeholder", output);
        Assert.Contains("[Store] initialized with 3 products", output);
        Assert.Contains("OnInitialized: PASS", output);
        Assert.Contains("scene 0_LoadScene", output);
        Assert.Contains("scene 1_MainMenu", output);
    }

    [Fact]
    public void Intro_plays_first_and_skipping_it_ends_it_with_the_menu_faded_in_and_its_music()
    {
        // The look at 3 s happens while the intro is still playing, before the Play button exists.
        var output = new Game().Run("wait 3;look;click BtnSkipIntro;wait 0.6;look");
        var (during, after) = Split(output, "> click BtnSkipIntro");
        Assert.Contains("audio intro-music", during);
        Assert.DoesNotContain("text BtnPlayLabel", during);
        Assert.Contains("[Firebase] button_click {click=SkipIntro}", after);
        Assert.Contains("[AppMetrica] button_click {click=SkipIntro}", after);
        Assert.Contains("audio menu-music", after);
        Assert.Contains("text BtnPlayLabel: PLAY", after);
        Assert.DoesNotContain("button BtnSkipIntro", after);
    }

    [Fact]
    public void Level_select_shows_each_level_saved_progress_and_back_returns()
    {
        var game = new Game();
        // 42.4 should be shown rounded down to "42 %", and Egypt's 7 collectibles should be listed
        // as they are.
        game.Save(p => { Game.Level(p, eLevelType.EgyptLevel).Complete = 42.4f; Game.Level(p, eLevelType.EgyptLevel).Collectibles = 7; });
        var (select, back) = Split(game.Run(LevelSelect + "look;click BtnLevelsBack;wait 1;look"), "> click BtnLevelsBack");
        Assert.Contains("text PercentEgypt: 42 %", select);
        Assert.Contains("text CollectiblesEgypt: 7", select);
        // Unlocked levels print no lock line at all. Locked ones print "locked".
        Assert.DoesNotContain("text LockEgypt", select);
        Assert.Contains("text LockJapan: locked", select);
        Assert.Contains("button BtnPlay", back);
        Assert.DoesNotContain("LevelSelectTitle", back);
    }

    [Fact]
    public void Japan_opens_the_requirement_popup_until_Egypt_collectibles_reach_it_then_unlocks()
    {
        var game = new Game();
        // 99 is one short of Japan's default requirement of 100.
        game.Save(p => Game.Level(p, eLevelType.EgyptLevel).Collectibles = 99);
        var locked = game.Run(LevelSelect + "click BtnJapan;wait 0.5;look");
        Assert.Contains("text LockedText: Collect 100 scarabs to unlock this level. You have 99 of 100.", locked);
        Assert.Contains("level_button_click {click=LevelLocked, level=JapanLevel}", locked);

        // Save reads the existing prefs first, so writing the progress again on the same folder
        // keeps the other keys from the first run.
        game.Save(p => Game.Level(p, eLevelType.EgyptLevel).Collectibles = 100);
        var unlocked = game.Run(LevelSelect + "click BtnJapan;wait 0.5;look;quit");
        Assert.DoesNotContain("LockedText", unlocked);
        Assert.DoesNotContain("text LockJapan", unlocked);
        Assert.Contains("level_button_click {click=LevelUnlocked, level=JapanLevel}", unlocked);
        // The quit lets the host finish, and the saved progress must then show Japan unlocked.
        Assert.True(Game.Level(game.Progress(), eLevelType.JapanLevel).Unlocked);
    }

    [Fact]
    public void Buying_a_level_or_remove_ads_is_refused_by_the_store_and_changes_nothing()
    {
        var game = new Game();
        // Italy is locked in the default save, so clicking it opens the purchase popup. The
        // remove-ads purchase is tried from the main menu after going back.
        var output = game.Run(LevelSelect + "click BtnItaly;wait 0.5;look;click BtnLockedOk;wait 1;look;click BtnLevelsBack;wait 1;click BtnRemoveAds;wait 0.5;look;quit");
        var (popup, rest) = Split(output, "> click BtnLockedOk");
        Assert.Contains("text LockedText: This level is unlocked by a purchase.", popup);
        Assert.Contains("text BtnLockedOkLabel: BUY", popup);
        Assert.Contains("[Store] purchase of level_italy: unpaid", rest);
        Assert.Contains("text LockItaly: locked", rest);
        Assert.Contains("[Store] purchase of remove_ads: unpaid", rest);
        // The remove-ads button must still be there after the refused purchase.
        Assert.Contains("button BtnRemoveAds", Split(rest, "> click BtnRemoveAds").Item2);
    }

    [Fact]
    public void Settings_turn_music_and_effects_off_and_the_choice_holds_at_the_next_start()
    {
        var game = new Game();
        var first = game.Run(Menu + "click BtnSettings;wait 0.5;click BtnMusicOn;wait 0.5;click BtnEffectsOn;wait 0.5;look");
        var after = Split(first, "> click BtnEffectsOn").Item2;
        Assert.Contains("button BtnMusicOff", after);
        Assert.Contains("button BtnEffectsOff", after);
        Assert.DoesNotContain("audio menu-music", after);
        // Switching a sound off stores the integer -1 under "Music" or "Effects".
        Assert.Equal("i:-1", game.Prefs()["Music"]);
        Assert.Equal("i:-1", game.Prefs()["Effects"]);

        // This second run uses the same folder. Music must stay silent until BtnMusicOff turns it
        // back on, and effects must still be off.
        var second = game.Run(Menu + "look;click BtnSettings;wait 0.5;look;click BtnMusicOff;wait 0.5;look");
        Assert.DoesNotContain("audio menu-music", Split(second, "> click BtnMusicOff").Item1);
        Assert.Contains("button BtnEffectsOff", second);
        Assert.Contains("audio menu-music", Split(second, "> click BtnMusicOff").Item2);
    }

    [Fact]
    public void Rate_me_popup_shows_when_due_a_star_rates_and_closing_reports_close()
    {
        // The popup test needs Japan unlocked and France as the current level before launch.
        void Due(UserProgress p)
        {
            Game.Level(p, eLevelType.JapanLevel).Unlocked = true;
            p.LevelCurrent = Game.Level(p, eLevelType.FranceLevel);
        }
        var game = new Game();
        game.Save(Due);
        // Star3 is clicked twice. Counting a single OpenURL below shows that the second click does
        // not open the page again.
        var rated = game.Run("wait 3;look;click Star3;click Star3;wait 1;look;quit");
        Assert.Contains("text RateMeText: Do you like the game? Rate it!", rated);
        var after = Split(rated, "> click Star3").Item2;
        Assert.Equal(1, Count(after, "OpenURL"));
        Assert.Contains("[Application] OpenURL https://store.example/app", after);
        Assert.Contains("[Firebase] rate_me_click {intent=Rate, stars=3}", after);
        Assert.Contains("[AppMetrica] rate_me_click {intent=Rate, stars=3}", after);
        Assert.DoesNotContain("RateMeText", Split(after, "> look").Item2);
        // Rating is saved, so a third run on the same folder must not show the popup.
        Assert.True(game.Progress().GameIsRated);
        Assert.DoesNotContain("RateMeText", game.Run("wait 3;look"));

        // A separate folder is used so that the rating above cannot suppress the popup here.
        var closing = new Game();
        closing.Save(Due);
        var closed = closing.Run("wait 3;click BtnCloseRateMe;wait 1;look");
        Assert.Contains("rate_me_click {intent=Close, stars=0}", closed);
        Assert.DoesNotContain("RateMeText", Split(closed, "> look").Item2);
    }

    [Fact]
    public void Rate_reminder_counts_launches_and_when_due_asks_then_postpones_or_finishes()
    {
        // This is the same invariant month/day/year format in which the reminder stores its dates.
        var today = DateTime.Today.ToString("M/d/yyyy", System.Globalization.CultureInfo.InvariantCulture);
        var game = new Game();
        // The first launch shows no dialog and records one play.
        Assert.DoesNotContain("[Dialog]", game.Run("wait 3;send RateNotifier checkRateUsNotify"));
        Assert.Equal("i:1", game.Prefs()["RateNotifier-TotalPlays"]);

        // Four earlier plays and today's date make this launch the fifth within the window, which
        // the reminder requires.
        game.Save(p => { }, ("RateNotifier-TotalPlays", "i:4"), ("RateNotifier-LastDate", "s:" + today));
        // Answering yes to the first question and no to the second postpones the reminder, and
        // today is stored as the delay date.
        var postponed = game.Run("wait 3;send RateNotifier checkRateUsNotify;dialog yes;dialog no");
        Assert.Contains(": Enjoying ", postponed);
        Assert.Contains(": How about a rating on the AppStore, then ?", postponed);
        Assert.Equal("s:" + today, game.Prefs()["RateNotifier-DelayDate"]);
        // A delay set today keeps the dialog away on the next launch.
        Assert.DoesNotContain("[Dialog]", game.Run("wait 3;send RateNotifier checkRateUsNotify"));

        var finishing = new Game();
        finishing.Save(p => { }, ("RateNotifier-TotalPlays", "i:4"), ("RateNotifier-LastDate", "s:" + today));
        // Answering no then yes leads to the feedback question, and the reminder is marked
        // finished with 1.
        var finished = finishing.Run("wait 3;send RateNotifier checkRateUsNotify;dialog no;dialog yes");
        Assert.Contains("Would you mind giving us some feedback?", finished);
        Assert.Contains("Native Dialog - No button pressed", finished);
        Assert.Equal("i:1", finishing.Prefs()["RateNotifier-Finished"]);
    }

    [Fact]
    public void Menu_links_back_key_level_info_and_data_reset()
    {
        var game = new Game();
        game.Save(p => { var e = Game.Level(p, eLevelType.EgyptLevel); e.Attempts = 3; e.Jumps = 5; e.Teleports = 2; e.Complete = 50; });
        var output = game.Run(Menu + "click BtnLike;click BtnRateUs;click BtnMoreGames;click BtnPlay;wait 1;click BtnInfoEgypt;wait 0.5;look;"
            + "click BtnLevelsBack;wait 1;key Escape;look;wait 3;look;key T;key Escape;key Escape;look");
        // BtnLike and BtnRateUs both open the store page, so it must appear exactly twice.
        Assert.Equal(2, Count(output, "[Application] OpenURL https://store.example/app"));
        Assert.Contains("[Application] OpenURL https://store.example/developer", output);
        Assert.Contains("button_click {click=MoreGames}", output);
        var (info, back) = Split(output, "> click BtnLevelsBack");
        // The slice before "> wait 3" holds the first back press and its exit notice. After three
        // seconds the notice must be gone.
        var (warned, later) = Split(back, "> wait 3");
        Assert.Contains("text ExitNotice: Press back again to exit", warned);
        Assert.DoesNotContain("ExitNotice", later);
        Assert.Contains("text InfoAttempts: 3", info);
        Assert.Contains("text InfoJumps: 5", info);
        Assert.Contains("text InfoTeleports: 2", info);
        Assert.Contains("text InfoComplete: 50 %", info);
        // Two Escape presses in a row end the host, so Quit must be the last thing printed.
        Assert.EndsWith("[Application] Quit\n", output);
        Assert.DoesNotContain("> look\nscene", Split(output, "> key T").Item2);
        // Key T cleared every saved pref, so the file holds an empty dictionary.
        Assert.Empty(game.Prefs());
    }

    [Fact]
    public void Version_localised_labels_and_debug_console()
    {
        var output = new Game().Run(Menu + "look;click BtnDebug;look;click BtnDebug;look;click BtnDebug;click BtnDebug;click BtnClear;look");
        // Slice 0 is before any debug click. Slices 1 to 4 follow the first to fourth clicks, and
        // slice 4 also holds the clear.
        var parts = output.Split("> click BtnDebug");
        Assert.Contains("text Version: ver.1.0", parts[0]);
        Assert.Contains("text BtnPlayLabel: PLAY", parts[0]);
        Assert.DoesNotContain("LogRow", parts[0]);
        Assert.Contains("text LogRow: [Log]:", parts[1]);
        Assert.Contains("OnInitialized: PASS", parts[1]);
        // At least one log line, counted from boot messages such as the store initialisation, must
        // be shown after opening the console.
        Assert.Matches(@"text TxtLog: Logs: [1-9]", parts[1]);
        Assert.DoesNotContain("LogRow", parts[2]);
        Assert.Contains("text TxtErrors: Errors: 0", parts[2]);
        var cleared = Split(parts[4], "> click BtnClear").Item2;
        Assert.Contains("text TxtLog: Logs: 0", cleared);
        Assert.DoesNotContain("LogRow", cleared);
    }

    [Fact]
    public void Analytics_events_reach_both_services_with_their_parameters()
    {
        var output = new Game().Run(LevelSelect + "click BtnJapan;wait 0.5");
        Assert.Contains("[Firebase] Start Game {}", output);
        Assert.Contains("[Firebase] button_click {click=Play}", output);
        Assert.Contains("[AppMetrica] button_click {click=Play}", output);
        Assert.Contains("[Firebase] level_button_click {click=LevelLocked, level=JapanLevel}", output);
        Assert.Contains("[AppMetrica] level_button_click {click=LevelLocked, level=JapanLevel}", output);
    }

    /// <summary>
    /// Returns the text before the first occurrence of the marker and the text from that occurrence
    /// on, so Item2 begins with the marker. A missing marker fails the test with the marker's name.
    /// </summary>
    internal static (string, string) Split(string text, string marker)
    {
        int i = text.IndexOf(marker, StringComparison.Ordinal);
        Assert.True(i >= 0, "missing: " + marker);
        return (text.Substring(0, i), text.Substring(i));
    }

    /// <summary>
    /// Splitting on the part gives one more piece than there are non-overlapping matches. For
    /// example, "a-b-a" split on "a" gives "", "-b-", "", three pieces, so the count is 2.
    /// </summary>
    internal static int Count(string text, string part) { return text.Split(part).Length - 1; }
}
