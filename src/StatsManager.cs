/*
 * Keeps two parallel sets of integer counters, one for the current game and one across all games,
 * and raises both from gameplay events. RegisterEvents subscribes to six events, OnEvent maps each
 * event to one or two stat ids, and IncrementStat adds to the matching entry in each dictionary.
 * Initialize clears the per-game counters except the four game-count ones, while the all-time
 * counters change only through increments and LoadAllTimeStats. All-time values go to their own
 * save file as one tagged int per stat, and per-game values travel through the ISaveable Load and
 * Save streams.
 */
using System.Collections.Generic;
using UnityEngine;

public class StatsManager : ManagerBase, ISaveable
{
    /// <summary>
    /// Stat ids serve both as dictionary keys and as tag suffixes in the all-time save file, so
    /// changing a string orphans any value already saved under the old tag.
    /// </summary>
    public const string STAT_GAMES_STARTED = "stat_gamesStarted";
    public const string STAT_GAMES_ENDED = "stat_gamesEnded";
    public const string STAT_DAYS_SURVIVED = "stat_daysSurvived";
    public const string STAT_GAMES_WON = "stat_gamesWon";
    public const string STAT_GAMES_LOST = "stat_gamesLost";

    public const string STAT_RES_FOOD_COLLECTED = "stat_resFoodCollected";
    public const string STAT_RES_WOOD_COLLECTED = "stat_resWoodCollected";
    public const string STAT_RES_STONE_COLLECTED = "stat_resStoneCollected";

    public const string STAT_ENEMIES_DEFEATED = "stat_enemiesDefeated";

    public const string STAT_HOUSES_BUILT = "stat_housesBuilt";
    public const string STAT_ARCHER_TOWERS_BUILT = "stat_archerTowersBuilt";
    public const string STAT_TREES_BUILT = "stat_treesBuilt";
    public const string STAT_FARMS_BUILT = "stat_farmsBuilt";
    public const string STAT_STONEMINES_BUILT = "stat_stoneMinesBuilt";

    public const string STAT_WARRIORS_TRAINED = "stat_warriorsTrained";
    public const string STAT_WARRIORS_DEAD = "stat_warriorsDead";
    public const string STAT_VILLAGERS_TRAINED = "stat_villagersTrained";
    public const string STAT_VILLAGERS_DEAD = "stat_villagersDead";

    public const string STAT_DEERS_KILLED = "stat_deersKilled";
    /// <summary>
    /// LoadAllTimeStats and SaveAllTimeStats append each stat id to this name as a tag, so every
    /// all-time stat is a separate entry in this one file.
    /// </summary>
    private const string SAVE_FILE_NAME = "stats_all_time.sav";
    /// <summary>
    /// Both dictionaries hold the same keys, filled once in the constructor and never added to or
    /// removed afterwards, so a lookup by any listed id always succeeds.
    /// </summary>
    private Dictionary<string /* statId */, Stat> allTimeStats;
    private Dictionary<string /* statId */, Stat> currentStats;
    private List<string> statList;

    public StatsManager()
    {
        allTimeStats = new Dictionary<string, Stat>();
        currentStats = new Dictionary<string, Stat>();
        // Only ids in this list get an entry, so IncrementStat ignores any other id and both
        // getters return 0 for it. The list order is also the read and write order in Load and
        // Save, so reordering or adding ids breaks games saved earlier unless the save version
        // changes with it.
        statList = new List<string>()
        {
            STAT_GAMES_STARTED,
            STAT_GAMES_ENDED,
            STAT_DAYS_SURVIVED,
            STAT_GAMES_WON,
            STAT_GAMES_LOST,

            STAT_RES_FOOD_COLLECTED,
            STAT_RES_WOOD_COLLECTED,
            STAT_RES_STONE_COLLECTED,

            STAT_ENEMIES_DEFEATED,

            STAT_HOUSES_BUILT,
            STAT_ARCHER_TOWERS_BUILT,
            STAT_WARRIORS_DEAD,

            STAT_WARRIORS_TRAINED,
            STAT_VILLAGERS_TRAINED,
            STAT_VILLAGERS_DEAD,
            STAT_DEERS_KILLED,

            STAT_TREES_BUILT,
            STAT_FARMS_BUILT,
            STAT_STONEMINES_BUILT,
        };

        // Each id gets two separate Stat objects, so the per-game and all-time values change
        // independently. Add throws if the list holds an id twice.
        for (int i = 0; i < statList.Count; i++)
        {
            var statId = statList[i];
            allTimeStats.Add(statId, new Stat(statId, 0));
            currentStats.Add(statId, new Stat(statId, 0));
        }
    }

    /// <summary>
    /// Sets every current counter to 0 except games started, ended, won and lost, which keep
    /// accumulating across Initialize calls. All-time counters are untouched.
    /// </summary>
    public override void Initialize()
    {
        foreach (var kvp in currentStats)
        {
            if (kvp.Key != StatsManager.STAT_GAMES_STARTED &&
                kvp.Key != StatsManager.STAT_GAMES_ENDED &&
                kvp.Key != StatsManager.STAT_GAMES_WON &&
                kvp.Key != StatsManager.STAT_GAMES_LOST)
            {
                kvp.Value.Reset();
            }
        }
    }

    public override void RegisterEvents()
    {
        ObserveEvent(EventId.DayStarted);
        ObserveEvent(EventId.GameStarted);
        ObserveEvent(EventId.GameOver);
        ObserveEvent(EventId.ResourceDeltaChanged);
        ObserveEvent(EventId.EntityInitialized);
        ObserveEvent(EventId.EntityDied);
    }

    /// <summary>
    /// Returns 0 both for a listed stat that is still at zero and for an id that is not in the
    /// list, so callers cannot tell these two cases apart.
    /// </summary>
    public int GetAllTimeStat(string statId)
    {
        int value = 0;
        if (allTimeStats.ContainsKey(statId))
        {
            Stat stat = allTimeStats[statId];
            value = stat.Value;
        }
        return value;
    }

    public int GetCurrentStat(string statId)
    {
        int value = 0;
        if (currentStats.ContainsKey(statId))
        {
            Stat stat = currentStats[statId];
            value = stat.Value;
        }
        return value;
    }

    public override void OnEvent(EventId eventId, GameEvent args)
    {
        switch (eventId)
        {
            case EventId.DayStarted:
                {
                    IncrementStat(STAT_DAYS_SURVIVED, 1);
                    break;
                }
            case EventId.EntityInitialized:
                {
                    // Increment stat for units trained
                    Entity entity = args.Entity;
                    // Only friendly entities count as trained or built. Warrior is checked before
                    // villager, and villager before building, so an entity that matches several
                    // categories counts once, in the first one it matches.
                    if (entity != null && entity.TeamId == TeamID.Friendly)
                    {
                        if (entity.IsWarrior())
                        {
                            IncrementStat(STAT_WARRIORS_TRAINED, 1);
                        }
                        else if (entity.IsVillager())
                        {
                            IncrementStat(STAT_VILLAGERS_TRAINED, 1);
                        }
                        else if (entity.IsBuilding())
                        {
                            // Check building type
                            BuildingType type = BuildingType.Nothing;
                            if (entity.TryGetBuildingType(out type))
                            {
                                string statId = null;
                                // Building types not listed here leave statId null and count
                                // nothing. GoldMine is counted under the stone-mine stat.
                                switch (type)
                                {
                                    case BuildingType.House:
                                        statId = STAT_HOUSES_BUILT;
                                        break;
                                    case BuildingType.BaseTurret:
                                        statId = STAT_ARCHER_TOWERS_BUILT;
                                        break;
                                    case BuildingType.Farm:
                                        statId = STAT_FARMS_BUILT;
                                        break;
                                    case BuildingType.Tree:
                                        statId = STAT_TREES_BUILT;
                                        break;
                                    case BuildingType.GoldMine:
                                        statId = STAT_STONEMINES_BUILT;
                                        break;
                                }
                                if (!string.IsNullOrEmpty(statId))
                                {
                                    IncrementStat(statId, 1);
                                }
                            }
                        }
                    }
                    break;
                }
            case EventId.EntityDied:
                {
                    // Increment stat for enemies killed
                    Entity entity = args.Entity;
                    if (entity != null)
                    {
                        // Any enemy-team death counts as an enemy defeated, whatever its kind.
                        // Friendly deaths are split into warriors, villagers and entities tagged
                        // as deer, and deaths on any other team count nothing.
                        if (entity.TeamId == TeamID.Enemy)
                        {
                            IncrementStat(STAT_ENEMIES_DEFEATED, 1);
                        }
                        else if (entity.TeamId == TeamID.Friendly)
                        {
                            if (entity.IsWarrior())
                            {
                                IncrementStat(STAT_WARRIORS_DEAD, 1);
                            }
                            else if (entity.IsVillager())
                            {
                                IncrementStat(STAT_VILLAGERS_DEAD, 1);
                            }
                            else if (entity.HasTag(Constants.ENTITY_TAG_DEER))
                            {
                                IncrementStat(STAT_DEERS_KILLED, 1);
                            }
                        }
                    }
                    break;
                }
            case EventId.ResourceDeltaChanged:
                {
                    // Collect resource stats
                    int delta = args.IntValue;
                    // A zero or negative delta is skipped, so the collected totals never go down
                    // here. Any type other than Wood or Stone is counted as food. Example: a delta
                    // of 5 with ResourceType.Wood adds 5 to the wood stat in both dictionaries.
                    if (delta > 0)
                    {
                        string statId = STAT_RES_FOOD_COLLECTED;
                        if (args.ResourceType == ResourceType.Wood)
                        {
                            statId = STAT_RES_WOOD_COLLECTED;
                        }
                        else if (args.ResourceType == ResourceType.Stone)
                        {
                            statId = STAT_RES_STONE_COLLECTED;
                        }
                        IncrementStat(statId, args.IntValue);
                    }
                    break;
                }
            case EventId.GameStarted:
                {
                    IncrementStat(STAT_GAMES_STARTED, 1);
                    break;
                }
            case EventId.GameOver:
                {
                    // Every GameOver counts as an ended game, and BoolValue then picks won (true)
                    // or lost (false). As long as only this event changes them, ended always
                    // equals won plus lost.
                    IncrementStat(STAT_GAMES_ENDED, 1);
                    // Increment games won/lost
                    if (args.BoolValue)
                    {
                        IncrementStat(STAT_GAMES_WON, 1);
                    }
                    else
                    {
                        IncrementStat(STAT_GAMES_LOST, 1);
                    }
                    break;
                }
        }
    }

    /// <summary>
    /// Adds amount to the entry in each dictionary and ignores ids without an entry. The change
    /// sticks because Stat is a class, so the local variable refers to the same object the
    /// dictionary holds; if Stat became a struct, every increment would be silently lost.
    /// </summary>
    private void IncrementStat(string statId, int amount = 1)
    {
        if (allTimeStats.ContainsKey(statId))
        {
            Stat stat = allTimeStats[statId];
            stat.Value += amount;
        }
        if (currentStats.ContainsKey(statId))
        {
            Stat stat = currentStats[statId];
            stat.Value += amount;
        }
    }

    /// <summary>
    /// Reads each listed stat from its own tag. A missing tag leaves that value as it is, which is
    /// 0 right after construction. Increments made before this call are overwritten for every stat
    /// that has a saved tag.
    /// </summary>
    public void LoadAllTimeStats()
    {
        for (int i = 0; i < statList.Count; i++)
        {
            var statId = statList[i];
            Stat stat = allTimeStats[statId];
            string saveTag = SAVE_FILE_NAME + "?tag=" + statId;
            if (ES2.Exists(saveTag))
            {
                stat.Value = ES2.Load<int>(saveTag);
            }
        }
    }

    public void SaveAllTimeStats()
    {
        for (int i = 0; i < statList.Count; i++)
        {
            var statId = statList[i];
            Stat stat = allTimeStats[statId];
            // Writes every all-time stat to its tag, overwriting the old value whether or not it
            // changed.
            ES2.Save<int>(stat.Value, SAVE_FILE_NAME + "?tag=" + statId);
        }
    }

    /// <summary>
    /// Reads exactly one int per listed stat, in list order, with no ids stored, so the stream must
    /// have been written by Save with the same list. Only the per-game counters are restored here.
    /// </summary>
    public void Load(ES2Reader reader)
    {
        for (int i = 0; i < statList.Count; i++)
        {
            var statId = statList[i];
            Stat stat = currentStats[statId];
            stat.Value = reader.Read<int>();
        }

    }

    public void Save(ES2Writer writer)
    {
        for (int i = 0; i < statList.Count; i++)
        {
            var statId = statList[i];
            Stat stat = currentStats[statId];
            writer.Write<int>(stat.Value);
        }
    }

    /// <summary>
    /// Mutable holder for one counter, shared by reference between its dictionary and the code that
    /// increments it.
    /// </summary>
    private class Stat
    {
        public Stat(string id, int value)
        {
            Id = id;
            Value = value;
        }
        public string Id { get; private set; }

        public int Value
        {
            get;
            set;
        }

        public void Reset()
        {
            Value = 0;
        }
    }
}
