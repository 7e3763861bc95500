/// <summary>
/// Scene indices; each level's scene value is its eLevelType value plus two.
/// </summary>
public enum eSceneType
{
    LoadScene = 0,
    MainMenu = 1,
    EgyptLevel = 2,
    JapanLevel = 3,
    FranceLevel = 4,
    ItalyLevel = 5,
    BritainLevel = 6
}
