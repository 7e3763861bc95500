/*
 * Drives one level-select button. It wires the click to load the matching scene, then reads user
 * progress to show completion, collectibles and lock state. For a locked level, the click gets a
 * lock sound. Japan can become unlockable through collectibles from the previous level, and Italy
 * and Britain through an in-app purchase. An unlocked France level opens a reward-video popup
 * instead of loading the scene. Init must supply the start menu before any popup path runs.
 * Unlocking saves progress and asks GameManager to refresh the whole level-select menu.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class UILevelButton : MonoBehaviour
{
    public eLevelType LevelType;
    public UIInfoButton btnInfo;
    public Image levelLock;
    public Text levelPercentageText;
    public Text collectiblesText;

    /// <summary>
    /// Set by updateLevelSelectUI and later read by enableLockedPopup for the popup message.
    /// </summary>
    private int collectiblesToUnlockLevel;
    private Button m_levelButton;
    private DataLoader m_dataLoader;
    private UIStartMenu m_startMenu;

    private void Awake()
    {
        if (m_dataLoader == null)
        {
            m_dataLoader = Singleton<DataLoader>.Instance;
        }

        m_levelButton = GetComponent<Button>();
        // The info button gets the level type here, before any refresh reads its stats.
        btnInfo.Init(LevelType);
    }

    public void Init(UIStartMenu startMenu)
    {
        m_startMenu = startMenu;
    }

    /// <summary>
    /// Sets the default behaviour of loading this level's scene, which updateLevelSelectUI may then
    /// replace with lock, unlock or reward-video handling.
    /// </summary>
    public void updateUI(GameManager mngr)
    {
        m_levelButton.onClick.RemoveAllListeners();
        m_levelButton.onClick.AddListener(() =>
        {
            AudioManager.playSoundEffect(AudioManager.buttonClickSFX);
            // The scene transition coroutine runs on this button's MonoBehaviour, and the scene
            // enum is passed as its int value.
            StartCoroutine(mngr.sceneTransition((int) GetScene()));
            Singleton<AnalyticsManager>.Instance.EventFire(new ButtonClickEvent()
            {
                Type = GetButtonType()
            });
        });
        updateLevelSelectUI();
    }

    private void updateLevelSelectUI()
    {
        if (m_dataLoader == null)
        {
            m_dataLoader = Singleton<DataLoader>.Instance;
        }


        var collectibles = m_dataLoader.UserProgress.getCollectibles(LevelType);
        var levelPercentage = m_dataLoader.UserProgress.getLevelCompletion(LevelType);
        var levelUnlocked = m_dataLoader.UserProgress.isLevelUnlocked(LevelType);
        collectiblesToUnlockLevel = m_dataLoader.UserProgress.getLevelUnlockRequirements(LevelType);

        btnInfo.updateLevelSelectUI();

        levelPercentageText.text = levelPercentage + " %";
        collectiblesText.text = collectibles + string.Empty;

        if (!levelUnlocked)
        {
            // This drops the scene-loading listener from updateUI, so a locked button never starts
            // the level.
            m_levelButton.onClick.RemoveAllListeners();
            GetComponent<Image>().color = m_levelButton.colors.disabledColor;
            m_levelButton.onClick.AddListener(() =>
            {
                AudioManager.playSoundEffect(AudioManager.levelLockSFX);
            });
            levelLock.gameObject.SetActive(true);
            // Japan unlocks once the previous level's collectibles reach the requirement. For
            // example, with a requirement of 30, a count of 25 shows the locked popup, while 30
            // makes the button unlockable. The level is still only unlocked when the player then
            // taps it.
            if (LevelType == eLevelType.JapanLevel)
            {
                if (m_dataLoader.UserProgress.getPreviousLevelCollectibles(LevelType) < collectiblesToUnlockLevel)
                {
                    m_levelButton.onClick.AddListener(enableLockedPopup);
                }
                else
                {
                    UnlockButton();
                }
            }
            else if (LevelType == eLevelType.ItalyLevel || LevelType == eLevelType.BritainLevel)
            {
                // If the purchase is already owned but the level is not yet unlocked, the button
                // is offered for unlocking instead of for purchase.
                if (Singleton<InAppManager>.Instance.IsInAppPurchased(GetInAppLevel()))
                {
                    UnlockButton();
                }
                else
                {
                    m_levelButton.onClick.AddListener(enableLockedPopup);
                }
            }
        }
        else
        {
            GetComponent<Image>().color = m_levelButton.colors.normalColor;
            if (LevelType == eLevelType.FranceLevel)
            {
                // France, even when unlocked, swaps scene loading for the reward-video popup and
                // keeps its lock icon visible.
                m_levelButton.onClick.RemoveAllListeners();
                m_levelButton.onClick.AddListener(enableRewardVideoPopup);
                if (levelLock != null)
                {
                    levelLock.gameObject.SetActive(true);
                }
            }
            else
            {
                if (levelLock != null)
                {
                    levelLock.gameObject.SetActive(false);
                }
            }
        }
    }

    private void enableRewardVideoPopup()
    {
        AudioManager.playSoundEffect(AudioManager.buttonClickSFX);
        m_startMenu.rewardVideoPopup.Show();
    }

    /// <summary>
    /// Puts the button into an unlockable state: both the lock and button animators get the
    /// "Unlockable" trigger. All listeners, including the lock sound and popup, are replaced so the
    /// next tap performs the real unlock.
    /// </summary>
    private void UnlockButton()
    {
        var unlockabaleAnimHash = Animator.StringToHash("Unlockable");
        levelLock.GetComponent<Animator>().SetTrigger(unlockabaleAnimHash);
        m_levelButton.animator.SetTrigger(unlockabaleAnimHash);
        m_levelButton.onClick.RemoveAllListeners();
        m_levelButton.onClick.AddListener(() =>
        {
            AudioManager.playSoundEffect(AudioManager.buttonClickSFX);
            unlockLevelAnim();
            Singleton<AnalyticsManager>.Instance.EventFire(new LevelButtonClickEvent
            {
                ClickType = eButtonType.LevelUnlocked,
                LevelType = LevelType
            });
        });
    }
    
    /// <summary>
    /// Plays the unlock animations and clears listeners so the button does nothing until refreshed.
    /// It then marks the level unlocked, saves, and has GameManager refresh the menu, which
    /// rebuilds this button's listeners.
    /// </summary>
    public void unlockLevelAnim()
    {
        var unlockAnimHash = Animator.StringToHash("Unlock");
        levelLock.GetComponent<Animator>().SetTrigger(unlockAnimHash);
        GetComponent<Image>().color = m_levelButton.colors.normalColor;
        m_levelButton.animator.SetTrigger(unlockAnimHash);
        m_levelButton.onClick.RemoveAllListeners();
        if (m_dataLoader == null)
        {
            m_dataLoader = Singleton<DataLoader>.Instance;
        }
        m_dataLoader.UserProgress.unlockLevel(LevelType);
        m_dataLoader.SaveUserProgress();
        Singleton<GameManager>.Instance.updateUILevelSelectMenu();
        AudioManager.playSoundEffect(AudioManager.levelUnlockSFX);
    }

    /// <summary>
    /// Relies on collectiblesToUnlockLevel having been set by an earlier updateLevelSelectUI run.
    /// </summary>
    public void enableLockedPopup()
    {
        if (m_dataLoader == null)
        {
            m_dataLoader = Singleton<DataLoader>.Instance;
        }

        var text = string.Empty;
        if (LevelType == eLevelType.JapanLevel)
        {
            var prevLevel = m_dataLoader.UserProgress.getPrevLevel(LevelType);
            // The localized template receives the requirement with the previous level's
            // collectable name, the current previous-level count, and the requirement again.
            text = string.Format(Localizator.Get("popup_level_locked_standart"),
                string.Format("{0} {1}", collectiblesToUnlockLevel, Localizator.Get(prevLevel.CollectableNameID)),
                m_dataLoader.UserProgress.getPreviousLevelCollectibles(LevelType), collectiblesToUnlockLevel);

            // No callback is passed, so OK only closes the popup.
            m_startMenu.lockedLevelPopup.Show(Localizator.Get("btn_ok"), text, null);
        }
        else if (LevelType == eLevelType.BritainLevel || LevelType == eLevelType.ItalyLevel)
        {
            text = Localizator.Get("popup_level_locked_purchase");
            m_startMenu.lockedLevelPopup.Show(Localizator.Get("btn_buy"), text, BuyLevel);
        }
        
        // The locked-click event is fired for every level type, even those for which no popup
        // branch matched.
        Singleton<AnalyticsManager>.Instance.EventFire(new LevelButtonClickEvent
        {
            ClickType = eButtonType.LevelLocked,
            LevelType = LevelType
        });
    }

    private void BuyLevel()
    {
        // Only a successful purchase moves the button to the unlockable state; a failed one leaves
        // the locked popup path in place.
        Singleton<InAppManager>.Instance.BuyProductID(GetInAppLevel(), success =>
        {
            if (success)
            {
                UnlockButton();
            }
        });
    }

    /// <summary>
    /// Britain maps to LevelBritain, Italy to LevelItaly, and any other level to None.
    /// </summary>
    private eInAppType GetInAppLevel()
    {
        return LevelType == eLevelType.BritainLevel ? eInAppType.LevelBritain :
            LevelType == eLevelType.ItalyLevel ? eInAppType.LevelItaly : eInAppType.None;
    }

    private eSceneType GetScene()
    {
        switch (LevelType)
        {
            case eLevelType.EgyptLevel:
                return eSceneType.EgyptLevel;
            case eLevelType.BritainLevel:
                return eSceneType.BritainLevel;
            case eLevelType.FranceLevel:
                return eSceneType.FranceLevel;
            case eLevelType.ItalyLevel:
                return eSceneType.ItalyLevel;
            case eLevelType.JapanLevel:
                return eSceneType.JapanLevel;
            default:
                // An unlisted level type sends the player to the main menu scene.
                return eSceneType.MainMenu;
        }
    }

    private eButtonType GetButtonType()
    {
        switch (LevelType)
        {
            case eLevelType.BritainLevel:
                    return eButtonType.StartBritainLevel;
            case eLevelType.EgyptLevel:
                    return eButtonType.StartEgyptLevel;
            case eLevelType.FranceLevel:
                    return eButtonType.StartFranceLevel;
            case eLevelType.ItalyLevel:
                    return eButtonType.StartItalyLevel;
            case eLevelType.JapanLevel:
                    return eButtonType.StartJapanLevel;
            default:
                    // An unlisted level type is reported as an Egypt start.
                    return eButtonType.StartEgyptLevel;
        }
    }
}
