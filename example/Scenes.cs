// The scenes' builders: in code, the objects, components, tags, layers and inspector references
// that the game's scripts look up (no scene files). Art and audio are blank placeholders: a sprite
// is a plain box, an audio source a clip name.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Each scene gets an index and a name. Program loads index 0 first. The level scenes use
    /// lambdas so Level runs only when that scene is loaded.
    /// </summary>
    public static void Register()
    {
        Engine.RegisterScene(0, NAMES.SCENE_LOAD_SCENE, LoadScene);
        Engine.RegisterScene(1, NAMES.SCENE_MAIN_MENU, MainMenu);
        Engine.RegisterScene(2, NAMES.SCENE_LEVEL_EGYPT, () => Level(eLevelType.EgyptLevel));
        Engine.RegisterScene(3, NAMES.SCENE_LEVEL_JAPAN, () => Level(eLevelType.JapanLevel));
        Engine.RegisterScene(4, NAMES.SCENE_LEVEL_FRANCE, () => Level(eLevelType.FranceLevel));
        Engine.RegisterScene(5, NAMES.SCENE_LEVEL_ITALY, () => Level(eLevelType.ItalyLevel));
        Engine.RegisterScene(6, NAMES.SCENE_LEVEL_BRITAIN, () => Level(eLevelType.BritainLevel));
    }

    // ---- helpers ----

    static GameObject Obj(string name, GameObject parent = null, string tag = null, bool active = true, Rect? screenRect = null)
    {
        // A RectTransform is created only when a screen rect is given; such objects are the ones
        // given screen rects.
        var go = screenRect.HasValue ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        if (screenRect.HasValue) ((RectTransform)go.transform).screenRect = screenRect.Value;
        // worldPositionStays false keeps the local transform as it was, so callers set
        // localPosition after this call.
        if (parent != null) go.transform.SetParent(parent.transform, false);
        if (tag != null) go.tag = tag;
        // Activation comes last, so an inactive object still gets its parent and tag.
        go.SetActive(active);
        return go;
    }

    static Text Label(string name, GameObject parent, string text = "", string localeKey = null)
    {
        var go = Obj(name, parent);
        var label = go.AddComponent<Text>();
        label.text = text;
        if (localeKey != null) go.AddComponent<UILocale>().key = localeKey;
        return label;
    }

    static Button Btn(string name, GameObject parent, bool active = true)
    {
        var go = Obj(name, parent, null, active);
        // Every button gets an Image and an Animator. The rate stars in MainMenu add their Scale
        // clip through star.animator.
        go.AddComponent<Image>();
        go.AddComponent<Animator>();
        return go.AddComponent<Button>();
    }

    static Button CloseBtn(string name, GameObject parent, UnityEngine.Events.UnityAction binding)
    {
        var button = Btn(name, parent);
        button.onClick.AddListener(binding);
        return button;
    }

    /// <summary>
    /// Pairs a time in seconds along a clip with the name of the method called there;
    /// Animator.AddClip takes these pairs.
    /// </summary>
    static KeyValuePair<float, string> At(float time, string method)
    {
        return new KeyValuePair<float, string>(time, method);
    }

    static void MainCamera(float x = 0)
    {
        var cam = Obj("Main Camera", null, "MainCamera");
        // The camera at z -10 sits in front of every object, all of which have z 0 or more.
        cam.transform.position = new Vector3(x, 0, -10);
        cam.AddComponent<Camera>();
    }

    /// <summary>A popup: the script on an inactive object with an Animator, its panel and its background beside it.</summary>
    static T Popup<T>(string name, GameObject canvas) where T : UIPopupManager
    {
        var go = Obj(name, canvas, null, false);
        go.AddComponent<Animator>();
        var popup = go.AddComponent<T>();
        // The panel is an active child, so it appears once the popup object is switched on. Its
        // rect 560,240 sized 800 by 600 centres it on a 1920 by 1080 screen: 560+400=960 and
        // 240+300=540.
        popup.popupImage = Obj(name + "Panel", go, null, true, new Rect(560, 240, 800, 600));
        // The background is a sibling on the canvas, not a child, so it has to be switched on
        // separately.
        popup.popupBackground = Obj(name + "Background", canvas, null, false);
        return popup;
    }

    // ---- 0_LoadScene ----

    static GameObject Manager(string name, string tag = null)
    {
        var go = Obj(name, null, tag);
        // Every manager carries DontDestroyObject; a level scene's share button depends on the
        // GameManager one.
        go.AddComponent<DontDestroyObject>();
        return go;
    }

    static void LoadScene()
    {
        MainCamera();
        // The GameManager tag is what a level scene's FindGameObjectWithTag looks for.
        var gm = Manager("GameManager", "GameManager");
        gm.AddComponent<GameManager>();
        gm.AddComponent<Fading>();
        gm.AddComponent<ShareManager>();

        Obj("DataLoader").AddComponent<DataLoader>().ConsoleGUIPrefab = ConsolePrefab();

        var audio = Manager("AudioManager");
        var manager = audio.AddComponent<AudioManager>();
        manager.audioBackground = Obj("BackgroundMusic", audio);
        // All music sources sit on one object, one AudioSource per clip, with clip names such as
        // "intro-music". Only intro has a length, 5 s, the same as the PlayIntro clip in MainMenu.
        foreach (var clip in new[] { "intro", "menu", "egypt", "japan", "france", "italy", "britain" })
        {
            var source = manager.audioBackground.AddComponent<AudioSource>();
            source.clip = clip + "-music";
            source.length = clip == "intro" ? 5f : 0f;
        }
        manager.audioEffects = Obj("SoundEffects", audio);
        foreach (var clip in new[] { "death", "teleport", "level-complete", "level-unlock", "level-lock", "button-click", "collectible-pickup", "notification" })
        {
            var source = manager.audioEffects.AddComponent<AudioSource>();
            source.clip = clip + "-sfx";
            // Every sound effect lasts 0.5 s.
            source.length = 0.5f;
        }

        Manager("AdsManager").AddComponent<AdsManager>();
        Manager("InAppManager").AddComponent<InAppManager>();
        var analytics = Manager("AnalyticsManager");
        // Both analytics implementations sit on the same object as AnalyticsManager.
        analytics.AddComponent<AnalyticImplFirebase>();
        analytics.AddComponent<AnalyticImplAppMetrica>();
        analytics.AddComponent<AnalyticsManager>();
        Manager("Localizator").AddComponent<Localizator>();
        var notifier = Manager("RateNotifier");
        notifier.AddComponent<NativeController>();
        notifier.AddComponent<NativePopupManager>();
        notifier.AddComponent<RateNotifier>();
    }

    /// <summary>The debug console: a debug button, a clear button, the log panel with its rows and counters.</summary>
    static GameObject ConsolePrefab()
    {
        var root = Obj("DebugConsole");
        var console = root.AddComponent<ConsoleGUI>();
        console.btnDebug = Btn("BtnDebug", root);
        console.btnClear = Btn("BtnClear", root);
        var logPanel = Obj("LogPanel", root);
        console.txtLog = Label("TxtLog", logPanel);
        console.ContentGrid = Obj("ContentGrid", logPanel).transform;
        var statsPanel = Obj("StatsPanel", root);
        console.txtErrors = Label("TxtErrors", statsPanel);
        console.txtWarns = Label("TxtWarns", statsPanel);
        console.panelList = new List<GameObject> { logPanel, statsPanel };
        // The row is built at the root, not under the console, and becomes its own prefab for
        // txtElementPrefab.
        var row = Obj("LogRow");
        row.AddComponent<Text>();
        console.txtElementPrefab = Engine.MakePrefab(row);
        return Engine.MakePrefab(root);
    }

    // ---- 1_MainMenu ----

    static void MainMenu()
    {
        MainCamera();
        var events = Obj("EventSystem");
        events.AddComponent<EventSystem>();
        events.AddComponent<DragCorrector>();
        var canvas = Obj("Canvas");

        var start = Obj("StartMenu", canvas);
        var menu = start.AddComponent<UIStartMenu>();
        // Every main-menu button gets a UIRotateButton; only Play gets a localized label.
        Button Spinning(string name, string key = null)
        {
            var b = Btn(name, start);
            b.gameObject.AddComponent<UIRotateButton>();
            if (key != null) Label(name + "Label", b.gameObject, "", key);
            return b;
        }
        menu.btnPlay = Spinning("BtnPlay", "btn_play");
        menu.btnLike = Spinning("BtnLike");
        menu.btnRemoveAds = Spinning("BtnRemoveAds");
        menu.btnSettings = Spinning("BtnSettings");
        menu.btnRateUs = Spinning("BtnRateUs");
        menu.btnMoreGames = Spinning("BtnMoreGames");

        var info = Popup<UIInfoStatsPopup>("InfoPopup", canvas);
        info.txtAttempts = Label("InfoAttempts", info.popupImage);
        info.txtJumps = Label("InfoJumps", info.popupImage);
        info.txtTeleports = Label("InfoTeleports", info.popupImage);
        info.txtComplete = Label("InfoComplete", info.popupImage);
        CloseBtn("BtnCloseInfo", info.popupImage, info.startFadeOutPopup);

        var levels = Obj("LevelSelect", canvas);
        menu.levelSelectMenu = levels;
        Label("LevelSelectTitle", levels, "", "label_select_level");
        menu.btnLevelsBack = Btn("BtnLevelsBack", levels);
        foreach (eLevelType type in new[] { eLevelType.EgyptLevel, eLevelType.JapanLevel, eLevelType.FranceLevel, eLevelType.ItalyLevel, eLevelType.BritainLevel })
        {
            // "EgyptLevel" gives "Egypt", so the objects are named BtnEgypt, LockEgypt,
            // PercentEgypt and so on.
            var shortName = type.ToString().Replace("Level", "");
            var b = Btn("Btn" + shortName, levels);
            var level = b.gameObject.AddComponent<UILevelButton>();
            level.LevelType = type;
            var lockIcon = Obj("Lock" + shortName, b.gameObject);
            level.levelLock = lockIcon.AddComponent<Image>();
            lockIcon.AddComponent<Animator>();
            lockIcon.AddComponent<Text>().text = "locked";
            level.levelPercentageText = Label("Percent" + shortName, b.gameObject);
            level.collectiblesText = Label("Collectibles" + shortName, b.gameObject);
            level.btnInfo = Btn("BtnInfo" + shortName, b.gameObject).gameObject.AddComponent<UIInfoButton>();
            // All five info buttons share the single info popup.
            level.btnInfo.infoStatsPopup = info;
        }

        var locked = Popup<UILockedPopup>("LockedPopup", canvas);
        locked.lockedLevelPopupText = Label("LockedText", locked.popupImage);
        locked.btnOk = Btn("BtnLockedOk", locked.popupImage);
        Label("BtnLockedOkLabel", locked.btnOk.gameObject);
        menu.lockedLevelPopup = locked;

        var reward = Popup<UIRewardVideoPopup>("RewardVideoPopup", canvas);
        Label("RewardVideoText", reward.popupImage, "", "label_reward_video");
        reward.btnWatch = Btn("BtnWatch", reward.popupImage);
        CloseBtn("BtnCloseReward", reward.popupImage, reward.startFadeOutPopup);
        menu.rewardVideoPopup = reward;

        var rate = Popup<UIRateMePopup>("RateMePopup", canvas);
        Label("RateMeText", rate.popupImage, "", "label_rate_me");
        rate.imgCubeOne = new Sprite { name = "CubeOne" };
        rate.imgCubeSecond = new Sprite { name = "CubeSecond" };
        for (int i = 0; i < 5; i++)
        {
            var star = Btn("Star" + (i + 1), rate.popupImage);
            // The stars are named Star1..Star5 and get IDs 0..4.
            star.gameObject.AddComponent<UIRateMeStar>().ID = i;
            star.animator.AddClip("Scale", 0.2f);
        }
        CloseBtn("BtnCloseRateMe", rate.popupImage, rate.startFadeOutPopup);
        menu.ratemePopup = rate;

        var settingsMenu = Obj("Settings", canvas, null, false);
        var settings = settingsMenu.AddComponent<UISettingsManager>();
        Label("SettingsTitle", settingsMenu, "", "label_settings");
        settings.bgMusicOn = Btn("BtnMusicOn", settingsMenu);
        settings.bgMusicOff = Btn("BtnMusicOff", settingsMenu);
        settings.sfxOn = Btn("BtnEffectsOn", settingsMenu);
        settings.sfxOff = Btn("BtnEffectsOff", settingsMenu);
        // Settings is a plain inactive object, not a Popup, so closing it just deactivates it.
        CloseBtn("BtnCloseSettings", settingsMenu, () => settingsMenu.SetActive(false));
        menu.settingsMenu = settingsMenu;

        var exit = Obj("ExitNotice", canvas, null, false);
        exit.AddComponent<Text>();
        exit.AddComponent<UILocale>().key = "notice_exit";
        menu.exitNotification = exit;

        Label("Version", canvas).gameObject.AddComponent<UIVersion>();

        var scripts = Obj("LevelScripts", null, "LevelScripts");
        scripts.AddComponent<FadeOutMenu>().StartMenu = start;
        var placer = scripts.AddComponent<UIMainMenuButtonPlacer>();
        placer.Startmenu = start;
        placer.indexRemoveButtonForIOS = 2;

        var intro = Obj("Intro", canvas);
        // PlayIntro lasts 5 s, turns off the skip button at 4 s, and calls fadeMenu and
        // playMenuMusic together at 4.5 s.
        intro.AddComponent<Animator>().AddClip("PlayIntro", 5f,
            At(4f, "disableSkipIntroButton"), At(4.5f, "fadeMenu"), At(4.5f, "playMenuMusic"));
        // The skip button starts inactive.
        intro.AddComponent<IntroManager>().skipIntroButton = Btn("BtnSkipIntro", intro, false);

        // Passing false sets movingOnGamePause to true, so menu clouds keep moving during a pause.
        Background(false, 0);
    }

    /// <summary>A pool of clouds respawning from the right, and the collector that takes them back on the left.</summary>
    static void Background(bool level, float cameraX)
    {
        var environment = Obj("Environment");
        var clouds = Obj("Clouds", environment);
        for (int i = 1; i <= 5; i++)
        {
            // All five clouds start inactive.
            var cloud = Obj("Cloud" + i, clouds, "BackgroundObject", false);
            cloud.transform.position = new Vector3(cameraX + 12, 3, 5);
            cloud.AddComponent<SpriteRenderer>();
            cloud.AddComponent<BoxCollider2D>().isTrigger = true;
        }
        environment.AddComponent<EnvironmentManager>().backgroundPools = new[]
        {
            new BackgroundPool { pool = clouds, objectSpeed = 4, minDelay = 2, maxDelay = 4, minStartDelay = 0, maxStartDelay = 1,
                direction = new Vector3(-1, 0, 0), movingOnGamePause = !level }
        };
        var collector = Obj("BackgroundCollector", environment);
        collector.transform.position = new Vector3(cameraX - 12, 0, 5);
        var box = collector.AddComponent<BoxCollider2D>();
        box.isTrigger = true;
        box.size = new Vector2(1, 20);
        collector.AddComponent<BackgroundGarbageCollector>().resetToPositionX = cameraX + 12;
    }
}
