/*
 * Calls the game classes directly inside the test process instead of through the host. The static
 * constructor points PERSISTENT_DATA_PATH at a fresh temporary folder, and every test starts with
 * PlayerPrefs cleared. Each test then builds GameObjects, advances frames with Engine.Step or
 * RunFrames, and destroys what it made so the next test starts empty. Tests that check printed
 * output redirect Console.Out to a StringWriter and restore it in finally.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules the jobs rest on, called in this process on the engine stand-in.</summary>
public class Rules
{
    /// <summary>
    /// The static constructor runs once, before the first instance is created. So the data path is
    /// set before any test touches PlayerPrefs.
    /// </summary>
    static Rules()
    {
        var path = Path.Combine(Path.GetTempPath(), "game-rules-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", path);
    }

    /// <summary>
    /// xUnit creates a new instance for every test, so each test begins with empty prefs.
    /// </summary>
    public Rules() { PlayerPrefs.DeleteAll(); }

    static UserProgress Progress()
    {
        var progress = Game.DefaultProgress();
        progress.SetCurrentLevel(eLevelType.EgyptLevel);
        return progress;
    }

    [Fact]
    public void UserProgress_finds_next_and_previous_levels_unlocks_and_answers_unknown_levels()
    {
        var p = Progress();
        // Britain is last and Egypt is first, so asking past either end gives a level of type None
        // instead of null.
        Assert.Equal(eLevelType.JapanLevel, p.getNextLevel(eLevelType.EgyptLevel).Type);
        Assert.Equal(eLevelType.None, p.getNextLevel(eLevelType.BritainLevel).Type);
        Assert.Equal(eLevelType.EgyptLevel, p.getPrevLevel(eLevelType.JapanLevel).Type);
        Assert.Equal(eLevelType.None, p.getPrevLevel(eLevelType.EgyptLevel).Type);
        // Egypt's next level, Japan, is locked. Japan's next level, France, is unlocked. Britain
        // has no next level.
        Assert.False(p.isNextLevelUnlocked(eLevelType.EgyptLevel));
        Assert.True(p.isNextLevelUnlocked(eLevelType.JapanLevel));
        Assert.False(p.isNextLevelUnlocked(eLevelType.BritainLevel));
        p.unlockLevel(eLevelType.JapanLevel);
        Assert.True(p.isLevelUnlocked(eLevelType.JapanLevel));
        Game.Level(p, eLevelType.EgyptLevel).Collectibles = 30;
        Assert.Equal(30, p.getPreviousLevelCollectibles(eLevelType.JapanLevel));
        // Egypt has no previous level, and it gives the same 696969 that unknown levels give.
        Assert.Equal(696969, p.getPreviousLevelCollectibles(eLevelType.EgyptLevel));
        Assert.Equal(696969, p.getCollectibles(eLevelType.None));
        Assert.Equal(696969, p.getLevelUnlockRequirements(eLevelType.None));
        Assert.False(p.isLevelUnlocked(eLevelType.None));
    }

    [Fact]
    public void UserProgress_keeps_the_best_completion()
    {
        var p = Progress();
        p.SetCurrentLevel(eLevelType.FranceLevel);
        // LevelPercentage.percentage is static, so setting it feeds increaseLevelCompletion
        // directly. 40.6 is stored as 41, and the later 30 must not lower it.
        LevelPercentage.percentage = 40.6f;
        p.increaseLevelCompletion();
        LevelPercentage.percentage = 30f;
        p.increaseLevelCompletion();
        Assert.Equal(41f, p.getLevelCompletion(eLevelType.FranceLevel));
    }

    static Dictionary<string, Dictionary<string, string>> Parse(string text)
    {
        Dictionary<string, Dictionary<string, string>> result = new Dictionary<string, Dictionary<string, string>>();
        // The parser hands back its table through the callback. The tests below expect null for
        // ragged or empty input, and that null comes through the callback too.
        new CSVParser().Parse(text, d => result = d);
        return result;
    }

    [Fact]
    public void CSVParser_reads_quoted_fields_and_refuses_ragged_or_empty_text()
    {
        // The header ends in CRLF. The rows cover a quoted comma, doubled quotes standing for one
        // quote, and a newline inside quotes.
        var table = Parse("key,English,Russian\r\na,\"x, y\",b\nq,\"say \"\"hi\"\"\",c\nn,\"two\nlines\",d");
        Assert.Equal("x, y", table["English"]["a"]);
        Assert.Equal("say \"hi\"", table["English"]["q"]);
        Assert.Equal("two\nlines", table["English"]["n"]);
        Assert.Equal("d", table["Russian"]["n"]);
        // Trailing blank lines are ignored. A row with more fields than the header, or empty text,
        // gives null.
        Assert.Equal("b", Parse("key,English\na,b\n\n")["English"]["a"]);
        Assert.Null(Parse("key,English\na,b,c\n"));
        Assert.Null(Parse(""));
    }

    [Fact]
    public void Localizator_reads_the_shipped_table_in_the_system_language()
    {
        // The UI culture is global, so it is saved here and restored in finally, and the table is
        // reloaded for the tests that follow.
        var culture = CultureInfo.CurrentUICulture;
        try
        {
            CultureInfo.CurrentUICulture = new CultureInfo("en-US");
            Localizator.Refresh();
            Assert.Equal("OK", Localizator.Get("btn_ok"));
            // An unknown key comes back as the key itself.
            Assert.Equal("no_such_key", Localizator.Get("no_such_key"));
            CultureInfo.CurrentUICulture = new CultureInfo("ru-RU");
            Localizator.Refresh();
            Assert.Equal("ОК", Localizator.Get("btn_ok"));
            CultureInfo.CurrentUICulture = new CultureInfo("de-DE");
            Localizator.Refresh();
            // A language missing from the table falls back to the English column.
            Assert.Equal("BUY", Localizator.Get("btn_buy"));
        }
        finally
        {
            CultureInfo.CurrentUICulture = culture;
            Localizator.Refresh();
        }
    }

    [Fact]
    public void UserProfileUtils_saves_and_loads_progress_through_PlayerPrefs()
    {
        var p = Progress();
        p.GameIsRated = true;
        Game.Level(p, eLevelType.ItalyLevel).Complete = 12.5f;
        UserProfileUtils.Save(p, "progress-test");
        var loaded = UserProfileUtils.Load<UserProgress>("progress-test");
        Assert.True(loaded.GameIsRated);
        Assert.Equal(12.5f, Game.Level(loaded, eLevelType.ItalyLevel).Complete);
        // Loading a key that was never saved gives a new object with null GameLevels, not null.
        Assert.Null(UserProfileUtils.Load<UserProgress>("missing").GameLevels);
    }

    [Fact]
    public void DataLoader_gives_a_new_save_the_five_default_levels()
    {
        var loader = new GameObject("DataLoader").AddComponent<DataLoader>();
        try
        {
            var p = loader.UserProgress;
            Assert.Equal(new[] { eLevelType.EgyptLevel, eLevelType.JapanLevel, eLevelType.FranceLevel, eLevelType.ItalyLevel, eLevelType.BritainLevel },
                p.GameLevels.Select(l => l.Type));
            Assert.Equal(new[] { 50, 100, 150, 200, 250 }, p.GameLevels.Select(l => l.UnlockRequirements));
            Assert.Equal(new[] { true, false, true, false, false }, p.GameLevels.Select(l => l.Unlocked));
            // The current level must be the first level object itself.
            Assert.Same(p.GameLevels[0], p.LevelCurrent);
        }
        finally { Done(loader.gameObject); }
    }

    /// <summary>
    /// Destroy takes effect on the next Step, which this helper runs at once.
    /// </summary>
    static void Done(GameObject go)
    {
        UnityEngine.Object.Destroy(go);
        Engine.Step();
    }

    static bool RateReminderShown(params (string key, object value)[] prefs)
    {
        // Each call starts from empty prefs and writes integers as ints and any other value as a
        // date string. A value that is neither an int nor a DateTime throws here.
        PlayerPrefs.DeleteAll();
        foreach (var (key, value) in prefs)
        {
            if (value is int i) PlayerPrefs.SetInt(key, i);
            else PlayerPrefs.SetString(key, ((DateTime)value).ToString("M/d/yyyy", CultureInfo.InvariantCulture));
        }
        var go = new GameObject("RateNotifier", typeof(NativeController), typeof(NativePopupManager), typeof(RateNotifier));
        // One Step lets the components start before the check is called directly.
        Engine.Step();
        go.GetComponent<RateNotifier>().checkRateUsNotify();
        Done(go);
        // The first Answer(false) reports whether a dialog was waiting. The loop answers no to any
        // others until none are left, so nothing carries over into the next call.
        bool shown = AndroidDialog.Answer(false);
        while (AndroidDialog.Answer(false)) { }
        return shown;
    }

    [Fact]
    public void Rate_reminder_needs_five_launches_within_three_days_and_no_delay_or_finish()
    {
        var today = DateTime.Today;
        // Three earlier plays plus this launch make four, one short of five.
        Assert.False(RateReminderShown(("RateNotifier-LastDate", today.AddDays(-2)), ("RateNotifier-TotalPlays", 3)));
        // A last date three days back restarts the count, leaving only this launch recorded.
        Assert.False(RateReminderShown(("RateNotifier-LastDate", today.AddDays(-3)), ("RateNotifier-TotalPlays", 9)));
        Assert.Equal(1, PlayerPrefs.GetInt("RateNotifier-TotalPlays"));
        // A delay from six days ago still blocks the reminder. One from seven days ago no longer
        // does.
        Assert.False(RateReminderShown(("RateNotifier-LastDate", today), ("RateNotifier-TotalPlays", 4), ("RateNotifier-DelayDate", today.AddDays(-6))));
        Assert.True(RateReminderShown(("RateNotifier-LastDate", today), ("RateNotifier-TotalPlays", 4), ("RateNotifier-DelayDate", today.AddDays(-7))));
        Assert.False(RateReminderShown(("RateNotifier-LastDate", today), ("RateNotifier-TotalPlays", 4), ("RateNotifier-Finished", 1)));
    }

    [Fact]
    public void Store_and_ads_refuse_purchases_and_owning_remove_ads_stops_interstitials_and_banners()
    {
        var output = new StringWriter();
        var console = Console.Out;
        var objects = new List<GameObject>();
        // Each manager gets DontDestroyObject and is recorded, so finally can destroy it.
        GameObject Manager<T>() where T : Component
        {
            var go = new GameObject(typeof(T).Name, typeof(DontDestroyObject), typeof(T));
            objects.Add(go);
            return go;
        }
        try
        {
            Console.SetOut(output);
            Manager<DataLoader>();
            Manager<AnalyticsManager>();
            var ads = Manager<AdsManager>().GetComponent<AdsManager>();
            var store = Manager<InAppManager>().GetComponent<InAppManager>();
            Engine.Step();
            var results = new List<bool>();
            // Buying the None product must report failure through the callback.
            store.BuyProductID(eInAppType.None, results.Add);
            Assert.False(results.Single());
            Assert.False(store.IsInAppPurchased(eInAppType.RemoveAds));

            ads.ShowInterstitial(results.Add);
            ads.ShowRewardVideo(results.Add);
            Engine.Step();
            // The first result is the failed purchase. After the Step the interstitial and the
            // rewarded video each report true.
            Assert.Equal(new[] { false, true, true }, results);
            Assert.True(ads.AdsLastSeen > DateTime.UtcNow.AddMinutes(-1));

            UnityPurchasing.MarkOwned("remove_ads");
            // The current output length marks where output after owning remove-ads begins.
            int owned = output.ToString().Length;
            Assert.True(store.IsInAppPurchased(eInAppType.RemoveAds));
            ads.ShowInterstitial(results.Add);
            Assert.False(results.Last());
            // Scene 2 is registered under the Egypt level name so that loading it shows how the
            // banner reacts to a level scene.
            Engine.RegisterScene(2, NAMES.SCENE_LEVEL_EGYPT, () => { });
            SceneManager.LoadScene(2);
            Engine.Step();
            var afterOwning = output.ToString().Substring(owned);
            Assert.Contains("[Appodeal] banner hidden", afterOwning);
            Assert.DoesNotContain("[Appodeal] banner shown", afterOwning);
            // Across the whole output only the single interstitial from before owning remove-ads
            // may appear.
            Assert.Equal(1, MenuJobs.Count(output.ToString(), "[Appodeal] interstitial shown"));
        }
        finally
        {
            Console.SetOut(console);
            foreach (var go in objects) UnityEngine.Object.Destroy(go);
            Engine.Step();
        }
    }

    [Fact]
    public void A_popup_closed_and_opened_again_has_its_background_active()
    {
        var background = new GameObject("Background");
        var popup = new GameObject("Popup", typeof(Animator), typeof(UIPopupManager)).GetComponent<UIPopupManager>();
        popup.popupBackground = background;
        Engine.Step();
        popup.startFadeOutPopup();
        // Ten frames let the fade-out finish and deactivate both the popup and its background.
        Engine.RunFrames(10);
        Assert.False(popup.gameObject.activeSelf || background.activeSelf);
        popup.gameObject.SetActive(true);
        Assert.True(background.activeSelf);
        Done(popup.gameObject);
        Done(background);
    }

    [Fact]
    public void Holding_a_press_outside_the_rate_popup_closes_it_once()
    {
        var output = new StringWriter();
        var console = Console.Out;
        var analytics = new GameObject("Analytics", typeof(AnalyticImplFirebase), typeof(AnalyticsManager));
        var popup = new GameObject("RateMe", typeof(Animator), typeof(UIRateMePopup)).GetComponent<UIRateMePopup>();
        popup.popupImage = new GameObject("Panel", typeof(RectTransform));
        popup.popupBackground = new GameObject("Background");
        popup.deactivateClickOutside = true;
        try
        {
            Console.SetOut(output);
            // The press is held for five frames and then released. Closing must be reported once,
            // not once per held frame.
            Input.mousePosition = new Vector3(5, 5, 0);
            Input.mouseHeld = true;
            Engine.RunFrames(5);
            Input.mouseHeld = false;
            Engine.RunFrames(10);
            Assert.Equal(1, MenuJobs.Count(output.ToString(), "rate_me_click {intent=Close"));
            Assert.False(popup.gameObject.activeSelf);
        }
        finally
        {
            Console.SetOut(console);
            foreach (var go in new[] { analytics, popup.gameObject, popup.popupImage, popup.popupBackground }) UnityEngine.Object.Destroy(go);
            Engine.Step();
        }
    }

    [Fact]
    public void The_menu_fades_in_to_its_own_colours()
    {
        var menu = new GameObject("Menu", typeof(Text));
        var colour = new Color(1, 0, 0, 0.5f);
        menu.GetComponent<Text>().color = colour;
        var go = new GameObject("Fader");
        // The component is added while its object is inactive, so StartMenu is set before
        // activation runs it. On activation the menu's alpha drops to 0.
        go.SetActive(false);
        var fader = go.AddComponent<FadeOutMenu>();
        fader.StartMenu = menu;
        go.SetActive(true);
        Assert.Equal(0f, menu.GetComponent<Text>().color.a);
        fader.fadeMenu();
        // After 70 frames the fade must restore the exact colour, including its alpha of 0.5.
        Engine.RunFrames(70);
        Assert.Equal(colour, menu.GetComponent<Text>().color);
        Done(go);
        Done(menu);
    }

    [Fact]
    public void A_restart_measures_the_level_as_the_start_did()
    {
        GameObject At(string tag, float x)
        {
            var go = new GameObject(tag) { tag = tag };
            go.transform.position = new Vector3(x, 0, 0);
            return go;
        }
        // The pieces lie at x 0, 3, 10 and 20. The target's x right after the first Step must
        // return exactly after a reset.
        var objects = new[] { At("ObstacleEnd", 10), At("LevelEnd", 20), At("LevelPercentageTarget", 0), At("Activator", 3) };
        var percentage = new GameObject("LevelPercentage").AddComponent<LevelPercentage>();
        percentage.obstacleActivator = objects[3];
        Engine.Step();
        float atStart = objects[2].transform.position.x;
        percentage.resetLevelPercentage();
        Assert.Equal(atStart, objects[2].transform.position.x);
        foreach (var go in objects) UnityEngine.Object.Destroy(go);
        Done(percentage.gameObject);
    }

    [Fact]
    public void The_console_shows_every_row_again_after_it_was_switched_off_and_on()
    {
        var root = new GameObject("Console");
        // The console is wired while inactive and then activated. The debug button opens it before
        // the first logs.
        root.SetActive(false);
        var console = root.AddComponent<ConsoleGUI>();
        console.btnDebug = new GameObject("BtnDebug", typeof(Button)).GetComponent<Button>();
        console.btnClear = new GameObject("BtnClear", typeof(Button)).GetComponent<Button>();
        console.panelList = new List<GameObject> { new GameObject("LogPanel"), new GameObject("StatsPanel") };
        console.ContentGrid = new GameObject("Grid").transform;
        console.txtElementPrefab = new GameObject("Row", typeof(Text));
        root.SetActive(true);
        Engine.Step();
        console.btnDebug.onClick.Invoke();
        Debug.Log("a");
        Debug.Log("b");
        Debug.Log("c");
        Engine.Step();
        root.SetActive(false);
        root.SetActive(true);
        Debug.Log("d");
        Engine.Step();
        Debug.Log("e");
        Engine.Step();
        // Each row's text is taken after its last colon, so "[Log]:d" gives "d". Only rows made
        // after the console was switched off and on may be active.
        Assert.Equal(new[] { "d", "e" },
            console.ContentGrid.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.GetComponent<Text>().text.Split(':').Last()));
        foreach (var go in console.panelList.Concat(new[] { console.btnDebug.gameObject, console.btnClear.gameObject, console.ContentGrid.gameObject, console.txtElementPrefab }))
            UnityEngine.Object.Destroy(go);
        Done(root);
    }

    [Fact]
    public void ObstacleDistanceTester_lays_test_obstacles_out_at_the_set_spacing()
    {
        var parent = new GameObject("Level");
        var first = new GameObject("First");
        first.transform.position = new Vector3(0, 1, 0);
        var second = new GameObject("Second");
        second.transform.position = new Vector3(0, -1, 0);
        var tester = new GameObject("Tester").AddComponent<ObstacleDistanceTester>();
        tester.levelParent = parent;
        tester.firstTestObstacle = first;
        tester.firstObstacleDistance = new Vector3(5, 0.5f, 0);
        tester.secondTestObstacle = second;
        tester.secondObstacleDistance = new Vector3(3, 0, 0);
        tester.obstaclesNumber = 2;
        Engine.Step();
        var laid = parent.transform.Cast<Transform>().Select(t => (t.name, t.position.x, t.position.y)).ToArray();
        // The expected layout is First at x 5 and 10 with y rising from 1 to 1.5, then Second at x
        // 15, 18 and 21 with y 0.
        Assert.Equal(new[] { ("First", 5f, 1f), ("First", 10f, 1.5f), ("Second", 15f, 0f), ("Second", 18f, 0f), ("Second", 21f, 0f) }, laid);
        foreach (var go in new[] { parent, first, second, tester.gameObject }) UnityEngine.Object.Destroy(go);
        Engine.Step();
    }
}
