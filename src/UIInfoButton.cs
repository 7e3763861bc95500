/*
 * Opens the stats popup for one level, showing attempts, jumps, teleports and completion read from
 * user progress. The level type comes from Init, and updateLevelSelectUI wires the click.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIInfoButton : MonoBehaviour
{
    public UIInfoStatsPopup infoStatsPopup;
    private Button m_infoButton;
    private eLevelType m_levelType;

    private void Awake()
    {
        m_infoButton = GetComponent<Button>();
    }

    /// <summary>
    /// UILevelButton calls this from its Awake with its own LevelType.
    /// </summary>
    public void Init(eLevelType lvl)
    {
        m_levelType = lvl;
    }

    public void updateLevelSelectUI()
    {
        // Clearing listeners first keeps repeated refreshes from stacking several click handlers.
        m_infoButton.onClick.RemoveAllListeners();
        m_infoButton.onClick.AddListener(() =>
        {
            AudioManager.playSoundEffect(AudioManager.buttonClickSFX);
            enableInfoPopup();
            Singleton<AnalyticsManager>.Instance.EventFire(new InfoLevelClickEvent
            {
                Type = eButtonType.InfoLevel,
                Level = m_levelType.ToString()
            });
        });
    }

    public void enableInfoPopup()
    {
        // The stats are read at click time, so the popup shows current progress rather than values
        // from the last refresh.
        DataLoader dataLoader = Singleton<DataLoader>.Instance;
        UserProgress userProgress = dataLoader.UserProgress;
        
        infoStatsPopup.Show(userProgress.getAttempts(m_levelType), userProgress.getJumps(m_levelType),
            userProgress.getTeleports(m_levelType), userProgress.getLevelCompletion(m_levelType));
    }
}
