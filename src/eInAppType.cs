/// <summary>
/// Purchasable product kinds, stored as a byte; None is the default zero.
/// </summary>
public enum eInAppType : byte
{
    None,
    RemoveAds,
    LevelBritain,
    LevelItaly
}
