using System.Collections.Generic;
using PROTOCOL;

/// <summary>
/// The player's challenges: the progress on each goal (Challenge_Info, by group, code and
/// target), the completion reward steps taken in each group, and when the daily, weekly and
/// monthly goals start over.
/// </summary>
public class UserChallengeInfo
{
    public const string CLEAR_COLOR = "1102";
    public const string NORMAL_COLOR = "1101";

    /// <summary>
    /// A goal as the lists show it: done, its reward waiting, and the colour of its text.
    /// </summary>
    public class ChallengeStatus
    {
        public bool isCleared;
        public bool canReward;
        public string colorText = string.Empty;
    }

    private Dictionary<long, Challenge_Info> m_kInfo = new Dictionary<long, Challenge_Info>();
    private Dictionary<short, int> m_kCompleteRewarded = new Dictionary<short, int>();
    private long m_lNextDailyInit;
    private long m_lNextWeeklyInit;
    private long m_lNextMonthlyInit;

    public void Init()
    {
        m_kInfo.Clear();
        m_kCompleteRewarded.Clear();
        m_lNextDailyInit = 0;
        m_lNextWeeklyInit = 0;
        m_lNextMonthlyInit = 0;
    }

    private static long Key(short group, int type, int target)
    {
        return ((long)group << 48) | ((long)(ushort)type << 32) | (uint)target;
    }

    /// <summary>
    /// The server's progress on a goal; it replaces what was kept.
    /// </summary>
    public void SetUserChallengeInfo(Challenge_Info info)
    {
        m_kInfo[Key(info.group, info.type, info.target)] = info;
    }

    public void SetCompleteRewardedCount(ChallengeManager.GROUP group, int count)
    {
        m_kCompleteRewarded[(short)group] = count;
    }

    public void SetInitializeTime(long nextDaily, long nextWeekly, long nextMonthly)
    {
        m_lNextDailyInit = nextDaily;
        m_lNextWeeklyInit = nextWeekly;
        m_lNextMonthlyInit = nextMonthly;
    }

    public Challenge_Info GetUserChallengeInfo(short group, int type, int target)
    {
        Challenge_Info info;
        m_kInfo.TryGetValue(Key(group, type, target), out info);
        return info;
    }

    public long GetValue(short group, int type, int target)
    {
        Challenge_Info info = GetUserChallengeInfo(group, type, target);
        return info == null ? 0 : info.value;
    }

    /// <summary>
    /// True when the reward of one order of the goal was taken.
    /// </summary>
    public bool HaveReward(short group, int type, int target, int orderNum)
    {
        Challenge_Info info = GetUserChallengeInfo(group, type, target);
        return info != null && orderNum >= 0 && orderNum < 64 && (info.rewardFlag & (1L << orderNum)) != 0;
    }

    /// <summary>
    /// The rewards taken over every order of the goal.
    /// </summary>
    public int GetRewardTotalFromSameTarget(short group, int type, int target)
    {
        Challenge_Info info = GetUserChallengeInfo(group, type, target);
        int count = 0;
        for (long flag = info == null ? 0 : info.rewardFlag; flag != 0; flag &= flag - 1)
        {
            count++;
        }
        return count;
    }

    public ChallengeStatus GetChallengeStatus(ChallengeTable table)
    {
        ChallengeStatus status = new ChallengeStatus();
        Challenge_Info info = GetUserChallengeInfo(table.m_nGroup, table.m_TypeInfo.type, table.m_TypeInfo.target);
        ChallengeManager.ChallengeProgressInfo progress = NrTSingleton<ChallengeManager>.Instance.GetChallengeProgressInfo(table, info);
        status.isCleared = progress.progressValue >= progress.conditionValue;
        int orderNum = NrTSingleton<ChallengeManager>.Instance.GetOrderNum(table.m_Unique);
        status.canReward = status.isCleared && !HaveReward(table.m_nGroup, table.m_TypeInfo.type, table.m_TypeInfo.target, orderNum);
        status.colorText = NrTSingleton<CTextParser>.Instance.GetTextColor(status.isCleared ? CLEAR_COLOR : NORMAL_COLOR);
        return status;
    }

    public int GetCompleteRewardedCount(ChallengeManager.GROUP group)
    {
        int count;
        m_kCompleteRewarded.TryGetValue((short)group, out count);
        return count;
    }

    /// <summary>
    /// The goals of the group done so far, and the goals its completion reward takes.
    /// </summary>
    public void GetCompleteAchieveInfo(ChallengeManager.GROUP group, out long currAchieve, out short totalAchieve)
    {
        currAchieve = 0;
        totalAchieve = NrTSingleton<ChallengeManager>.Instance.GetFirstCompleteRewardCondition(group);
        Dictionary<int, ChallengeTable> tables = NrTSingleton<ChallengeManager>.Instance.GetChallengeTables(group);
        if (tables == null)
        {
            return;
        }
        foreach (ChallengeTable table in tables.Values)
        {
            if (GetChallengeStatus(table).isCleared)
            {
                currAchieve++;
            }
        }
    }

    /// <summary>
    /// The step of the group's completion reward to take next.
    /// </summary>
    public int GetCompleteAchieveRewadIndex(ChallengeManager.GROUP group)
    {
        return NrTSingleton<ChallengeManager>.Instance.GetFirstCompleteRewardIndex(group) + GetCompleteRewardedCount(group);
    }

    /// <summary>
    /// True when the group's goals done reach what its completion reward takes and it was not
    /// taken yet.
    /// </summary>
    public bool CanGetChallengeCompleteReward(ChallengeManager.GROUP group)
    {
        long currAchieve;
        short totalAchieve;
        GetCompleteAchieveInfo(group, out currAchieve, out totalAchieve);
        return totalAchieve > 0 && currAchieve >= totalAchieve && GetCompleteRewardedCount(group) == 0;
    }

    public string GetNextDailyInitialzeTime()
    {
        return Plugin_Common.GetDueDatetoString(m_lNextDailyInit);
    }

    public string GetNextWeeklyInitialzeTime()
    {
        return Plugin_Common.GetDueDatetoString(m_lNextWeeklyInit);
    }

    public string GetNextMonthlyInitialzeTime()
    {
        return Plugin_Common.GetDueDatetoString(m_lNextMonthlyInit);
    }
}
