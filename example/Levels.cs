// The level scenes 2_EgyptLevel .. 6_BritainLevel: one layout, the level object named after its
// eLevelType. The camera shows x -8.9..8.9 and y -5..5; the ground is a slab from y -0.2 to 0.2 on
// layer 8, the player runs on its top side (or, mirrored, its bottom side) at x -6.35. Obstacles
// all start at x 10 and scroll left; each one after the first is switched on when the one before it
// passes the activator. LevelPercentage measures from x -5.35, where the level end meets the player.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// GroundLayer goes to the ground slab, and SquareLayer goes to the solid square and step
    /// parts; every other obstacle part keeps layer 0, which is Part's default.
    /// </summary>
    const int GroundLayer = 8, SquareLayer = 9;

    /// <summary>
    /// Gives the sprite bounds and the BoxCollider2D the same size, so what is drawn and what
    /// collides line up. With a null parent the object stays at the root, so localPosition is its
    /// world position. With trigger set, the collider reports overlaps instead of blocking.
    /// </summary>
    static GameObject Box(string name, GameObject parent, Vector3 localPosition, Vector2 size, string tag = null, bool trigger = false)
    {
        var go = Obj(name, parent, tag);
        go.transform.localPosition = localPosition;
        go.AddComponent<SpriteRenderer>().sprite = new Sprite { bounds = new Bounds(Vector3.zero, size) };
        var box = go.AddComponent<BoxCollider2D>();
        box.size = size;
        box.isTrigger = trigger;
        return go;
    }

    /// <summary>
    /// Makes a root-level trigger column 0.2 wide and 20 tall. That covers the whole visible height
    /// of -5..5, so anything scrolling past at any y crosses it.
    /// </summary>
    static GameObject Trigger(string name, float x, string tag = null)
    {
        return Box(name, null, new Vector3(x, 0, 0), new Vector2(0.2f, 20), tag, true);
    }

    static void Collectable(GameObject obstacle, float x, float y)
    {
        // Callers put collectables at y -0.85, under the slab: the slab bottom at -0.2 minus half
        // the 1.3 player box is -0.85. That is where the mirrored player's centre runs.
        Box("Collectable", obstacle, new Vector3(x, y, 0), new Vector2(0.5f, 0.5f), "Collectable", true)
            .AddComponent<CollectablePickup>();
    }

    /// <summary>An obstacle at the spawn point; its end marker (if any) lies on the ground line.</summary>
    static Obstacle NewObstacle(string name, GameObject level, float? endX)
    {
        var go = Obj(name, level);
        // Every obstacle waits at local x 10 under the level object, which sits at the origin. Its
        // parts and end marker are placed relative to that, so the Spikes end marker at endX 5
        // starts at world x 15.
        go.transform.localPosition = new Vector3(10, 0, 0);
        // A null endX gives no end marker; only Finish uses that.
        if (endX.HasValue) Box(name + "End", go, new Vector3(endX.Value, 0, 0), new Vector2(0.2f, 0.2f), "ObstacleEnd", true);
        return go.AddComponent<Obstacle>();
    }

    static void Part(string name, GameObject obstacle, Vector3 position, Vector2 size, string tag, int layer = 0)
    {
        var part = Box(name, obstacle, position, size, tag);
        part.layer = layer;
        // Every part gets an ObstacleAnimator, whatever its tag or layer.
        part.AddComponent<ObstacleAnimator>();
    }

    static T OnNew<T>(string name, GameObject parent, string tag = null) where T : Component
    {
        return Obj(name, parent, tag).AddComponent<T>();
    }

    /// <summary>
    /// Builds a whole level scene. The share button at the end looks up the GameManager object made
    /// in scene 0. If that object is gone, the tag lookup finds nothing and the chained
    /// GetComponent fails, so a level only works after LoadScene has run.
    /// </summary>
    static void Level(eLevelType type)
    {
        MainCamera();
        var canvas = Obj("Canvas");
        // Passing true sets movingOnGamePause to false in Background, so the clouds stop while the
        // level is paused.
        Background(true, 0);

        var sky = Obj("Sky");
        // The sky sits at z 10, behind the clouds at z 5 and everything else at z 0, as seen from
        // the camera at z -10.
        sky.transform.position = new Vector3(0, 0, 10);
        sky.AddComponent<SpriteRenderer>().sprite = new Sprite();

        // A 1 by 0.4 box centred on the origin spans y -0.2..0.2. ScreenSizeAdapter gets the
        // ground as its bgImage.
        var ground = Box("Ground", null, Vector3.zero, new Vector2(1, 0.4f));
        ground.layer = GroundLayer;
        Obj("GroundAdapter").AddComponent<ScreenSizeAdapter>().bgImage = ground;

        // The level and its obstacles.
        var levelObject = Obj(type.ToString());
        // The object name is the enum name, e.g. "EgyptLevel".
        var level = levelObject.AddComponent<LevelManager>();
        var spikes = NewObstacle("Spikes", levelObject, 5);
        // A 0.6 box centred at y 0.5 has its bottom at 0.2, resting on the slab top. The Square (2
        // by 1 at y 0.7) and the steps (heights 1 and 2 at y 0.7 and 1.2) also bottom out at 0.2.
        Part("Spike", spikes.gameObject, new Vector3(4, 0.5f, 0), new Vector2(0.6f, 0.6f), "Spike");
        Collectable(spikes.gameObject, 4, -0.85f);
        var squares = NewObstacle("Squares", levelObject, 4);
        Part("Square", squares.gameObject, new Vector3(2, 0.7f, 0), new Vector2(2, 1), "Square", SquareLayer);
        Collectable(squares.gameObject, 2, -0.85f);
        var triangles = NewObstacle("Triangles", levelObject, 3);
        var triangle = Obj("TriangleSprite", triangles.gameObject);
        // The triangle collider hangs under this sprite holder at local zero, so the holder's (1,
        // 0.5) sets where the collider sits. At spawn that is world (11, 0.5).
        triangle.transform.localPosition = new Vector3(1, 0.5f, 0);
        triangle.AddComponent<SpriteRenderer>().sprite = new Sprite();
        Part("Triangle", triangle, Vector3.zero, new Vector2(0.6f, 0.6f), "Triangle");
        Collectable(triangles.gameObject, 1, -0.85f);
        var steps = NewObstacle("Steps", levelObject, 6);
        Part("StepLow", steps.gameObject, new Vector3(1, 0.7f, 0), new Vector2(2, 1), "Square", SquareLayer);
        Part("StepHigh", steps.gameObject, new Vector3(4, 1.2f, 0), new Vector2(2, 2), "Square", SquareLayer);
        var finish = NewObstacle("Finish", levelObject, null);
        Box("LevelEnd", finish.gameObject, new Vector3(1, 0, 0), new Vector2(0.2f, 20), "LevelEnd", true);
        // This array order is the activation chain: spikes, squares, triangles, steps, then Finish
        // with the level end last.
        level.obstacles = new[] { spikes, squares, triangles, steps, finish };

        // The activator's object also goes to LevelPercentage further down, so it serves both the
        // obstacle chain and the percentage display.
        var activator = Trigger("ObstacleActivator", 1.15f);
        var activatorScript = activator.AddComponent<ObstacleActivatorResetor>();
        activatorScript.levelManager = level;
        // The resetor uses the same script as the activator, with resetor set to true. It sits at
        // x -12, past the left screen edge at -8.9.
        var resetor = Trigger("ObstacleResetor", -12).AddComponent<ObstacleActivatorResetor>();
        resetor.levelManager = level;
        resetor.resetor = true;
        // The enable and disable triggers share x 0 and differ only by tag.
        Trigger("ObstacleAnimatorEnable", 0, "ObstacleAnimatorEnable");
        Trigger("ObstacleAnimatorDisable", 0, "ObstacleAnimatorDisable");

        // The player, its particles and the touch detectors.
        var playerObject = Box("Player", null, new Vector3(-6.35f, 0.85f, 0), new Vector2(1.3f, 1.3f));
        playerObject.AddComponent<Rigidbody2D>().gravityScale = 8;
        var anim = playerObject.AddComponent<Animator>();
        // The Dead clip lasts 0.5 s and calls disablePlayerAnimationEvent when it ends.
        anim.AddClip("Dead", 0.5f, At(0.5f, "disablePlayerAnimationEvent"));
        var particles = playerObject.AddComponent<PlayerParticleManager>();
        particles.topParticleMaterial = new Material { name = "TopParticles" };
        particles.bottomParticleMaterial = new Material { name = "BottomParticles" };
        // Only the trail particle starts active; the jump, death and teleport particles are
        // created inactive.
        ParticleSystem Particle(string name, bool active)
        {
            var go = Obj(name, null, null, active);
            go.AddComponent<ParticleSystemRenderer>();
            return go.AddComponent<ParticleSystem>();
        }
        particles.trailParticle = Particle("TrailParticle", true);
        particles.jumpParticle = Particle("JumpParticle", false);
        particles.deathParticle = Particle("DeathParticle", false);
        particles.teleportParticle = Particle("TeleportParticle", false);
        var player = playerObject.AddComponent<Player>();
        player.topCharacter = new Sprite { name = "TopCharacter", bounds = new Bounds(Vector3.zero, new Vector2(1.3f, 1.3f)) };
        // The bottom sprite copies the top one's bounds, so both characters keep the 1.3 box of
        // the player collider.
        player.bottomCharacter = new Sprite { name = "BottomCharacter", bounds = player.topCharacter.bounds };
        playerObject.GetComponent<SpriteRenderer>().sprite = player.topCharacter;
        // The detectors split a 1920 by 1080 screen in half: left for jumping, right for
        // teleporting. Program's hold command presses the rect centres, (480, 540) and (1440,
        // 540).
        player.jumpDetector = (RectTransform)Obj("JumpDetector", canvas, null, true, new Rect(0, 0, 960, 1080)).transform;
        player.teleportDetector = (RectTransform)Obj("TeleportDetector", canvas, null, true, new Rect(960, 0, 960, 1080)).transform;
        OnNew<Follow>("PlayerShadow", null).followObj = playerObject;

        // The heads-up display.
        var percentage = OnNew<LevelPercentage>("LevelPercentage", null);
        percentage.transform.position = new Vector3(-5.35f, 0, 0);
        percentage.percentageText = Label("Percentage", canvas, "0 %");
        percentage.obstacleActivator = activator;
        Obj("LevelPercentageTarget", null, "LevelPercentageTarget");
        var attempts = Label("Attempts", canvas).gameObject;
        attempts.tag = "UIAttempts";
        attempts.AddComponent<UIAttempts>();
        var newBest = OnNew<UINewBest>("NewBest", canvas, "UINewBest");
        newBest.newBestImage = Label("NewBestBanner", newBest.gameObject, "", "label_new_best");
        // Both new-best labels start fully transparent. Program's look command prints only text
        // with alpha above 0, so they stay unlisted until their colour changes.
        newBest.newBestImage.color = Color.clear;
        newBest.newBestText = Label("NewBestText", newBest.gameObject);
        newBest.newBestText.color = Color.clear;
        Obj("CollectableImage", canvas, "UICollectableImage").transform.position = new Vector3(1800, 1000, 0);
        var count = Label("CollectableCount", canvas, "0");
        count.gameObject.AddComponent<Animator>().AddClip("CollectableCountIncrease", 0.2f);
        count.gameObject.AddComponent<UICollectableCount>();

        var notice = OnNew<UINotificationLevelUnlock>("UnlockNotification", canvas);
        var noticeAnim = notice.gameObject.AddComponent<Animator>();
        // ShowNotification runs 3 s and then calls hideLevelUnlockNotification; HideNotification
        // is a separate 0.5 s clip.
        noticeAnim.AddClip("ShowNotification", 3f, At(3f, "hideLevelUnlockNotification"));
        noticeAnim.AddClip("HideNotification", 0.5f);
        notice.txtTitle = Label("UnlockTitle", notice.gameObject);
        notice.txtMessage = Label("UnlockMessage", notice.gameObject);

        // The level's scripts: control, tutorial, completion and the main buttons.
        var scripts = Obj("LevelScripts", null, "LevelScripts");
        var tutorial = scripts.AddComponent<TutorialManager>();
        // Hints are created inactive on the canvas. Only those given a key get a Text and a
        // UILocale, so the two indicators carry no text.
        GameObject Hint(string name, string key = null)
        {
            var go = Obj(name, canvas, null, false);
            if (key != null) { go.AddComponent<Text>(); go.AddComponent<UILocale>().key = key; }
            return go;
        }
        tutorial.leftTutorialBG = Hint("LeftTutorialHint", "tutorial_jump");
        tutorial.leftTutorialIndicator = Hint("LeftTutorialIndicator");
        tutorial.rightTutorialBG = Hint("RightTutorialHint", "tutorial_teleport");
        tutorial.rightTutorialIndicator = Hint("RightTutorialIndicator");

        var complete = scripts.AddComponent<LevelComplete>();
        // The completion popup starts inactive; its labels, the completion button and the share
        // button all live under it.
        complete.levelCompletePopup = Obj("LevelCompletePopup", canvas, null, false);
        Label("LevelCompleteTitle", complete.levelCompletePopup, "", "label_level_complete");
        complete.levelAttempts = Label("CompleteAttempts", complete.levelCompletePopup);
        complete.collectiblesCountText = Label("CompleteCollectiblesLeft", complete.levelCompletePopup);
        complete.collectiblesCollectedPopupText = Label("CompleteCollected", complete.levelCompletePopup);
        complete.totalCollectiblesText = Label("CompleteTotal", complete.levelCompletePopup);

        var control = scripts.AddComponent<LevelControl>();
        control.player = player;
        control.tutorialManager = tutorial;
        control.level = level;
        control.levelPercentage = percentage;
        control.levelComplete = complete;
        // Only the sky is handed over for background scaling.
        control.scaleBackgroundImages = new[] { sky };
        var countdown = Label("ResumeCountdown", canvas, "3");
        countdown.gameObject.SetActive(false);
        countdown.gameObject.AddComponent<UICountdownResumeGame>();
        var countdownAnim = countdown.gameObject.AddComponent<Animator>();
        // The countdown label starts inactive showing "3". Its default Countdown clip lasts 2 s
        // and calls finishCountdown at the end.
        countdownAnim.AddClip("Countdown", 2f, At(2f, "finishCountdown"));
        countdownAnim.defaultClip = "Countdown";
        control.resumeCountdownText = countdown;

        var pause = Popup<UIPauseMenu>("PausePopup", canvas);
        Label("PauseTitle", pause.popupImage, "", "label_pause");
        pause.btnResume = Btn("BtnResume", pause.popupImage);
        pause.btnRestart = Btn("BtnRestart", pause.popupImage);
        pause.btnMainMenu = Btn("BtnMainMenu", pause.popupImage);
        var buttons = scripts.AddComponent<UILevelMainButtons>();
        buttons.PausePopup = pause;
        buttons.btnPause = Btn("BtnPause", canvas);
        buttons.btnLevelComplete = Btn("BtnLevelComplete", complete.levelCompletePopup);
        var share = GameObject.FindGameObjectWithTag("GameManager").GetComponent<ShareManager>();
        // The lambda captures type, so sharing passes the level name, e.g. "EgyptLevel".
        Btn("BtnShare", complete.levelCompletePopup).onClick.AddListener(() => share.shareScreenshot(type.ToString()));
    }
}
