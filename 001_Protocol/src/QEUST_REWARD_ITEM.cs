using System;
using static ValtaNix.NDataReader;

/// <summary>
/// One grade's reward of a quest (Quest_Reward table): experience, money and up to five items.
/// </summary>
public class QEUST_REWARD_ITEM
{
    public class REWARD_ITEM
    {
        public Int64 i64RewardItemUnique;
        public Int32 i32RewardItemNum;
    }

    public String strQuestUnique = String.Empty;
    /// <summary>
    /// 1-based grade; AddQuestReward stores grade 1 in slot 0.
    /// </summary>
    public Int32 i32Grade;
    public Int64 i64RewardExp;
    public Int64 i64RewardMoney;
    public const int ITEM_REWARD_MAX = 5;
    public REWARD_ITEM[] ItemReward = new REWARD_ITEM[ITEM_REWARD_MAX];

    public QEUST_REWARD_ITEM()
    {
        for (int i = 0; i < ItemReward.Length; i++)
        {
            ItemReward[i] = new REWARD_ITEM();
        }
    }

    /// <summary>
    /// Columns: quest unique, grade, experience, money, then an (item unique, count) pair for each
    /// of the five items.
    /// </summary>
    public void SetData(Row tsRow)
    {
        int col = 0;
        tsRow.GetColumn(col++, out strQuestUnique);
        tsRow.GetColumn(col++, out i32Grade);
        tsRow.GetColumn(col++, out i64RewardExp);
        tsRow.GetColumn(col++, out i64RewardMoney);
        for (int i = 0; i < ItemReward.Length; i++)
        {
            tsRow.GetColumn(col++, out ItemReward[i].i64RewardItemUnique);
            tsRow.GetColumn(col++, out ItemReward[i].i32RewardItemNum);
        }
    }
}
