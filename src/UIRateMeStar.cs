/*
 * One rate-me star button that forwards its clicks to the popup and plays a scale animation with a
 * new sprite when lit.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIRateMeStar : MonoBehaviour
{
    public int ID;
    private UIRateMePopup m_rateMePopup;

    public void Init(UIRateMePopup popup)
    {
        m_rateMePopup = popup;
        var button = GetComponent<Button>();
        // Init runs on every popup Show, so old listeners are removed first to keep one click from
        // being reported more than once.
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(() =>
        {
            m_rateMePopup.OnClickStar(this);
        });
    }

    public void Fire(Sprite sprite)
    {
        GetComponent<Image>().sprite = sprite;
        var anim = GetComponent<Animator>();
        // Plays the "Scale" state directly, restarting it even if it is already playing.
        anim.Play("Scale");
    }
}
