/*
 * Holds every game audio source in static fields, so any script can play music or effects without
 * a reference to this component. Awake fills those fields from the AudioSource components on two
 * child objects. Start reads the saved on/off preferences, and the static play methods check those
 * flags before playing. The fade coroutines change the global listener volume, and since these
 * statics own no MonoBehaviour, some other component has to start them.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AudioManager : MonoBehaviour
{
    public GameObject audioBackground;
    public GameObject audioEffects;

    public static bool backgroundMusicEnabled;
    public static bool soundEffectsEnabled;

    // Background Music
    public static AudioSource introMusic;
    public static AudioSource menuMusic;
    public static AudioSource egyptBGMusic;
    public static AudioSource japanBGMusic;
    public static AudioSource franceBGMusic;
    public static AudioSource italyBGMusic;
    public static AudioSource britainBGMusic;

    //Sound Effects
    public static AudioSource playerDeathSFX;
    public static AudioSource playerTeleportSFX;
    public static AudioSource newHighscoreSFX;
    public static AudioSource levelCompleteSFX;
    public static AudioSource levelUnlockSFX;
    public static AudioSource levelLockSFX;
    public static AudioSource buttonClickSFX;
    public static AudioSource collectiblePickupSFX;
    public static AudioSource notificationSFX;

    private void Awake()
    {
        // The mapping goes by component order on the object: the background object needs at least
        // seven AudioSources in the order assigned below, or the indexing throws.
        AudioSource[] backgroundSources = audioBackground.GetComponents<AudioSource>();
        introMusic        = backgroundSources[0];
        menuMusic         = backgroundSources[1];
        egyptBGMusic      = backgroundSources[2];
        japanBGMusic      = backgroundSources[3];
        franceBGMusic     = backgroundSources[4];
        italyBGMusic      = backgroundSources[5];
        britainBGMusic    = backgroundSources[6];

        // The same rule holds for effects: eight sources, where the order of the effects object's
        // component list decides which clip each field plays.
        AudioSource[] soundEffectsSources = audioEffects.GetComponents<AudioSource>();
        playerDeathSFX       = soundEffectsSources[0];
        playerTeleportSFX    = soundEffectsSources[1];
        levelCompleteSFX     = soundEffectsSources[2];
        levelUnlockSFX       = soundEffectsSources[3];
        levelLockSFX         = soundEffectsSources[4];
        buttonClickSFX       = soundEffectsSources[5];
        collectiblePickupSFX = soundEffectsSources[6];
        notificationSFX = soundEffectsSources[7];
    }

    private void Start()
    {
        // GetInt returns 0 for a missing key, so a player with no saved setting gets music; only a
        // stored value other than 0 or 1 turns it off.
        if (PlayerPrefs.GetInt("Music") == 0 || PlayerPrefs.GetInt("Music") == 1){
            backgroundMusicEnabled = true;
        } else {
            backgroundMusicEnabled = false;
        }
        if (PlayerPrefs.GetInt("Effects") == 0 || PlayerPrefs.GetInt("Effects") == 1) {
            soundEffectsEnabled = true;
        } else {
            soundEffectsEnabled = false;
        }
    }

    public static void playIntroMusic() {
        if (backgroundMusicEnabled) {
            introMusic.Play();
        }
    }

    /// <summary>
    /// Plays only the track matching the scene's build index; an index matching none of the listed
    /// scenes, such as the loading scene, plays nothing.
    /// </summary>
    public static void playLevelBGMusic(int sceneIndex) {
        if (backgroundMusicEnabled) {
            if (sceneIndex == (int)eSceneType.MainMenu) {
                menuMusic.Play();
            } else if (sceneIndex == (int)eSceneType.EgyptLevel) {
                egyptBGMusic.Play();
            } else if (sceneIndex == (int)eSceneType.JapanLevel) {
                japanBGMusic.Play();
            } else if (sceneIndex == (int)eSceneType.FranceLevel) {
                franceBGMusic.Play();
            } else if (sceneIndex == (int)eSceneType.ItalyLevel) {
                italyBGMusic.Play();
            } else if (sceneIndex == (int)eSceneType.BritainLevel) {
                britainBGMusic.Play();
            }
        }
    }

    public static void stopLevelBGMusic(int sceneIndex) {
        // The menu case also stops the intro track if it is still sounding, and it stands apart
        // from the level chain below.
        if (sceneIndex == (int)eSceneType.MainMenu) {
            menuMusic.Stop();
            if (introMusic.isPlaying) {
                introMusic.Stop();
            }
        }
        if (sceneIndex == (int)eSceneType.EgyptLevel) {
            egyptBGMusic.Stop();
        } else if (sceneIndex == (int)eSceneType.JapanLevel) {
            japanBGMusic.Stop();
        } else if (sceneIndex == (int)eSceneType.FranceLevel) {
            franceBGMusic.Stop();
        } else if (sceneIndex == (int)eSceneType.ItalyLevel) {
            italyBGMusic.Stop();
        } else if (sceneIndex == (int)eSceneType.BritainLevel) {
            britainBGMusic.Stop();
        }
    }

    public static void playSoundEffect(AudioSource sound) {
        if (soundEffectsEnabled) {
            sound.Play();
        }
    }

    /// <summary>
    /// Sets AudioListener.volume, which scales every source at once. Lerp clamps its fraction, so
    /// the last step lands exactly on 0: with a duration of 0.5 and 0.1-second frames, the volume
    /// goes 0.8, 0.6, and so on, then 0.
    /// </summary>
    public static IEnumerator fadeOutVolume(float duration) {
        float elapsedTime = 0f;
        while (elapsedTime <= duration) {
            elapsedTime += Time.deltaTime;
            AudioListener.volume = Mathf.Lerp(1f, 0f, elapsedTime / duration);
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Mirror of fadeOutVolume, rising from 0 to 1; it is needed after a fade-out, since the
    /// listener volume otherwise stays at 0.
    /// </summary>
    public static IEnumerator fadeInVolume(float duration) {
        float elapsedTime = 0f;
        while (elapsedTime <= duration) {
            elapsedTime += Time.deltaTime;
            AudioListener.volume = Mathf.Lerp(0f, 1f, elapsedTime / duration);
            yield return new WaitForEndOfFrame();
        }
    }
}
