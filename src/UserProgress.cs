/*
 * Holds a player's saved progress: a play count, a rated flag and the ordered list of levels, with
 * LevelCurrent pointing at one of them. Lookups find a level by its type and take the first match;
 * getters return 696969 when none matches, and next and previous follow list order. The increase
 * methods change LevelCurrent, so SetCurrentLevel must run first, or they throw on a null
 * LevelCurrent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[System.Serializable]
public class UserProgress
{
    public int GamePlayedCount;
    public bool GameIsRated;
    public GameLevel LevelCurrent;
    public List<GameLevel> GameLevels;

    public void SetCurrentLevel(eLevelType lvl)
    {
        GameLevel item = GameLevels.Where(x => x.Type == lvl).FirstOrDefault();
        if (item != null)
        {
            // Assigns the list entry itself, so later increases update that entry in GameLevels;
            // an unknown type leaves LevelCurrent unchanged.
            LevelCurrent = item;
        }
    }

    public void increaseCollectibles(int count = 1)
    {
        LevelCurrent.Collectibles += count;
    }

    public void increaseAttempts()
    {
        LevelCurrent.Attempts += 1;
    }

    public void increaseJumps()
    {
        LevelCurrent.Jumps += 1;
    }

    public void increaseTeleports()
    {
        LevelCurrent.Teleports += 1;
    }

    public void increaseLevelCompletion()
    {
        // Complete only rises: a percentage lower than the stored best is ignored.
        if (LevelCurrent.Complete < LevelPercentage.percentage)
        {
            LevelCurrent.Complete = LevelPercentage.percentage;
        }
    }

   public void unlockLevel(eLevelType lvl)
    {
        GameLevel item = GameLevels.Where(x => x.Type == lvl).FirstOrDefault();
        if (item != null)
        {
            item.Unlocked = true;
        }
    }

    public int getLevelUnlockRequirements(eLevelType lvl)
    {
        GameLevel item = GameLevels.Where(x => x.Type == lvl).FirstOrDefault();
        if (item != null)
        {
            return item.UnlockRequirements;
        }

        return 696969;
    }

    public int getPreviousLevelCollectibles(eLevelType lvl)
    {
        // Uses list position, not the enum value; the first level or an unknown type gives 696969.
        int n = GameLevels.FindIndex(x => x.Type == lvl);
        if (n > 0)
        {
            return GameLevels[n - 1].Collectibles;
        }

        return 696969;
    }

    public int getCollectibles(eLevelType lvl)
    {
        GameLevel item = GameLevels.Where(x => x.Type == lvl).FirstOrDefault();
        if (item != null)
        {
            return item.Collectibles;
        }

        return 696969;
    }

    public int getAttempts(eLevelType lvl)
    {
        GameLevel item = GameLevels.Where(x => x.Type == lvl).FirstOrDefault();
        if (item != null)
        {
            return item.Attempts;
        }

        return 696969;
    }

    public int getJumps(eLevelType lvl)
    {
        GameLevel item = GameLevels.Where(x => x.Type == lvl).FirstOrDefault();
        if (item != null)
        {
            return item.Jumps;
        }

        return 696969;
    }

    public int getTeleports(eLevelType lvl)
    {
        GameLevel item = GameLevels.Where(x => x.Type == lvl).FirstOrDefault();
        if (item != null)
        {
            return item.Teleports;
        }

        return 696969;
    }

    public float getLevelCompletion(eLevelType lvl)
    {
        GameLevel item = GameLevels.Where(x => x.Type == lvl).FirstOrDefault();
        if (item != null)
        {
            // Mathf.Round sends halves to the even integer, so 42.5 gives 42 and 43.5 gives 44.
            return Mathf.Round(item.Complete);
        }

        return 696969f;
    }

    public string getCollectibleID(eLevelType lvl)
    {
        // Returns empty when the level is missing; a level that is found returns its
        // CollectableNameID even if that is null.
        string ID = String.Empty;

        GameLevel item = GameLevels.Where(x => x.Type == lvl).FirstOrDefault();
        if (item != null)
        {
            ID = item.CollectableNameID;
        }

        return ID;
    }

    public bool isLevelUnlocked(eLevelType lvl)
    {
        GameLevel item = GameLevels.Where(x => x.Type == lvl).FirstOrDefault();
        if (item != null)
        {
            return item.Unlocked;
        }

        return false;
    }

    public bool isNextLevelUnlocked(eLevelType lvl)
    {
        int n = GameLevels.FindIndex(x => x.Type == lvl);
        // The last level or an unknown type falls through to getNextLevel, which gives a None
        // level under the same test, so the result is false.
        if (n >= 0 && n < GameLevels.Count - 1)
        {
            return GameLevels[n + 1].Unlocked;
        }
        else
        {
            GameLevel next = getNextLevel(lvl);
            if (next.Type != eLevelType.None)
            {
                return next.Unlocked;
            }
        }

        return false;
    }

    public GameLevel getNextLevel(eLevelType lvl)
    {
        // A fresh level of type None marks the absence of a next level, so callers test Type
        // rather than null.
        GameLevel next = new GameLevel();
        next.Type = eLevelType.None;

        int n = GameLevels.FindIndex(x => x.Type == lvl);
        if (n >= 0 && n < GameLevels.Count - 1)
        {
            next = GameLevels[n + 1];
        }

        return next;
    }

    public GameLevel getPrevLevel(eLevelType lvl)
    {
        GameLevel prev = new GameLevel();
        prev.Type = eLevelType.None;

        int n = GameLevels.FindIndex(x => x.Type == lvl);
        if (n > 0)
        {
            prev = GameLevels[n - 1];
        }

        return prev;
    }
}
