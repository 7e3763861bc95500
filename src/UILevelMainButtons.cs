/*
 * Wires the in-level pause and level-complete buttons when the scene starts.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILevelMainButtons : MonoBehaviour
{
	public UIPauseMenu PausePopup;
	public Button btnPause;
	public Button btnLevelComplete;
	private LevelControl m_levelControl;

	private void Start()
	{
		// A LevelControl must sit on the same GameObject, since the pause handler calls it.
		m_levelControl = GetComponent<LevelControl>();
		var gm = Singleton<GameManager>.Instance;
		btnLevelComplete.onClick.AddListener(() =>
		{
			AudioManager.playSoundEffect(AudioManager.buttonClickSFX);
			// Leaving a completed level returns to the main menu, passing GameManager's
			// mainMenuToLevelSelect value.
			gm.startMainMenuLevel(gm.mainMenuToLevelSelect);
		});
		btnPause.onClick.AddListener(() =>
		{
			AudioManager.playSoundEffect(AudioManager.buttonClickSFX);
			// The popup is shown before the level is paused.
			PausePopup.Show();
			m_levelControl.pause();
		});
	}
}
