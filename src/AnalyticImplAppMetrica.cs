/*
 * Sends analytics events to AppMetrica, one method per event type as IAnalyticImplementation
 * requires. Each method ignores a null event, packs the event's fields into a string-keyed
 * dictionary and reports it under the event's Name. Exceptions are caught and logged, so a failure
 * here does not stop AnalyticsManager from passing the same event to the other backends.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class AnalyticImplAppMetrica : MonoBehaviour, IAnalyticImplementation
{

    public void SendShowPageEvent(ShowPageEvent aEvent)
    {
        // A null event is dropped without any log.
        if (aEvent == null)
            return;
        try
        {
            Dictionary<string, object> event_value = new Dictionary<string, object>();
            // Only the page is attached here, while the Firebase backend also adds the island
            // number.
            event_value.Add("page", aEvent.Page);
            AppMetrica.Instance.ReportEvent(aEvent.Name, event_value);
        }
        catch (Exception exp)
        {
            // Logged as an error rather than rethrown, so the calling loop in AnalyticsManager
            // goes on to the next backend.
            Debug.LogError(this.ToString() + ", " + exp.ToString());
        }
    }
    public void SendRealPaymentEvent(RealPaymentEvent aEvent)
    {
        if (aEvent == null)
            return;
        try
        {
            Dictionary<string, object> event_value = new Dictionary<string, object>();
            event_value.Add("transaction_id", aEvent.TransactionID);
            event_value.Add("currency", aEvent.Currency);
            // Price goes in as a float value, not as text.
            event_value.Add("price", aEvent.Price);
            event_value.Add("product_name", aEvent.ProductName);
            AppMetrica.Instance.ReportEvent(aEvent.Name, event_value);
        }
        catch (Exception exp)
        {
            Debug.LogError(this.ToString() + ", " + exp.ToString());
        }
    }
    public void SendLevelCompleteEvent(LevelCompleteEvent aEvent)
    {
        if (aEvent == null)
            return;
        try
        {
            Dictionary<string, object> event_value = new Dictionary<string, object>();
            event_value.Add("level", aEvent.Level);
            event_value.Add("attempts", aEvent.Attempts);
            event_value.Add("collect_items", aEvent.PickUpItems);
            AppMetrica.Instance.ReportEvent(aEvent.Name, event_value);
        }
        catch (Exception exp)
        {
            Debug.LogError(this.ToString() + ", " + exp.ToString());
        }
    }
    public void SendPauseGameEvent(PauseGameEvent aEvent)
    {
        if (aEvent == null)
            return;
        try
        {
            Dictionary<string, object> event_value = new Dictionary<string, object>();
            // Pause has no fields, so an empty dictionary is reported with the name.
            AppMetrica.Instance.ReportEvent(aEvent.Name, event_value);
        }
        catch (Exception exp)
        {
            Debug.LogError(this.ToString() + ", " + exp.ToString());
        }
    }

    public void SendButtonClickEvent(ButtonClickEvent aEvent)
    {
        if (aEvent == null)
            return;
        try
        {
            Dictionary<string, object> event_value = new Dictionary<string, object>();
            // The button type is sent as its enum name.
            event_value.Add("click", aEvent.Type.ToString());
            AppMetrica.Instance.ReportEvent(aEvent.Name, event_value);
        }
        catch (Exception exp)
        {
            Debug.LogError(this.ToString() + ", " + exp.ToString());
        }
    }

    public void SendRateMeClickEvent(RateMeClickEvent aEvent)
    {
        if (aEvent == null)
            return;
        try
        {
            Dictionary<string, object> event_value = new Dictionary<string, object>();
            event_value.Add("intent", aEvent.Intent.ToString());
            // Stars stays numeric here, while the Firebase backend sends it as text.
            event_value.Add("stars", aEvent.Stars);
            AppMetrica.Instance.ReportEvent(aEvent.Name, event_value);
        }
        catch (Exception exp)
        {
            Debug.LogError(this.ToString() + ", " + exp.ToString());
        }
    }

    public void SendBackToMainClickEvent(BackToMainClickEvent aEvent)
    {
        if (aEvent == null)
            return;
        try
        {
            Dictionary<string, object> event_value = new Dictionary<string, object>();
            // Here Type and Level are added as enum values, not converted to names as in
            // SendButtonClickEvent.
            event_value.Add("click", aEvent.Type);
            event_value.Add("level", aEvent.Level);
            AppMetrica.Instance.ReportEvent(aEvent.Name, event_value);
        }
        catch (Exception exp)
        {
            Debug.LogError(this.ToString() + ", " + exp.ToString());
        }
    }

    public void SendShareClickEvent(ShareClickEvent aEvent)
    {
        if (aEvent == null)
            return;
        try
        {
            Dictionary<string, object> event_value = new Dictionary<string, object>();
            event_value.Add("click", aEvent.Type);
            event_value.Add("level", aEvent.Level);
            AppMetrica.Instance.ReportEvent(aEvent.Name, event_value);
        }
        catch (Exception exp)
        {
            Debug.LogError(this.ToString() + ", " + exp.ToString());
        }
    }

    public void SendLevelButtonClickEvent(LevelButtonClickEvent aEvent)
    {
        if (aEvent == null)
            return;
        try
        {
            Dictionary<string, object> event_value = new Dictionary<string, object>();
            // Click and level types are also added as enum values rather than names.
            event_value.Add("click", aEvent.ClickType);
            event_value.Add("level", aEvent.LevelType);
            AppMetrica.Instance.ReportEvent(aEvent.Name, event_value);
        }
        catch (Exception exp)
        {
            Debug.LogError(this.ToString() + ", " + exp.ToString());
        }
    }
}
