/*
 * The in-level pause popup. Start wires its resume, restart and main-menu buttons, and Show only
 * activates it, leaving background handling to the base popup class.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPauseMenu : UIPopupManager
{
	public Button btnResume;
	public Button btnRestart;
	public Button btnMainMenu;

	private void Start()
	{
		var gm = Singleton<GameManager>.Instance;
		btnMainMenu.onClick.AddListener(() =>
		{
			AudioManager.playSoundEffect(AudioManager.buttonClickSFX);
			// Going back to the main menu also logs the level being left, read from
			// LevelControl.currentLevel.
			gm.startMainMenuLevel(gm.mainMenuToLevelSelect);
			Singleton<AnalyticsManager>.Instance.EventFire(new BackToMainClickEvent()
			{
				Type = eButtonType.BackToMain,
				Level = LevelControl.currentLevel
			});
		});
		btnResume.onClick.AddListener(() =>
		{
			AudioManager.playSoundEffect(AudioManager.buttonClickSFX);
			// Resume and restart act on LevelControl before the popup starts fading out.
			Singleton<LevelControl>.Instance.resume(true);
			startFadeOutPopup();
		});
		btnRestart.onClick.AddListener(() =>
		{
			AudioManager.playSoundEffect(AudioManager.buttonClickSFX);
			Singleton<LevelControl>.Instance.restart();
			startFadeOutPopup();
		});
	}

	public void Show()
	{
		gameObject.SetActive(true);
	}
}
