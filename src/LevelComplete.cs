/*
 * Runs the end-of-level sequence. It silences the level track, plays the completion sound, records
 * analytics and saves progress including this run's pickups. It then shows a popup whose counters
 * tick up one pickup at a time, and finally resets the shared pickup total.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelComplete : MonoBehaviour
{
    public GameObject levelCompletePopup;
    public Text       levelAttempts;

    public Text       collectiblesCountText;
    public Text       collectiblesCollectedPopupText;
    public Text       totalCollectiblesText;

    private DataLoader m_dataLoader;

    public IEnumerator completeLevel()
    {
        if (m_dataLoader == null)
        {
            m_dataLoader = Singleton<DataLoader>.Instance;
        }

        // Read before saving, so the popup can count up from the old total.
        int previousCollectibles = m_dataLoader.UserProgress.getCollectibles(LevelControl.currentLevel);
        AudioManager.stopLevelBGMusic(SceneManager.GetActiveScene().buildIndex);
        // The 0.1 s gap lets the stopped track fall silent before the completion sound starts.
        yield return new WaitForSeconds(0.1f);
        AudioManager.playSoundEffect(AudioManager.levelCompleteSFX);

        AnalyticsManager.Instance.EventFire(new LevelCompleteEvent() {
                        Level = LevelControl.currentLevel,
                        Attempts = m_dataLoader.UserProgress.getAttempts(LevelControl.currentLevel),
                        PickUpItems = CollectablePickup.totalCollected });

        m_dataLoader.UserProgress.increaseLevelCompletion();
        m_dataLoader.UserProgress.increaseCollectibles(CollectablePickup.totalCollected);
        m_dataLoader.SaveUserProgress();

        totalCollectiblesText.text = string.Empty + previousCollectibles;
        levelAttempts.text = string.Empty + m_dataLoader.UserProgress.getAttempts(LevelControl.currentLevel);
        levelCompletePopup.SetActive(true);
        int count = 1;
        int total = CollectablePickup.totalCollected - 1;
        // Counts the remaining pickups down and the collected ones up. With 3 pickups and 10
        // before, the texts go 2/1/11, then 1/2/12, then 0/3/13, 0.075 s apart. With no pickups
        // the loop is skipped and the old total stays shown.
        while (total >= 0) {
            collectiblesCountText.text = string.Empty + total;
            collectiblesCollectedPopupText.text = string.Empty + count;
            totalCollectiblesText.text = string.Empty + (previousCollectibles + count);
            count++;
            total--;
            yield return new WaitForSeconds(0.075f);
        }
        CollectablePickup.totalCollected = 0;
    }
}
