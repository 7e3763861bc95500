/*
 * A singleton that slides in a localized level-unlocked notification through animator triggers and
 * plays a sound when it appears.
 */
using UnityEngine;
using UnityEngine.UI;

public class UINotificationLevelUnlock : Singleton<UINotificationLevelUnlock>
{
    public Text txtTitle;
    public Text txtMessage;
    private Animator anim;
    /// <summary>
    /// Parameter hashes are computed once per instance rather than on every call.
    /// </summary>
    private int showNotificationAnimHash = Animator.StringToHash("ShowNotification");
    private int hideNotificationAnimHash = Animator.StringToHash("HideNotification");

    private void Awake()
    {
        anim = GetComponent<Animator>();
    }

    public void showLevelUnlockNotification(eLevelType lvl)
    {
        string title = string.Empty;
        string message = string.Empty;

        // Only Japan fills in the title and message. Any other level type shows empty texts but
        // still triggers the animation.
        switch (lvl)
        {
            case eLevelType.JapanLevel:
                {
                    // The same country name fills both the title template and the message
                    // template.
                    title = string.Format(Localizator.Get("popup_level_unlocked_title"), Localizator.Get("country_japan"));
                    message = string.Format(Localizator.Get("popup_level_unlocked_message"), Localizator.Get("country_japan"));
                }
                break;
        }

        txtTitle.text = title;
        txtMessage.text = message;

        // The sound plays only when the animator's ShowNotification parameter reads false. The
        // trigger is set either way.
        if (!anim.GetBool(showNotificationAnimHash))
        {
            AudioManager.playSoundEffect(AudioManager.notificationSFX);
        }

        anim.SetTrigger(showNotificationAnimHash);
    }
 
    public void hideLevelUnlockNotification()
    {
        anim.SetTrigger(hideNotificationAnimHash);
    }
}
