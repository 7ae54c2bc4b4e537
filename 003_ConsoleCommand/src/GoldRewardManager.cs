using System.Collections.Generic;

/// <summary>
/// The rewards for gold bought in a month: each month's steps (GoldReward_Data rows, in table
/// order), read against the player's gold bought this month and rewards taken (GoldRewardInfo).
/// </summary>
public class GoldRewardManager : NrTSingleton<GoldRewardManager>
{
    private Dictionary<int, List<GoldReward_Data>> m_kMonth = new Dictionary<int, List<GoldReward_Data>>();

    private GoldRewardManager()
    {
    }

    public void Set_DataValue(GoldReward_Data data)
    {
        List<GoldReward_Data> steps;
        if (!m_kMonth.TryGetValue(data.Month, out steps))
        {
            steps = new List<GoldReward_Data>();
            m_kMonth.Add(data.Month, steps);
        }
        steps.Add(data);
    }

    private List<GoldReward_Data> GetSteps(int month)
    {
        List<GoldReward_Data> steps;
        if (!m_kMonth.TryGetValue(month, out steps))
        {
            steps = new List<GoldReward_Data>();
        }
        return steps;
    }

    private GoldRewardInfo GetUserInfo()
    {
        return NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.GetUserGoldReward();
    }

    /// <summary>
    /// The steps of the player's current month.
    /// </summary>
    public GoldReward_Data[] GetGoldReward_Data()
    {
        return GetSteps(GetUserInfo().m_Month).ToArray();
    }

    /// <summary>
    /// The gold a step of a month asks for; 0 past the month's steps.
    /// </summary>
    public int Get_BuyGold(int month, int index)
    {
        List<GoldReward_Data> steps = GetSteps(month);
        return (index < 0 || index >= steps.Count) ? 0 : steps[index].BuyGold;
    }

    /// <summary>
    /// True when the player already took the reward of this step.
    /// </summary>
    public bool Is_CheckBuyGold(int index)
    {
        return index < GetUserInfo().m_GoldRewardNum;
    }

    /// <summary>
    /// The steps of the player's month the gold bought reaches.
    /// </summary>
    public int GetMaxRewardNum()
    {
        GoldRewardInfo info = GetUserInfo();
        return GetReachedNum(info.m_Month, info.m_GoldPoint);
    }

    private int GetReachedNum(int month, int goldPoint)
    {
        int reachedCount = 0;
        foreach (GoldReward_Data data in GetSteps(month))
        {
            if (data.BuyGold <= goldPoint)
            {
                reachedCount++;
            }
        }
        return reachedCount;
    }

    /// <summary>
    /// True when the gold bought reaches a step whose reward is still to be taken.
    /// </summary>
    public bool Is_GoldReward(int month, int goldPoint)
    {
        return GetReachedNum(month, goldPoint) > GetUserInfo().m_GoldRewardNum;
    }

    /// <summary>
    /// How far the gold bought is towards the month's last step, from 0 to 1.
    /// </summary>
    public float GetGageValue()
    {
        GoldRewardInfo info = GetUserInfo();
        List<GoldReward_Data> steps = GetSteps(info.m_Month);
        int max = 0;
        foreach (GoldReward_Data data in steps)
        {
            if (data.BuyGold > max)
            {
                max = data.BuyGold;
            }
        }
        if (max <= 0)
        {
            return 0f;
        }
        return System.Math.Min(1f, (float)info.m_GoldPoint / max);
    }
}
