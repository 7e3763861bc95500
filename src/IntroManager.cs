/*
 * Runs the main menu's intro. On first arrival it triggers the intro animation, shows a skip
 * button and plays the intro music; otherwise it fades the menu straight in and plays the menu
 * music. Skipping speeds the animation up rather than cutting it off.
 */
using UnityEngine;
using UnityEngine.UI;

public class IntroManager : MonoBehaviour
{
    public static bool playIntro = true;

    public Button skipIntroButton;
    private FadeOutMenu fader;
    private Animator    anim;
    private int         introAnimHash = Animator.StringToHash("PlayIntro");

    private void Awake() {
        anim = GetComponent<Animator>();
        fader = GameObject.FindGameObjectWithTag("LevelScripts").GetComponent<FadeOutMenu>();
        anim.speed = 1.0f;
    }

    private void Start() {
        if (playIntro) {
            anim.SetTrigger(introAnimHash);
            skipIntroButton.gameObject.SetActive(true);
            skipIntroButton.onClick.AddListener(OnClickSkipIntro);
            AudioManager.playIntroMusic();
        }
        else {
            fader.fadeMenu();
            playMenuMusic();
        }
    }

    private void OnClickSkipIntro() {
        // Ten times normal speed rushes through the rest of the intro instead of jumping to its
        // end.
        anim.speed = 10f;
        AudioManager.playSoundEffect(AudioManager.buttonClickSFX);
        AnalyticsManager.Instance.EventFire(new ButtonClickEvent() { Type = eButtonType.SkipIntro });
    }

    private System.Collections.IEnumerator fadeSkipIntroButton()
    {
        // Listeners are removed first, so clicks during the 0.2 s fade do nothing; the image then
        // fades from white to clear before the button is hidden.
        skipIntroButton.onClick.RemoveAllListeners();
        Image buttonColor = skipIntroButton.GetComponent<Image>();
        float elapsedTime = 0f;
        float duration = 0.2f;
        while (elapsedTime <= duration) {
            elapsedTime += Time.deltaTime;
            buttonColor.color = Color.Lerp(Color.white, Color.clear, elapsedTime/duration);
            yield return new WaitForEndOfFrame();
        }
        skipIntroButton.gameObject.SetActive(false);
    }

    public void disableSkipIntroButton() {
        StartCoroutine(fadeSkipIntroButton());
    }

    public void fadeMenu() {
        fader.fadeMenu();
    }

    public void playMenuMusic() {
        AudioManager.playLevelBGMusic((int)eSceneType.MainMenu);
    }
}
