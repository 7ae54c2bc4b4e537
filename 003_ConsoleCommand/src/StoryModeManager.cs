/*
 * Holds the story mode tables, filled row by row through the Add methods, in dictionaries keyed by
 * story unique, by a packed difficulty, story and mission key, by reward unique, by difficulty, by
 * draw count and by direction uniques. A story's missions stay in a list sorted by index, and
 * story-wide fields such as the title and the previous and next story are read from its
 * lowest-index mission. A story belongs to a difficulty when a detail row exists for its mission
 * 0, and difficulty chains are walked through those previous and next links. The getters return a
 * neutral value (0, -1, an empty string or null) for a missing key.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Story mode's tables, kept as their loaders hand them over, and the answers the story windows
/// ask of them: the stories and their missions, what a mission costs and gives at each
/// difficulty, the ranks by clear time, the cost of reward draws and the dialogues' directions.
/// </summary>
public class StoryModeManager : NrTSingleton<StoryModeManager>
{
    /// <summary>
    /// The numeric value, cast to short, is the difficulty key of the detail and rank tables.
    /// </summary>
    public enum eDifficulty
    {
        NONE = 0,
        LEVEL1 = 1,
        LEVEL2 = 2,
        LEVEL3 = 3,
        LEVEL4 = 4,
        LEVEL5 = 5,
    }

    /// <summary>
    /// A mission's clear rank; NONE not cleared, OVER_RANK cleared slower than every rank.
    /// </summary>
    public enum eRank
    {
        NONE = 0,
        /// <summary>
        /// S to C line up with the rank table's times in order: in GetRank, the time at position i
        /// gives S + i.
        /// </summary>
        S = 1,
        A = 2,
        B = 3,
        C = 4,
        OVER_RANK = 5,
    }

    public const int RANK_NUM = 4;
    /// <summary>
    /// Prefixed to a mission's bgImg name to form the Resources path that GetBGImg loads.
    /// </summary>
    public const string BG_PATH = "Texture/StoryMode/";

    /// <summary>
    /// Generals on the player's side, and on both sides of a battle.
    /// </summary>
    public readonly int MEMBER_NUM = 5;
    public readonly int FULL_GENERAL_NUM = 10;

    /// <summary>
    /// Sorted by story unique, so the scan in GetFirstStoryUnique meets the lowest unique first.
    /// </summary>
    private SortedDictionary<int, List<StoryModeTable>> m_kStory = new SortedDictionary<int, List<StoryModeTable>>();
    private Dictionary<long, StoryModeDifficultyDetailTable> m_kDetail = new Dictionary<long, StoryModeDifficultyDetailTable>();
    private Dictionary<int, StoryModeRewardTable> m_kReward = new Dictionary<int, StoryModeRewardTable>();
    private Dictionary<short, StoryModeRankTable> m_kRank = new Dictionary<short, StoryModeRankTable>();
    /// <summary>
    /// Maps the draw count at which a cost starts to its gold; kept sorted so GetStoryModeCost can
    /// scan in ascending order.
    /// </summary>
    private SortedDictionary<int, int> m_kCost = new SortedDictionary<int, int>();
    private Dictionary<long, StoryModeDirectingMainTable> m_kDirectingMain = new Dictionary<long, StoryModeDirectingMainTable>();
    /// <summary>
    /// Holds each direction unique's steps keyed by order; the SortedList keeps them ascending, so
    /// position i is the step with the i-th smallest order.
    /// </summary>
    private Dictionary<long, SortedList<int, StoryModeDirectingTable>> m_kDirecting = new Dictionary<long, SortedList<int, StoryModeDirectingTable>>();

    private StoryModeManager()
    {
    }

    #region loaders

    public void AddStoryModeTable(StoryModeTable table)
    {
        List<StoryModeTable> missions;
        if (!m_kStory.TryGetValue(table.unique, out missions))
        {
            missions = new List<StoryModeTable>();
            m_kStory.Add(table.unique, missions);
        }
        // A row whose index is already present is kept beside the old one, not in its place.
        missions.Add(table);
        // Sorted again on every add, so the list stays ordered by index whatever order the rows
        // load in; GetStory depends on element 0 having the lowest index.
        missions.Sort((a, b) => a.index.CompareTo(b.index));
    }

    public void AddStoryModeDetailTable(StoryModeDifficultyDetailTable table)
    {
        // A second row with the same difficulty, story and index replaces the first; the same
        // holds for the reward, rank, cost and direction-main tables below.
        m_kDetail[DetailKey(table.difficulty, table.unique, table.index)] = table;
    }

    public void AddStoryModeRewardTable(StoryModeRewardTable table)
    {
        m_kReward[table.unique] = table;
    }

    public void AddStoryModeRankTable(StoryModeRankTable table)
    {
        m_kRank[table.difficulty] = table;
    }

    public void AddStoryModeCostTable(StoryModeCostTable table)
    {
        m_kCost[table.rewardCount] = table.gold;
    }

    public void AddStoryModeDirectingMainTable(StoryModeDirectingMainTable table)
    {
        m_kDirectingMain[table.mainUnique] = table;
    }

    public void AddStoryModeDirectingTable(StoryModeDirectingTable table)
    {
        SortedList<int, StoryModeDirectingTable> directions;
        if (!m_kDirecting.TryGetValue(table.directionUnique, out directions))
        {
            directions = new SortedList<int, StoryModeDirectingTable>();
            m_kDirecting.Add(table.directionUnique, directions);
        }
        // A repeated order within one direction replaces the earlier step.
        directions[table.order] = table;
    }

    #endregion

    #region stories and missions

    private static long DetailKey(short difficulty, int unique, short index)
    {
        // Packs the difficulty into bits 48 and up, the story unique into bits 16 to 47 and the
        // mission index into bits 0 to 15. The casts through uint and ushort keep a negative
        // unique or index from spilling into the other fields. Example: difficulty 2, story 1001
        // (0x3E9) and index 3 give 0x0002000003E90003.
        return ((long)difficulty << 48) | ((long)(uint)unique << 16) | (ushort)index;
    }

    private StoryModeTable GetMission(int unique, short index)
    {
        List<StoryModeTable> missions;
        if (!m_kStory.TryGetValue(unique, out missions))
        {
            return null;
        }
        // Searches the story's missions one by one; the result is null when the story or the index
        // is not there.
        foreach (StoryModeTable mission in missions)
        {
            if (mission.index == index)
            {
                return mission;
            }
        }
        return null;
    }

    private StoryModeTable GetStory(int unique)
    {
        List<StoryModeTable> missions;
        if (!m_kStory.TryGetValue(unique, out missions) || missions.Count == 0)
        {
            return null;
        }
        return missions[0];
    }

    public bool IsValidUnique(int unique)
    {
        return m_kStory.ContainsKey(unique);
    }

    public int GetMissionNum(int unique)
    {
        List<StoryModeTable> missions;
        if (!m_kStory.TryGetValue(unique, out missions))
        {
            return 0;
        }
        return missions.Count;
    }

    public string GetStoryTitle(int unique)
    {
        StoryModeTable story = GetStory(unique);
        if (story == null)
        {
            return string.Empty;
        }
        return NrTSingleton<TableText>.Instance.GetTextByInterface(story.titleTextKey);
    }

    public int GetNextStoryUnique(int unique)
    {
        StoryModeTable story = GetStory(unique);
        // Gives 0 when the story is unknown. In the difficulty walks, 0 ends a chain unless a
        // story 0 has a detail row.
        return story == null ? 0 : story.nextUnique;
    }

    public int GetPreStoryUnique(int unique)
    {
        StoryModeTable story = GetStory(unique);
        return story == null ? 0 : story.preUnique;
    }

    public int GetAllClearRewardUnique(int unique)
    {
        StoryModeTable story = GetStory(unique);
        return story == null ? 0 : story.allClearRewardUnique;
    }

    private bool IsStoryInDifficulty(short difficulty, int unique)
    {
        // Example: with a detail row for difficulty 1, story 101 and index 0, story 101 is in
        // difficulty 1 even if its later missions have no rows.
        return m_kStory.ContainsKey(unique) && m_kDetail.ContainsKey(DetailKey(difficulty, unique, 0));
    }

    /// <summary>
    /// The story that opens a difficulty: the first one played at it whose previous story is not.
    /// </summary>
    public int GetFirstStoryUnique(short difficulty)
    {
        foreach (int unique in m_kStory.Keys)
        {
            // A story qualifies when its previous story is not in the same difficulty, which
            // includes having none (0). Example: stories 101, 102 and 103 all in difficulty 1,
            // linked 101→102→103, with 101's previous story 0, return 101; with no match the
            // result is 0.
            if (IsStoryInDifficulty(difficulty, unique) && !IsStoryInDifficulty(difficulty, GetPreStoryUnique(unique)))
            {
                return unique;
            }
        }
        return 0;
    }

    /// <summary>
    /// The story that closes a difficulty: the end of the chain from its first story.
    /// </summary>
    public int GetLastStoryUnique(short difficulty)
    {
        int unique = GetFirstStoryUnique(difficulty);
        // The walk takes at most as many steps as there are stories, so next links that loop back
        // still end.
        int count = m_kStory.Count;
        while (unique > 0 && count-- > 0)
        {
            int next = GetNextStoryUnique(unique);
            // Stops at the first next story not in this difficulty. Example: 101→102→103→104 with
            // no difficulty-1 row for 104 gives 103; a first story of 0 returns 0 at once.
            if (!IsStoryInDifficulty(difficulty, next))
            {
                break;
            }
            unique = next;
        }
        return unique;
    }

    public long GetGeneralKind(int unique, short index)
    {
        StoryModeTable mission = GetMission(unique, index);
        return mission == null ? 0 : mission.generalKind;
    }

    public Texture GetBGImg(int unique, short index)
    {
        StoryModeTable mission = GetMission(unique, index);
        if (mission == null)
        {
            return null;
        }
        return GetBGImg(mission.bgImg);
    }

    public Texture GetBGImg(string bgName)
    {
        if (string.IsNullOrEmpty(bgName))
        {
            return null;
        }
        // The loaded resource is cast with as, so anything that is not a Texture2D gives null.
        return Teldetec.Memory.ResourceCache.LoadFromResources(BG_PATH + bgName) as Texture2D;
    }

    public int GetBossCMD(int unique, short index)
    {
        StoryModeTable mission = GetMission(unique, index);
        return mission == null ? 0 : mission.bossCMD;
    }

    public string GetMissionComment(int unique, short index)
    {
        StoryModeTable mission = GetMission(unique, index);
        if (mission == null)
        {
            return string.Empty;
        }
        return NrTSingleton<TableText>.Instance.GetTextByInterface(mission.missionCommentTextKey);
    }

    public int GetStartDialogue(int unique, short index)
    {
        StoryModeTable mission = GetMission(unique, index);
        // Gives -1 for an unknown mission, so it stays apart from a dialogue id of 0.
        return mission == null ? -1 : mission.startDialogue;
    }

    public int GetEndDialogue(int unique, short index)
    {
        StoryModeTable mission = GetMission(unique, index);
        return mission == null ? -1 : mission.endDialogue;
    }

    #endregion

    #region difficulty details and rewards

    public StoryModeDifficultyDetailTable GetStroyModeDetailTable(StoryModeManager.eDifficulty difficulty, int unique, short index)
    {
        StoryModeDifficultyDetailTable table;
        // A missing row leaves table null, which the cost and reward getters turn into 0.
        m_kDetail.TryGetValue(DetailKey((short)difficulty, unique, index), out table);
        return table;
    }

    public int GetCostAP(StoryModeManager.eDifficulty difficulty, int unique, short index)
    {
        StoryModeDifficultyDetailTable table = GetStroyModeDetailTable(difficulty, unique, index);
        return table == null ? 0 : table.costAP;
    }

    public int GetNormalRewardUnique(StoryModeManager.eDifficulty difficulty, int unique, short index)
    {
        StoryModeDifficultyDetailTable table = GetStroyModeDetailTable(difficulty, unique, index);
        return table == null ? 0 : table.normalRewardUnique;
    }

    public StoryModeRewardTable GetStoryModeReward(int rewardUnique)
    {
        StoryModeRewardTable table;
        m_kReward.TryGetValue(rewardUnique, out table);
        return table;
    }

    private StoryModeRewardTable.RewardInfo GetRewardInfo(int rewardUnique, short index)
    {
        StoryModeRewardTable table = GetStoryModeReward(rewardUnique);
        // A missing reward or an index outside rewardInfos gives null, which the three getters
        // below turn into 0 or an empty string.
        if (table == null || index < 0 || index >= table.rewardInfos.Length)
        {
            return null;
        }
        return table.rewardInfos[index];
    }

    public long GetNormalRewardItemUnique(int rewardUnique, short index)
    {
        StoryModeRewardTable.RewardInfo info = GetRewardInfo(rewardUnique, index);
        return info == null ? 0 : info.itemUnique;
    }

    public long GetNormalRewardItemNum(int rewardUnique, short index)
    {
        StoryModeRewardTable.RewardInfo info = GetRewardInfo(rewardUnique, index);
        return info == null ? 0 : info.itemNum;
    }

    public string GetNormalRewardCardStyle(int rewardUnique, short index)
    {
        StoryModeRewardTable.RewardInfo info = GetRewardInfo(rewardUnique, index);
        return info == null ? string.Empty : info.cardStyle;
    }

    /// <summary>
    /// The gold of the next reward draw after rewardCount draws; past the table's end, the last
    /// cost.
    /// </summary>
    public int GetStoryModeCost(int rewardCount)
    {
        int gold = 0;
        // Keeps the gold of the last key not above rewardCount. Example: costs {0: 100, 3: 200, 6:
        // 500} give 100 for 2, 200 for 4 and 500 for 10; when the first key is above rewardCount,
        // the result is 0.
        foreach (KeyValuePair<int, int> cost in m_kCost)
        {
            if (cost.Key > rewardCount)
            {
                break;
            }
            gold = cost.Value;
        }
        return gold;
    }

    /// <summary>
    /// The bonus a boss's stats give its skill: intellect for a fan, strength for other weapons.
    /// </summary>
    public int GetMagicStatusBonus(eCHAR_WEAPON_TYPE weapon, int STR, int INT)
    {
        if (weapon == eCHAR_WEAPON_TYPE.FAN)
        {
            return INT;
        }
        return STR;
    }

    #endregion

    #region difficulty and rank

    public string GetDifficultyName(StoryModeManager.eDifficulty difficulty)
    {
        StoryModeRankTable table;
        if (!m_kRank.TryGetValue((short)difficulty, out table))
        {
            // Without a rank row, the enum name itself, such as LEVEL2, is shown.
            return difficulty.ToString();
        }
        return NrTSingleton<TableText>.Instance.GetTextByInterface(table.nameTextKey);
    }

    public int GetRangNum()
    {
        return RANK_NUM;
    }

    /// <summary>
    /// The best rank whose time the clear time is within; OVER_RANK past the slowest one, NONE
    /// for a difficulty with no ranks.
    /// </summary>
    public StoryModeManager.eRank GetRank(StoryModeManager.eDifficulty difficulty, short clearTime)
    {
        StoryModeRankTable table;
        if (!m_kRank.TryGetValue((short)difficulty, out table))
        {
            return eRank.NONE;
        }
        // The first time not below clearTime decides the rank. Example: times {60, 90, 120, 180}
        // give A for 75, B for 95, C for 180 and OVER_RANK for 200; an empty time list also gives
        // OVER_RANK, not NONE.
        for (int i = 0; i < table.rankTime.Length; i++)
        {
            if (clearTime <= table.rankTime[i])
            {
                return (eRank)((int)eRank.S + i);
            }
        }
        return eRank.OVER_RANK;
    }

    /// <summary>
    /// The time limit of the rank the clear time reaches; the slowest rank's time past it.
    /// </summary>
    public short GetRankTime(StoryModeManager.eDifficulty difficulty, short clearTime)
    {
        StoryModeRankTable table;
        if (!m_kRank.TryGetValue((short)difficulty, out table) || table.rankTime.Length == 0)
        {
            return 0;
        }
        // Same scan as GetRank, returning the bound instead of the rank. Example: times {60, 90,
        // 120, 180} give 120 for 95 and 180 for 200.
        for (int i = 0; i < table.rankTime.Length; i++)
        {
            if (clearTime <= table.rankTime[i])
            {
                return table.rankTime[i];
            }
        }
        return table.rankTime[table.rankTime.Length - 1];
    }

    #endregion

    #region directions

    public long GetNextDirectionMainUnique(long mainUnique)
    {
        StoryModeDirectingMainTable table;
        if (!m_kDirectingMain.TryGetValue(mainUnique, out table))
        {
            // Gives -1 for an unknown main unique; otherwise the row's own next unique is returned
            // as it stands.
            return -1L;
        }
        return table.nextMainUnique;
    }

    public long GetDirectionUnique(long mainUnique)
    {
        StoryModeDirectingMainTable table;
        if (!m_kDirectingMain.TryGetValue(mainUnique, out table))
        {
            return -1L;
        }
        return table.directionUnique;
    }

    public int GetDirectionNum(long directionUnique)
    {
        SortedList<int, StoryModeDirectingTable> directions;
        if (!m_kDirecting.TryGetValue(directionUnique, out directions))
        {
            return 0;
        }
        return directions.Count;
    }

    /// <summary>
    /// The direction at a position (0 the first) of a step, in order.
    /// </summary>
    private StoryModeDirectingTable GetDirection(long directionUnique, int order)
    {
        SortedList<int, StoryModeDirectingTable> directions;
        if (!m_kDirecting.TryGetValue(directionUnique, out directions) || order < 0 || order >= directions.Count)
        {
            return null;
        }
        // Values is read by position, not by order key. Example: steps with orders 10, 20 and 30
        // give the order-20 step at position 1.
        return directions.Values[order];
    }

    public bool IsValidDirectionUnique(long directionUnique, int order)
    {
        return GetDirection(directionUnique, order) != null;
    }

    public int GetDirectionType(long directionUnique, int order)
    {
        StoryModeDirectingTable table = GetDirection(directionUnique, order);
        return table == null ? -1 : table.type;
    }

    /// <summary>
    /// A direction's parameter read as T; T's default when the direction, the parameter or its
    /// text is missing or does not read as T.
    /// </summary>
    public T GetDirectionParamData<T>(long directionUnique, int order, int paramIndex)
    {
        StoryModeDirectingTable table = GetDirection(directionUnique, order);
        if (table == null || paramIndex < 0 || paramIndex >= table.param.Length || table.param[paramIndex] == null)
        {
            return default(T);
        }
        try
        {
            // Parsed with the invariant culture, so "1.5" reads as 1.5 for float whatever the
            // device's locale. A value outside T's range, such as "300" for byte, throws
            // OverflowException, which the catches below do not take.
            return (T)Convert.ChangeType(table.param[paramIndex], typeof(T), System.Globalization.CultureInfo.InvariantCulture);
        }
        catch (FormatException)
        {
            return default(T);
        }
        catch (InvalidCastException)
        {
            return default(T);
        }
    }

    #endregion
}
