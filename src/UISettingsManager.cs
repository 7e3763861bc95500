/*
 * Runs the music and sound-effect toggles on the settings panel. Each setting has an on button and
 * an off button, and only one of the pair is visible at a time. Clicking the visible button plays
 * a click sound, flips the AudioManager flag, saves it to PlayerPrefs, and runs a coroutine that
 * shrinks that button and grows its partner. Start sets which buttons are visible from the current
 * AudioManager flags.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class UISettingsManager : MonoBehaviour {

	public Button bgMusicOn, bgMusicOff;
	public Button sfxOn, sfxOff;

	/// <summary>
	/// Each button is named for the state it displays, so clicking an off button turns its setting
	/// on and clicking an on button turns it off.
	/// </summary>
	void Awake() {
		bgMusicOff.onClick.AddListener(delegate {
			AudioManager.playSoundEffect(AudioManager.buttonClickSFX);
			enableBackgroundMusic();
		});
		bgMusicOn.onClick.AddListener(delegate {
			AudioManager.playSoundEffect(AudioManager.buttonClickSFX);
			disableBackgroundMusic();
		});
		sfxOff.onClick.AddListener(delegate {
			AudioManager.playSoundEffect(AudioManager.buttonClickSFX);
			enableSoundEffects();
		});
		sfxOn.onClick.AddListener(delegate {
			AudioManager.playSoundEffect(AudioManager.buttonClickSFX);
			disableSoundEffects();
		});
	}
		
	void Start() {
		updateButtons();
	}
		
	public void enableBackgroundMusic() {
		// Stored as 1 for on and -1 for off, under the same keys that the disable methods write.
		PlayerPrefs.SetInt("Music", 1);
		AudioManager.backgroundMusicEnabled = true;
		AudioManager.playLevelBGMusic((int)eSceneType.MainMenu);
		StartCoroutine(playButtonAnimation(bgMusicOff, bgMusicOn));
	}

	public void disableBackgroundMusic() {
		PlayerPrefs.SetInt("Music", -1);
		AudioManager.backgroundMusicEnabled = false;
		AudioManager.stopLevelBGMusic((int)eSceneType.MainMenu);
		StartCoroutine(playButtonAnimation(bgMusicOn, bgMusicOff));
	}

	public void enableSoundEffects() {
		PlayerPrefs.SetInt("Effects", 1);
		AudioManager.soundEffectsEnabled = true;
		StartCoroutine(playButtonAnimation(sfxOff, sfxOn));
	}

	public void disableSoundEffects() {
		PlayerPrefs.SetInt("Effects", -1);
		AudioManager.soundEffectsEnabled = false;
		StartCoroutine(playButtonAnimation(sfxOn, sfxOff));
	}

	/// <summary>
	/// Runs two phases of 0.1 s each: it scales disabledButton from full size to zero, swaps which
	/// button is active, then scales enabledButton back up. At 60 fps, deltaTime is about 0.0167,
	/// so each phase takes about seven frames; Lerp clamps the last t above 1.
	/// </summary>
	IEnumerator playButtonAnimation(Button disabledButton, Button enabledButton) {
		float currentTime = 0.0f;
		float duration = 0.1f;
		while (currentTime <= duration) {
			currentTime += Time.deltaTime;
			disabledButton.transform.localScale = Vector3.Lerp(Vector3.one, Vector3.zero, currentTime / duration);
			yield return new WaitForEndOfFrame();
		}
		disabledButton.gameObject.SetActive(false);
		enabledButton.gameObject.SetActive(true);
		currentTime = 0.0f;
		while (currentTime <= duration) {
			currentTime += Time.deltaTime;
			enabledButton.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, currentTime / duration);
			yield return new WaitForEndOfFrame();
		}
	}

	/// <summary>
	/// The on button shows when its flag is true and the off button when it is false.
	/// </summary>
	public void updateButtons() {
		bgMusicOn.gameObject.SetActive(AudioManager.backgroundMusicEnabled);
		bgMusicOff.gameObject.SetActive(!AudioManager.backgroundMusicEnabled);
		sfxOff.gameObject.SetActive(!AudioManager.soundEffectsEnabled);
		sfxOn.gameObject.SetActive(AudioManager.soundEffectsEnabled);
	}

}
