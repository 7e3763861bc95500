/*
 * Shows a one-time, two-part control hint when a level starts: the left side for 3.5 s, then the
 * right side for 3.5 s, holding LevelControl paused throughout. The saved Tutorial flag keeps it
 * from running again.
 */
using System.Collections;
using UnityEngine;

public class TutorialManager : MonoBehaviour
{
    public GameObject leftTutorialBG;
    public GameObject leftTutorialIndicator;

    public GameObject rightTutorialBG;
    public GameObject rightTutorialIndicator;

    public void startTutorial() {
        // GetInt returns 0 when the key was never saved, so new players see the tutorial.
        if (PlayerPrefs.GetInt("Tutorial") == 0) {
            StartCoroutine(tutorial());
        }
    }

    private IEnumerator tutorial() {
        // Both flags are set before the first yield, so StartGame's wait loop sees the pause on
        // its very first check.
        LevelControl.gamePaused    = true;
        tutorialActive             = true;

        yield return new WaitForEndOfFrame();

        leftTutorialBG.SetActive(true);
        leftTutorialIndicator.SetActive(true);

        yield return new WaitForSeconds(3.5f);

        leftTutorialBG.SetActive(false);
        leftTutorialIndicator.SetActive(false);

        rightTutorialBG.SetActive(true);
        rightTutorialIndicator.SetActive(true);

        yield return new WaitForSeconds(3.5f);

        rightTutorialBG.SetActive(false);
        rightTutorialIndicator.SetActive(false);

        // The flag is saved only after both parts have shown.
        PlayerPrefs.SetInt("Tutorial", 1);
        LevelControl.gamePaused = false;
        tutorialActive = false;
    }

    public static bool tutorialActive = false;
}
