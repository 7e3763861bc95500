/*
 * Fans analytics events out to every IAnalyticImplementation component on the same GameObject.
 * Awake takes a snapshot of those components. EventFire hands each event to a coroutine that waits
 * for the end of the frame, picks the branch matching the event's runtime type and calls the
 * matching Send method on each backend. The backend components must be on the GameObject by Awake,
 * because ones added later are not in the array.
 */
using System.Collections;
using UnityEngine;

//отвечает за сбор аналитики 
//отсылает события через IAnalyticImplementation
public class AnalyticsManager : Singleton<AnalyticsManager>
{
    /// <summary>
    /// Filled once in Awake; null entries are skipped when sending.
    /// </summary>
    IAnalyticImplementation[] m_implList;

    void Awake()
    {
        m_implList = GetComponents<IAnalyticImplementation>();
    }

    public void EventFire(AnalyticEvent aEvent)
    {
        // A null event starts no coroutine.
        if (aEvent == null)
            return;
        // Sending is deferred, so the event's fields are read at the end of the frame, and any
        // change made to it before then is what gets sent.
        StartCoroutine(CheckEvent(aEvent));
    }

    IEnumerator CheckEvent(AnalyticEvent aEvent)
    {
        yield return new WaitForEndOfFrame();

        // Branches are tried in order and only the first match is sent; an event whose type has no
        // branch here reaches no backend.
        if (aEvent is ShowPageEvent)
        {
            ShowPageEvent showPage = aEvent as ShowPageEvent;
            for (int i = 0; i < m_implList.Length; i++)
            {
                // Empty slots are skipped, so one missing backend does not stop the rest.
                if (m_implList[i] == null)
                    continue;
                m_implList[i].SendShowPageEvent(showPage);
            }
        }
        else if (aEvent is LevelCompleteEvent)
        {
            LevelCompleteEvent levelComplete = aEvent as LevelCompleteEvent;
            for (int i = 0; i < m_implList.Length; i++)
            {
                if (m_implList[i] == null)
                    continue;
                m_implList[i].SendLevelCompleteEvent(levelComplete);
            }
        }
        else if (aEvent is PauseGameEvent)
        {
            PauseGameEvent pause = aEvent as PauseGameEvent;
            for (int i = 0; i < m_implList.Length; i++)
            {
                if (m_implList[i] == null)
                    continue;
                m_implList[i].SendPauseGameEvent(pause);
            }
        }
        else if (aEvent is RateMeClickEvent)
        {
            RateMeClickEvent rateMeClick = aEvent as RateMeClickEvent;
            for (int i = 0; i < m_implList.Length; i++)
            {
                if (m_implList[i] == null)
                    continue;
                m_implList[i].SendRateMeClickEvent(rateMeClick);
            }
        }
        else if (aEvent is RealPaymentEvent)
        {
            RealPaymentEvent realPayment = aEvent as RealPaymentEvent;
            for (int i = 0; i < m_implList.Length; i++)
            {
                if (m_implList[i] == null)
                    continue;
                m_implList[i].SendRealPaymentEvent(realPayment);
            }
        }
        else if (aEvent is BackToMainClickEvent)
        {
            BackToMainClickEvent backToMain = aEvent as BackToMainClickEvent;
            for (int i = 0; i < m_implList.Length; i++)
            {
                if (m_implList[i] == null)
                    continue;
                m_implList[i].SendBackToMainClickEvent(backToMain);
            }
        }
        else if (aEvent is ShareClickEvent)
        {
            ShareClickEvent shareClick = aEvent as ShareClickEvent;
            for (int i = 0; i < m_implList.Length; i++)
            {
                if (m_implList[i] == null)
                    continue;
                m_implList[i].SendShareClickEvent(shareClick);
            }
        }
        else if (aEvent is ButtonClickEvent)
        {
            ButtonClickEvent buttonClick = aEvent as ButtonClickEvent;
            for (int i = 0; i < m_implList.Length; i++)
            {
                if (m_implList[i] == null)
                    continue;
                m_implList[i].SendButtonClickEvent(buttonClick);
            }
        }
        else if (aEvent is LevelButtonClickEvent)
        {
            LevelButtonClickEvent levelButtonClick = aEvent as LevelButtonClickEvent;
            for (int i = 0; i < m_implList.Length; i++)
            {
                if (m_implList[i] == null)
                    continue;
                m_implList[i].SendLevelButtonClickEvent(levelButtonClick);
            }
        }
    }
}

/// <summary>
/// Delegate type whose handlers receive a Yandex AppMetrica configuration object.
/// </summary>
public delegate void ConfigUpdateHandler(YandexAppMetricaConfig config);
