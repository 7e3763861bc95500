/// <summary>
/// Contract for an analytics backend: one send method per game event type, each taking that event's
/// data object, and an implementer must supply all nine.
/// </summary>
public interface IAnalyticImplementation
{
    void SendLevelCompleteEvent(LevelCompleteEvent aEvent);
    void SendRealPaymentEvent(RealPaymentEvent aEvent);
    void SendPauseGameEvent(PauseGameEvent aEvent);
    void SendShowPageEvent(ShowPageEvent aEvent);
    void SendRateMeClickEvent(RateMeClickEvent aEvent);
    void SendBackToMainClickEvent(BackToMainClickEvent aEvent);
    void SendShareClickEvent(ShareClickEvent aEvent);
    void SendButtonClickEvent(ButtonClickEvent aEvent);
    void SendLevelButtonClickEvent(LevelButtonClickEvent levelButtonClickEvent);
}
