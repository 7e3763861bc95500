/*
 * A reusable message popup whose single button label, text and action are set on each Show.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILockedPopup : UIPopupManager
{
    public Button btnOk;
    public Text lockedLevelPopupText;

    public void Show(string buttonText, string message, System.Action callback)
    {
        gameObject.SetActive(true);
        lockedLevelPopupText.text = message;
        btnOk.GetComponentInChildren<Text>().text = buttonText;
        // Rewiring on every Show keeps callbacks from earlier calls from also running.
        btnOk.onClick.RemoveAllListeners();
        btnOk.onClick.AddListener(() =>
        {
            AudioManager.playSoundEffect(AudioManager.buttonClickSFX);
            // A null callback, as used for the collectibles message, makes the button just close
            // the popup.
            if (callback != null)
            {
                callback();
            }
            startFadeOutPopup();
        });
    }
}
