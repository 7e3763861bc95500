/*
 * Persistent controller for scene and menu transitions. sceneTransition fades the sound and screen
 * out, stops the current scene's music and loads the target. OnLevelWasLoaded then fades both back
 * in, and either caches the start menu in the main menu or starts level music. It also runs a
 * one-shot callback queued by startMainMenuLevel. Panel swaps inside the main menu use a shorter
 * fade around the switch.
 */
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : Singleton<GameManager> {

    public delegate void CallbackAfterTransition();
    private static bool changingScene = false;
    public CallbackAfterTransition callbackAfterSceneTransition;

    private UILevelButton[] m_levelButtons;

    private Fading screenFader;
    private ShareManager shareManager;

    private UIStartMenu m_startMenu;

    private float menuFadeSpeed = 5f;
    private float sceneFadeSpeed = 1f;
    private float menuFadeTime = 0.30f;
    private float sceneFadeTime = 0.5f;
    private float loadingScreenDuration = 2f;

    private void Awake() {
        screenFader = GetComponent<Fading>();
        shareManager = GetComponent<ShareManager>();

        GameObject[] objects = GameObject.FindGameObjectsWithTag("GameManager");
        // When more than one tagged GameManager exists, the first one found is destroyed.
        if (objects.Length > 1) {
            Destroy(objects[0]);
        }
    }

    private void Start() {
        // Only the loading scene schedules the automatic move to the main menu, 2 s later.
        if (SceneManager.GetActiveScene().buildIndex == (int)eSceneType.LoadScene) {
            StartCoroutine(loadingScreenTransition());
        }
    }

    private void Update() {
        // Delete save data - used for testing purposes only, so development builds alone take it.
        if (Debug.isDebugBuild && Input.GetKeyUp(KeyCode.T)) {
            PlayerPrefs.DeleteAll();
        }
    }

    private void OnLevelWasLoaded(int sceneIndex) {
        StartCoroutine(AudioManager.fadeInVolume(sceneFadeTime));

        // The loading scene is the one scene that skips the screen fade-in.
        if (sceneIndex != (int)eSceneType.LoadScene) {
            screenFader.BeginFade(-1, sceneFadeSpeed);
        }

        if (sceneIndex == (int)eSceneType.MainMenu) {
            m_startMenu = FindObjectOfType<UIStartMenu>();
            m_levelButtons = m_startMenu.btnLevels;
        }
        else if (sceneIndex > (int)eSceneType.MainMenu) {
            AudioManager.playLevelBGMusic(sceneIndex);
        }

        // The callback runs once, after the new scene is loaded, and is then cleared so later
        // loads don't repeat it.
        if (callbackAfterSceneTransition != null) {
            callbackAfterSceneTransition();
            callbackAfterSceneTransition = null;
        }
    }
    
    public void mainMenuToLevelSelect() {
        StartCoroutine(menuTransition(m_startMenu.gameObject, m_startMenu.levelSelectMenu, updateUILevelSelectMenu));
    }

    public void levelSelectToMainMenu() {
        StartCoroutine(menuTransition(m_startMenu.levelSelectMenu, m_startMenu.gameObject));
    }

    private IEnumerator loadingScreenTransition() {
        yield return new WaitForSeconds(loadingScreenDuration);
        StartCoroutine(sceneTransition((int)eSceneType.MainMenu));
    }

    private IEnumerator menuTransition(GameObject inactiveMenu, GameObject activeMenu, CallbackAfterTransition callbackAfterTransition = null) {
        // Fades at speed 5 and swaps the panels at the midpoint, 0.15 s in, between the two fades.
        // The callback, such as refreshing the level buttons, runs before the fade back.
        screenFader.BeginFade(1, menuFadeSpeed);
        yield return new WaitForSeconds(menuFadeTime / 2f);
        inactiveMenu.SetActive(false);
        activeMenu.SetActive(true);
        if (callbackAfterTransition != null) {
            callbackAfterTransition();
        }
        yield return new WaitForSeconds(menuFadeTime / 2f);
        screenFader.BeginFade(-1, menuFadeSpeed);
    }

    public IEnumerator sceneTransition(int sceneIndex) {
        // The static flag drops calls made while a load is pending. It clears right after
        // LoadScene, whose load itself completes on a later frame.
        if (!changingScene) {
            changingScene = true;
            StartCoroutine(AudioManager.fadeOutVolume(sceneFadeTime));
            screenFader.BeginFade(1, sceneFadeSpeed);
            yield return new WaitForSeconds(sceneFadeTime);
            // Stops the outgoing scene's music after the 0.5 s wait, by which point the volume
            // fade has reached 0.
            AudioManager.stopLevelBGMusic(SceneManager.GetActiveScene().buildIndex);
            SceneManager.LoadScene(sceneIndex);
            changingScene = false;
        }
    }

    public void startMainMenuLevel(CallbackAfterTransition callback = null) {
        // Clearing playIntro makes the menu skip the intro on arrival.
        IntroManager.playIntro = false;
        StartCoroutine(sceneTransition((int)eSceneType.MainMenu));
        // Assigned after StartCoroutine but still in time, because the coroutine's first yield
        // delays the load by 0.5 s.
        callbackAfterSceneTransition = callback;
    }

    public void updateUILevelSelectMenu() {
        // m_levelButtons is set only when the main menu loads, so this needs that scene to be
        // active.
        for (int i = 0; i < m_levelButtons.Length; i++) {
            m_levelButtons[i].updateUI(this);
        }
    }
}
