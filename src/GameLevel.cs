/*
 * Serializable record of one level's type, play counters, best completion and unlock state.
 */
using UnityEngine;

[System.Serializable]
public class GameLevel
{
    public eLevelType Type;
    public int Collectibles;
    public int Attempts;
    public int Jumps;
    public int Teleports;

    public float Complete;

    public bool Unlocked;
    public int UnlockRequirements;
    public string CollectableNameID;
}
