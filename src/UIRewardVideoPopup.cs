/*
 * Offers a reward video that, once watched, loads the France level. Show rewires the watch button
 * each time it opens.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIRewardVideoPopup : UIPopupManager
{
    public Button btnWatch;

    public void Show()
    {
        gameObject.SetActive(true);
        btnWatch.onClick.RemoveAllListeners();
        btnWatch.onClick.AddListener(ShowRewardVideo);
    }

    private void ShowRewardVideo()
    {
        AudioManager.playSoundEffect(AudioManager.buttonClickSFX);
        // The AdsManager callback decides the outcome: success starts the France scene transition
        // on this popup, and failure just closes the popup.
        Singleton<AdsManager>.Instance.ShowRewardVideo(success =>
        {
            if (success)
            {
                StartCoroutine(Singleton<GameManager>.Instance.sceneTransition((int) eSceneType.FranceLevel));
            }
            else
            {
                startFadeOutPopup();
            }

        });
    }
}
