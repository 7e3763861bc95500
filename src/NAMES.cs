/// <summary>
/// Gathers string constants shared across the game: the Resources asset names read by DataLoader's
/// lazy loaders, the user-progress key used to load and save the profile, PlayerPrefs keys, and
/// scene names. A renamed asset or scene needs the matching constant changed here too. Changing a
/// profile or PlayerPrefs key leaves earlier saved values under the old key, where they are no
/// longer read.
/// </summary>
public class NAMES
{
    #region Strings

    public const string PREFAB_GARLEVAN_DATA = "garlevandata";
    public const string PREFAB_GAME_SETTINGS = "gamesettings";
    public const string PREFAB_GAME_VERSION = "version";
    public const string PREFAB_APP_STORE = "store";

    #endregion

    #region User Profile

    public const string KEY_USER_PROGRESS = "user_progress";

    #endregion

    #region PlayerPrefs

    public const string PLAYERPREFS_RATENOTIFIER_DELAYDATE = "RateNotifier-DelayDate";
    public const string PLAYERPREFS_RATENOTIFIER_LASTDATE = "RateNotifier-LastDate";
    public const string PLAYERPREFS_RATENOTIFIER_TOTALPLAYS = "RateNotifier-TotalPlays";
    public const string PLAYERPREFS_RATENOTIFIER_FINISHED = "RateNotifier-Finished";
    public const string PLAYERPREFS_BUTTON_NOADS = "Buttons-NoAds";

    #endregion

    #region Scenes

    public const string SCENE_LOAD_SCENE = "0_LoadScene";
    public const string SCENE_MAIN_MENU = "1_MainMenu";
    public const string SCENE_LEVEL_EGYPT = "2_EgyptLevel";
    public const string SCENE_LEVEL_JAPAN = "3_JapanLevel";
    public const string SCENE_LEVEL_FRANCE = "4_FranceLevel";
    public const string SCENE_LEVEL_ITALY = "5_ItalyLevel";
    public const string SCENE_LEVEL_BRITAIN = "6_BritainLevel";

    #endregion
}
