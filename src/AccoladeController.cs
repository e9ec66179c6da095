using System;
using UnityEngine;

/// <summary>
/// The boss trophies: one level per TrophyType, in its order, each reached at its win count
/// (Record.BunnyBossWins counts the boss wins). Before the first level is reached the first trophy
/// shows as still to earn.
/// </summary>
public static class AccoladeController
{
    /// <summary>
    /// Trophy progress from CurrentTrophyKills wins to NewTrophyKills wins (the same count when
    /// nothing changed).
    /// </summary>
    public class TrophyData
    {
        public int CurrentTrophyKills;
        public int NewTrophyKills;
        public int PrevTrophyKillTarget;
        public int NextTrophyKillTarget;
        public int NextNextTrophyKillTarget;
        public TrophyType CurrentTrophyType;
        public TrophyType NewTrophyType;
        public Sprite CurrentTrophySprite;
        public Sprite NewTrophySprite;
        public bool IsTrophyMax;
        public bool IsNewTrophy;
        public bool HasAnotherLevel;
    }

    private static readonly int[] WinRequirements = { 1, 5, 10, 25, 50, 100, 250, 500, 1000 };

    private static TrophyLevelData[] GetLevels()
    {
        TrophyType[] types = (TrophyType[])Enum.GetValues(typeof(TrophyType));
        TrophyLevelData[] levels = new TrophyLevelData[types.Length];
        for (int i = 0; i < types.Length; i++)
        {
            levels[i] = new TrophyLevelData
            {
                WinRequirement = WinRequirements[i],
                LevelLocalizePrefix = types[i].ToString(),
                TrophyIcon = Resources.Load<Sprite>("Textures/Trophies/" + types[i])
            };
        }
        return levels;
    }

    public static TrophyData GetCurrentTrophyData()
    {
        int kills = RecordsController.GetIntRecord(Record.BunnyBossWins);
        return GetTrophyData(kills, kills);
    }

    public static TrophyData GetTrophyData(int currentKills, int newKills)
    {
        TrophyLevelData[] levels = GetLevels();
        int current = ReachedLevel(levels, currentKills);
        int reached = ReachedLevel(levels, newKills);
        int shown = Mathf.Max(current, 0);
        int shownNew = Mathf.Max(reached, 0);

        TrophyData data = new TrophyData
        {
            CurrentTrophyKills = currentKills,
            NewTrophyKills = newKills,
            PrevTrophyKillTarget = current >= 0 ? levels[current].WinRequirement : 0,
            CurrentTrophyType = (TrophyType)shown,
            CurrentTrophySprite = levels[shown].TrophyIcon,
            NewTrophyType = (TrophyType)shownNew,
            NewTrophySprite = levels[shownNew].TrophyIcon,
            IsTrophyMax = current + 1 >= levels.Length,
            IsNewTrophy = reached > current,
            HasAnotherLevel = reached + 1 < levels.Length
        };
        data.NextTrophyKillTarget = data.IsTrophyMax ? data.PrevTrophyKillTarget : levels[current + 1].WinRequirement;
        data.NextNextTrophyKillTarget = data.HasAnotherLevel ? levels[reached + 1].WinRequirement : data.NextTrophyKillTarget;
        return data;
    }

    /// <summary>
    /// The highest level reached with that many wins; -1 before the first.
    /// </summary>
    private static int ReachedLevel(TrophyLevelData[] levels, int kills)
    {
        int level = -1;
        while (level + 1 < levels.Length && kills >= levels[level + 1].WinRequirement)
        {
            level++;
        }
        return level;
    }
}
