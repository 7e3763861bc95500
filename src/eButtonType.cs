/// <summary>
/// Lists the button kinds the interface tells apart, from menu actions to one start button per
/// level.
/// </summary>
public enum eButtonType
{
    Play,
    Like,
    Achievements,
    RateUs,
    MoreGames, 
    Credits,
    BackToMain,
    Share,
    StartEgyptLevel,
    StartJapanLevel,
    StartFranceLevel,
    StartItalyLevel,
    StartBritainLevel,
    InfoLevel, 
    LevelLocked,
    LevelUnlocked,

    SkipIntro
}
