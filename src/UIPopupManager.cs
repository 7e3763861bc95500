/*
 * Base class for popups. Enabling or disabling the popup toggles its background and optional
 * particle effect. With deactivateClickOutside set, a press outside popupImage starts the
 * fade-out. fadeOutPopup plays the FadeOut trigger and then deactivates the popup, and subclasses
 * can override it to add their own steps.
 */
using System.Collections;
using UnityEngine;

public class UIPopupManager : MonoBehaviour
{
    public GameObject popupImage;
    public GameObject popupBackground;
    public bool deactivateClickOutside;
    public ParticleSystem particleToPlayOnAwake;

    private Animator anim;
    private int fadeOutAnimHash = Animator.StringToHash("FadeOut");

    private void Awake()
    {
        anim = gameObject.GetComponent<Animator>();
    }

    private void OnEnable()
    {
        // Activating the popup GameObject is enough to bring up its background, so subclasses'
        // Show methods only call SetActive.
        popupBackground.SetActive(true);
        if (particleToPlayOnAwake != null)
        {
            particleToPlayOnAwake.gameObject.SetActive(true);
        }
    }

    private void OnDisable()
    {
        popupBackground.SetActive(false);
        if (particleToPlayOnAwake != null)
        {
            particleToPlayOnAwake.gameObject.SetActive(false);
        }
    }

    private void Update()
    {
        // Runs only while the popup is active, since Update stops on disabled objects.
        HideIfClickedOutside(popupImage);
    }

    public void startFadeOutPopup()
    {
        StartCoroutine(fadeOutPopup());
    }

    private void HideIfClickedOutside(GameObject panel)
    {
        // Only the frame a press starts counts, so holding outside the panel starts one fade-out.
        if (deactivateClickOutside && Input.GetMouseButtonDown(0) && panel.activeSelf &&
            !RectTransformUtility.RectangleContainsScreenPoint(
                panel.GetComponent<RectTransform>(),
                RectTransformUtility.WorldToScreenPoint(null, Input.mousePosition)))
        {
            StartCoroutine(fadeOutPopup());
        }
    }

    /// <summary>
    /// After a 0.1 s wait the trigger is reset, so a leftover FadeOut doesn't fire the next time
    /// the popup opens. The background is hidden, then the popup itself.
    /// </summary>
    protected virtual IEnumerator fadeOutPopup()
    {
        anim.SetTrigger(fadeOutAnimHash);
        yield return new WaitForSeconds(0.1f);
        anim.ResetTrigger(fadeOutAnimHash);
        popupBackground.SetActive(false);
        gameObject.SetActive(false);
    }
}
