/*
 * Runs the main menu. Start wires each button to a handler that plays the click sound and then
 * switches menus, opens a store link or starts the remove-ads purchase; it may also show the
 * rate-me popup. Level buttons are collected from the level-select menu the first time they are
 * used, and each is initialized with this menu. Update handles the back key: one press shows a
 * warning, and a second press within two seconds quits.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;

public class UIStartMenu : MonoBehaviour {
	[Header("References")]
	public GameObject levelSelectMenu;
	public GameObject exitNotification;
	public GameObject settingsMenu;
	public UIRateMePopup ratemePopup;
	public UILockedPopup lockedLevelPopup;
	public UIRewardVideoPopup rewardVideoPopup;

	[Header("Buttons")]
	public Button btnPlay;
	public Button btnLike;
	public Button btnRemoveAds;
	public Button btnSettings;
	public Button btnRateUs;
	public Button btnMoreGames;
	public Button btnLevelsBack;

	private UILevelButton[] m_btnLevels = null;
	/// <summary>
	/// Collected on first access with inactive children included, because Awake hides
	/// levelSelectMenu; Init(this) runs once for each button.
	/// </summary>
	public UILevelButton[] btnLevels {
		get {
			if (m_btnLevels == null)
			{
				m_btnLevels = levelSelectMenu.GetComponentsInChildren<UILevelButton>(true);
				for (int i = 0; i < m_btnLevels.Length; i++)
				{
					m_btnLevels[i].Init(this);
				}
			}
			return m_btnLevels;
		}
	}

	private int androidBackButtonClickCount;
	private Scene m_scene;

	void Awake() {
		levelSelectMenu.SetActive(false);
	}

	void Start() {
        // ADD BUTTON LISTENERS
        btnPlay.onClick.AddListener(mainMenuToLevelSelect);
		btnLike.onClick.AddListener(mainMenuToFacebook);
		btnRemoveAds.onClick.AddListener(BuyRemoveAds);
		btnRateUs.onClick.AddListener(mainMenuToRateUs);
		btnMoreGames.onClick.AddListener(mainMenuToMoreGames);
		btnLevelsBack.onClick.AddListener(levelSelectToMainMenu);
		btnSettings.onClick.AddListener(openSettingsMenu);
		UserProgress userProgress = DataLoader.Instance.UserProgress;
		// The rate-me popup shows only when progress exists, the game is unrated, the current
		// level is France or Japan, and Japan is unlocked.
		if (userProgress != null && !userProgress.GameIsRated) {
			var isJapanUnlocked = userProgress.isLevelUnlocked(eLevelType.JapanLevel);
			if (userProgress.LevelCurrent.Type == eLevelType.FranceLevel || userProgress.LevelCurrent.Type == eLevelType.JapanLevel) {
				if (isJapanUnlocked) {
					ratemePopup.Show();
				}
			}
		}
		m_scene = SceneManager.GetActiveScene();
	}
	void Update() {
		// The first Escape press on the main menu scene shows the exit notification; a second
		// press before the countdown resets the count quits the app.
		if (m_scene.buildIndex == (int)eSceneType.MainMenu && Input.GetKeyUp(KeyCode.Escape)) {
			androidBackButtonClickCount++;
			
			if (androidBackButtonClickCount == 1) {
					exitNotification.SetActive(true);
					StartCoroutine(exitNotificationCountdown());
			} else {
				Application.Quit();
			}
		}
	}

	/// <summary>
	/// Resetting the count here means that two presses more than two seconds apart never quit.
	/// </summary>
	IEnumerator exitNotificationCountdown() {
		yield return new WaitForSeconds(2);
		exitNotification.SetActive(false);
		androidBackButtonClickCount = 0;
	}
	void openSettingsMenu() {
		AudioManager.playSoundEffect(AudioManager.buttonClickSFX);
		settingsMenu.SetActive(true);
	}
	void BuyRemoveAds() {
		// The remove-ads button is hidden only when the purchase callback reports success; on
		// failure it stays visible.
		InAppManager.Instance.BuyProductID(eInAppType.RemoveAds, (success) => {
			if (success) {
				btnRemoveAds.gameObject.SetActive(false);
			}
		});
	}

	public void mainMenuToLevelSelect() {
		AudioManager.playSoundEffect(AudioManager.buttonClickSFX);
		GameManager.Instance.mainMenuToLevelSelect();
		AnalyticsManager.Instance.EventFire(new ButtonClickEvent { Type = eButtonType.Play });
	}

	public void mainMenuToFacebook() {
		AudioManager.playSoundEffect(AudioManager.buttonClickSFX);
		Application.OpenURL(DataLoader.Instance.GarlevanData.StoreAppURL);
		AnalyticsManager.Instance.EventFire(new ButtonClickEvent { Type = eButtonType.Like });
	}

	public void mainMenuToRateUs() {
		AudioManager.playSoundEffect(AudioManager.buttonClickSFX);
		Application.OpenURL(DataLoader.Instance.GarlevanData.StoreAppURL);
		AnalyticsManager.Instance.EventFire(new ButtonClickEvent { Type = eButtonType.RateUs });
	}

	public void mainMenuToMoreGames() {
		AudioManager.playSoundEffect(AudioManager.buttonClickSFX);
		Application.OpenURL(DataLoader.Instance.GarlevanData.StoreDevURL);
		AnalyticsManager.Instance.EventFire(new ButtonClickEvent { Type = eButtonType.MoreGames });
	}

	public void levelSelectToMainMenu() {
		AudioManager.playSoundEffect(AudioManager.buttonClickSFX);
		GameManager.Instance.levelSelectToMainMenu();
	}
}
