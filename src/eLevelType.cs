/// <summary>
/// Level identifiers; None is 999, so default(eLevelType) is EgyptLevel, not None.
/// </summary>
public enum eLevelType
{
    None = 999,
    EgyptLevel = 0,
    JapanLevel = 1,
    FranceLevel = 2,
    ItalyLevel = 3,
    BritainLevel = 4
}
