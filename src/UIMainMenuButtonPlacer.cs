/*
 * Lays out the rotating start-menu buttons by giving them alternating spin directions. It hides
 * the remove-ads button once that purchase is owned.
 */
using UnityEngine;

public class UIMainMenuButtonPlacer : MonoBehaviour
{
	public GameObject Startmenu;
	/// <summary>
	/// This index must point into m_menuButtons, which follows the order GetComponentsInChildren
	/// returns, before removeAdsButton runs.
	/// </summary>
	public int indexRemoveButtonForIOS = -1;
    public float buttonDistance = 95f;
    public float buttonYPos = 110f;
	private Vector2 startingPos;
    private UIRotateButton[] m_menuButtons;

    private void Awake()
	{
        // Passing true also collects inactive buttons, so indexes stay stable whatever is hidden.
        m_menuButtons = Startmenu.GetComponentsInChildren<UIRotateButton>(true);
	}

	private void Start()
	{
        if (Singleton<InAppManager>.Instance.IsInAppPurchased(eInAppType.RemoveAds))
        {
            removeAdsButton();
        }
		placeButtons();
	}

	public void removeAdsButton()
	{
        m_menuButtons[indexRemoveButtonForIOS].gameObject.SetActive(false);
	}

    public void resetButtons()
    {
        placeButtons();
    }

    private void placeButtons()
    {
        for (var i = 0; i < m_menuButtons.Length; i++)
        {
            // Even indexes spin with leftRotation true and odd ones the other way, so neighbouring
            // buttons turn in opposite directions.
            m_menuButtons[i].leftRotation = i%2 == 0;
        }
    }
}
