/*
 * Coordinates one level's lifecycle through start, pause, resume, restart and end, each a
 * coroutine on this component. Other scripts poll the static gameRunning and gamePaused flags: the
 * scenery pools check gameRunning, and StartGame itself waits on gamePaused while the tutorial
 * runs. Awake also fixes the current level and records it in saved progress. It places two
 * obstacle animator triggers relative to the screen and scales the background sprites to fill the
 * camera view.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

[RequireComponent(typeof(TutorialManager))]
public class LevelControl : Singleton<LevelControl> {

    public static eLevelType currentLevel           = default(eLevelType);
    public        Player     player;
    public        TutorialManager tutorialManager;
    public        LevelManager level;
    public        LevelPercentage levelPercentage;
    public        LevelComplete levelComplete;
    public static bool       gameRunning;
    public static bool       gamePaused;

    public Text resumeCountdownText;
    public GameObject[] scaleBackgroundImages;

    private       UIAttempts levelAttempts;
    private       GameObject[] collectibles;

    private DataLoader m_dataLoader;

    private void Awake() {

        // The level object's name must match an eLevelType member exactly, or Enum.Parse throws.
        currentLevel = (eLevelType)System.Enum.Parse(typeof(eLevelType), level.name);
        if (m_dataLoader == null)
        {
            m_dataLoader = Singleton<DataLoader>.Instance;
        }
        m_dataLoader.UserProgress.SetCurrentLevel(currentLevel);

        // Only collectibles active at this moment are found, and restart resets exactly this set.
        collectibles = GameObject.FindGameObjectsWithTag("Collectable");
        levelAttempts = GameObject.FindGameObjectWithTag("UIAttempts").GetComponent<UIAttempts>();

        // Screen.width/25 is integer division: on a 1920-pixel screen the disabler sits 76 pixels
        // from the left edge, while the enabler sits at the right edge, both at mid-height.
        GameObject.FindGameObjectWithTag("ObstacleAnimatorDisable").transform.position 
            = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width/25, Screen.height/2));
        GameObject.FindGameObjectWithTag("ObstacleAnimatorEnable").transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height/2));

        // Scale background images to screen size
        for (int i = 0; i < scaleBackgroundImages.Length; i++) {
            GameObject img = scaleBackgroundImages[i];
            float width = img.GetComponent<SpriteRenderer>().sprite.bounds.size.x;
            float height = img.GetComponent<SpriteRenderer>().sprite.bounds.size.y;
            // With an orthographic size of 5 on a 1920x1080 screen, the view is 10 units tall and
            // about 17.78 wide. A 20x10 sprite gets (0.889, 1) as the first image, stretched to
            // fill the view; any other image gets a uniform 0.889, matching the width only.
            float worldScreenHeight = Camera.main.orthographicSize * 2;
            float worldScreenWidth = worldScreenHeight / Screen.height * Screen.width;

            if (i == 0) {
                img.transform.localScale = new Vector2(worldScreenWidth / width, worldScreenHeight / height);
            } else {
                img.transform.localScale = new Vector2(worldScreenWidth / width, worldScreenWidth / width);
            }
        }
    }

    private void Start()
    {
        // Statics outlive scene loads, so both flags are reset before each level begins.
        gameRunning = false;
        gamePaused = false;
        start();
    }
    
    public void start() {
        StartCoroutine(StartGame());
    }

    public void pause() {
        StartCoroutine(PauseGame());
    }

    public void resume(bool countdown) {
        StartCoroutine(ResumeGame(countdown));
    }

    public void restart() {
        StartCoroutine(RestartGame());
    }

    public void end() {
        StartCoroutine(EndGame());
    }

    private IEnumerator StartGame() {
        
        // The tutorial sets gamePaused before its first yield, so the loop below sees it at once
        // and holds the start until the tutorial finishes.
        tutorialManager.startTutorial();
        while (gamePaused) {
            yield return new WaitForEndOfFrame();
        }

        Debug.Log("Starting the game.");
        if (m_dataLoader == null)
        {
            m_dataLoader = Singleton<DataLoader>.Instance;
        }
        // Every start, including each restart, counts as a new attempt.
        m_dataLoader.UserProgress.GamePlayedCount++;
        m_dataLoader.UserProgress.increaseAttempts();
        
        CollectablePickup.totalCollected = 0;
        UICollectableCount.updateUI();
        
        levelAttempts.showCurrentAttempt();
        gameRunning = true;

        GameLevel nextLevel = m_dataLoader.UserProgress.getNextLevel(currentLevel);
        bool nextLevelLocked = !m_dataLoader.UserProgress.isNextLevelUnlocked(currentLevel);

        // The unlock notice fires only for a locked Japan level whose requirement this level's
        // saved collectibles already meet, 1.5 s into the run.
        if (nextLevel.Type == eLevelType.JapanLevel && nextLevelLocked &&
            m_dataLoader.UserProgress.getCollectibles(currentLevel) >= nextLevel.UnlockRequirements) {

            yield return new WaitForSeconds(1.5f);
            Singleton<UINotificationLevelUnlock>.Instance.showLevelUnlockNotification(nextLevel.Type);
        }
        yield return new WaitForEndOfFrame();
    }
    
    private IEnumerator PauseGame() {
        // Stops this component's other coroutines, including a resume countdown still waiting, so
        // that countdown cannot undo the pause.
        StopAllCoroutines();
        if (resumeCountdownText.gameObject.activeSelf) {
            resumeCountdownText.gameObject.SetActive(false);
            resumeCountdownText.text = "3";
        }
        Debug.Log("Pausing the game.");
        gameRunning = false;
        gamePaused = true;
        yield return new WaitForEndOfFrame();
    }
    
    private IEnumerator ResumeGame(bool countdown) {
        // The 2 s countdown appears only when resuming a stopped game and only when the caller
        // asks for it.
        if (countdown && !gameRunning) {
            resumeCountdownText.gameObject.SetActive(true);
            yield return new WaitForSeconds(2f);
        }

        Debug.Log("Resuming the game.");
        gameRunning = true;
        gamePaused = false;
        yield return new WaitForEndOfFrame();
    }
    
    private IEnumerator RestartGame() {
        Debug.Log("Restarting the game.");
        gamePaused = false;
        
        player.resetPlayer();
        level.resetLevel();
        levelPercentage.resetLevelPercentage();
        
        for (int i = 0; i < collectibles.Length; i++) {
            collectibles[i].GetComponent<CollectablePickup>().resetCollectable();
        }
        
        // Calling start() runs StartGame again, so the tutorial check and the attempt count
        // repeat.
        start();
        yield return new WaitForEndOfFrame();
    }

    private IEnumerator EndGame() {
        // gameRunning goes false first, so scenery movement and spawning stop before the popup
        // appears.
        gameRunning = false;
        StartCoroutine(levelComplete.completeLevel());
        yield return new WaitForEndOfFrame();
    }
}
