/*
 * A rate-me popup with star buttons sorted by ID. Tapping a star marks the game as rated and saves
 * progress. It then animates the stars up to the tapped one, opens the store page, logs the star
 * count and closes. Closing without a rating logs a close event instead.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

public class UIRateMePopup : UIPopupManager
{
    public Sprite imgCubeOne;
    public Sprite imgCubeSecond;
    private UIRateMeStar[] m_stars;
	/// <summary>
	/// Set when a star is tapped, and read by fadeOutPopup to choose between a rate and a close
	/// event.
	/// </summary>
	private bool m_rated = false;


    public void Show()
    {
        gameObject.SetActive(true);
		m_rated = false;
        if (m_stars == null)
        {
            // Stars, including inactive ones, are gathered once and reused on later shows.
            m_stars = GetComponentsInChildren<UIRateMeStar>(true);
        }
        // Sorting by ID lets later code index stars by ID, which holds only if the IDs run 0, 1, 2
        // and so on without gaps.
        m_stars = m_stars.OrderBy(x => x.ID).ToArray();
        for (int i = 0; i < m_stars.Length; i++)
        {
            m_stars[i].Init(this);
        }
    }

    public void OnClickStar(UIRateMeStar star)
    {
		// A star tapped while a rating runs is ignored; Show clears the flag.
		if (m_rated) return;
		m_rated = true;
        StartCoroutine(OpenPageApplication(star));
    }

    private IEnumerator OpenPageApplication(UIRateMeStar star)
    {
        // Progress is saved before the animation, so the rating is recorded even if the popup
        // closes early.
        yield return new WaitForEndOfFrame();
        Singleton<DataLoader>.Instance.UserProgress.GameIsRated = true;
        Singleton<DataLoader>.Instance.SaveUserProgress();
        // Stars 0 to ID light up in order, 0.2 s apart. For example, ID 2 lights three stars over
        // 0.6 s and is logged as Stars = 3.
        for (int i = 0; i <=  star.ID; i++)
        {
            m_stars[i].Fire(imgCubeSecond);
            yield return new WaitForSeconds(0.2f);
        }
        Application.OpenURL(Singleton<DataLoader>.Instance.GarlevanData.StoreAppURL);
        Singleton<AnalyticsManager>.Instance.EventFire(new RateMeClickEvent()
        {
            Intent = RateMeClickEvent.eIntent.Rate,
            Stars = star.ID+1
        });
        startFadeOutPopup();
    }

    protected override IEnumerator fadeOutPopup()
    {
		// By this point a rating has already logged its own event, so only an unrated close is
		// reported.
		if (!m_rated)
		{
			Singleton<AnalyticsManager>.Instance.EventFire(new RateMeClickEvent()
			{
				Intent = RateMeClickEvent.eIntent.Close
			});
		}
		yield return StartCoroutine(base.fadeOutPopup());
    }
}
