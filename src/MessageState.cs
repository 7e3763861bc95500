/// <summary>
/// Outcome values for a message, from a plain OK to rate, remind or decline.
/// </summary>
public enum MessageState { OK, YES, NO, RATED, REMIND, DECLINED, CLOSED }
