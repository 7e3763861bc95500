/// <summary>
/// Holds the Google Play achievement identifiers as compile-time string constants, one for each
/// region and kind of feat.
/// </summary>
public static class GooglePlayConstants
{
    /// <summary>
    /// Regions match the level names in eLevelType, and each region has five kinds (level complete,
    /// attempts, collector, teleports, jumps), which gives 25 constants listed in no set order.
    /// </summary>
    public const string achievement_france_level_complete = "ACHIEVEMENT_ID_FRANCE_LEVEL_COMPLETE";
    public const string achievement_japan_attempts = "ACHIEVEMENT_ID_JAPAN_ATTEMPTS";
    public const string achievement_egypt_collector = "ACHIEVEMENT_ID_EGYPT_COLLECTOR";
    public const string achievement_france_teleports = "ACHIEVEMENT_ID_FRANCE_TELEPORTS";
    public const string achievement_italy_teleports = "ACHIEVEMENT_ID_ITALY_TELEPORTS";
    public const string achievement_egypt_level_complete = "ACHIEVEMENT_ID_EGYPT_LEVEL_COMPLETE";
    public const string achievement_france_collector = "ACHIEVEMENT_ID_FRANCE_COLLECTOR";
    public const string achievement_egypt_jumps = "ACHIEVEMENT_ID_EGYPT_JUMPS";
    public const string achievement_italy_collector = "ACHIEVEMENT_ID_ITALY_COLLECTOR";
    public const string achievement_italy_attempts = "ACHIEVEMENT_ID_ITALY_ATTEMPTS";
    public const string achievement_egypt_attempts = "ACHIEVEMENT_ID_EGYPT_ATTEMPTS";
    public const string achievement_britain_jumps = "ACHIEVEMENT_ID_BRITAIN_JUMPS";
    /// <summary>
    /// Each value is the name's part after achievement_, in capitals, behind an ACHIEVEMENT_ID_
    /// prefix, so names and values can be checked against each other.
    /// </summary>
    public const string achievement_japan_level_complete = "ACHIEVEMENT_ID_JAPAN_LEVEL_COMPLETE";
    public const string achievement_britain_level_complete = "ACHIEVEMENT_ID_BRITAIN_LEVEL_COMPLETE";
    public const string achievement_egypt_teleports = "ACHIEVEMENT_ID_EGYPT_TELEPORTS";
    public const string achievement_italy_jumps = "ACHIEVEMENT_ID_ITALY_JUMPS";
    public const string achievement_japan_jumps = "ACHIEVEMENT_ID_JAPAN_JUMPS";
    public const string achievement_france_attempts = "ACHIEVEMENT_ID_FRANCE_ATTEMPTS";
    public const string achievement_italy_level_complete = "ACHIEVEMENT_ID_ITALY_LEVEL_COMPLETE";
    public const string achievement_japan_collector = "ACHIEVEMENT_ID_JAPAN_COLLECTOR";
    public const string achievement_britain_teleports = "ACHIEVEMENT_ID_BRITAIN_TELEPORTS";
    public const string achievement_japan_teleports = "ACHIEVEMENT_ID_JAPAN_TELEPORTS";
    public const string achievement_france_jumps = "ACHIEVEMENT_ID_FRANCE_JUMPS";
    public const string achievement_britain_attempts = "ACHIEVEMENT_ID_BRITAIN_ATTEMPTS";
    /// <summary>
    /// Const values are copied into the code that uses them, so a changed value only takes effect
    /// once that code is rebuilt.
    /// </summary>
    public const string achievement_britain_collector = "ACHIEVEMENT_ID_BRITAIN_COLLECTOR";
}
