/*
 * Sends the same analytics events to Firebase Analytics. Each method ignores a null event, builds
 * an array of named Parameters from the event's fields and logs it under the event's Name. Any
 * exception is caught and logged, so the other backends in AnalyticsManager still get the event.
 * Every enum field is sent as its name through ToString.
 */
using System;
using UnityEngine;
using Firebase.Analytics;

public class AnalyticImplFirebase : MonoBehaviour, IAnalyticImplementation
{
    /// <summary>
    /// Logs a fixed start event once, when this component's Awake runs.
    /// </summary>
    void Awake()
    {
      FirebaseAnalytics.LogEvent("Start Game");
    }

    public void SendShowPageEvent(ShowPageEvent aEvent)
    {
        Debug.Log("Firebase: Showpage event!");
        // The log line above is still written for a null event, because the return comes after it.
        if (aEvent == null)
            return;
        try
        {
            // Page goes as its enum name, and IslandID through Parameter's integer overload.
            Parameter[] options = {
            new Parameter("page", aEvent.Page.ToString()),
            new Parameter("island", aEvent.IslandID)
        };
            FirebaseAnalytics.LogEvent(aEvent.Name, options);
            Debug.Log("Firebase: Showpage event send!");
        }
        catch (Exception exp)
        {
            Debug.LogError(this.ToString() + ", " + exp.ToString());
        }
    }

    public void SendRealPaymentEvent(RealPaymentEvent aEvent)
    {
        if (aEvent == null)
            return;
        try
        {
            // Price is a float, so it goes through Parameter's double overload.
            Parameter[] options = {
            new Parameter("transaction_id", aEvent.TransactionID),
            new Parameter("currency", aEvent.Currency),
            new Parameter("price", aEvent.Price),
            new Parameter("product_name", aEvent.ProductName)
        };
            FirebaseAnalytics.LogEvent(aEvent.Name, options);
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
            // Attempts and item counts are ints sent through the integer overload; only the level
            // becomes text.
            Parameter[] options = {
            new Parameter("level", aEvent.Level.ToString()),
            new Parameter("attempts", aEvent.Attempts),
            new Parameter("collect_items", aEvent.PickUpItems)
        };
            FirebaseAnalytics.LogEvent(aEvent.Name, options);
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
            // Without parameters, the name-only LogEvent overload is used.
            FirebaseAnalytics.LogEvent(aEvent.Name);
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
            // Stars is sent as text here, unlike the numeric value in the AppMetrica backend.
            Parameter[] options = {
            new Parameter("intent", aEvent.Intent.ToString()),
            new Parameter("stars", aEvent.Stars.ToString()),
        };
            FirebaseAnalytics.LogEvent(aEvent.Name, options);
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
            Parameter[] options = {
            new Parameter("click", aEvent.Type.ToString()),
            new Parameter("level", aEvent.Level.ToString())
        };
            FirebaseAnalytics.LogEvent(aEvent.Name, options);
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
            Parameter[] options = {
            new Parameter("click", aEvent.Type.ToString()),
            new Parameter("level", aEvent.Level.ToString())
        };
            FirebaseAnalytics.LogEvent(aEvent.Name, options);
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
            Parameter[] options = {
            new Parameter("click", aEvent.Type.ToString())
        };
            FirebaseAnalytics.LogEvent(aEvent.Name, options);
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
            // Both enum fields are sent as their names.
            Parameter[] options = {
            new Parameter("click", aEvent.ClickType.ToString()),
            new Parameter("level", aEvent.LevelType.ToString())
        };
            FirebaseAnalytics.LogEvent(aEvent.Name, options);
        }
        catch (Exception exp)
        {
            Debug.LogError(this.ToString() + ", " + exp.ToString());
        }
    }
}
