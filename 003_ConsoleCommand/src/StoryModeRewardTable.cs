using static ValtaNix.NDataReader;

/// <summary>
/// One reward set (StoryModeRewardTable): up to REWARD_NUM items, each with its count and the card
/// the result window turns over for it.
/// </summary>
public class StoryModeRewardTable
{
    public const int REWARD_NUM = 6;

    public class RewardInfo
    {
        public long itemUnique;
        public long itemNum;
        public string cardStyle = string.Empty;
    }

    public int unique;
    public RewardInfo[] rewardInfos = new RewardInfo[REWARD_NUM];

    public StoryModeRewardTable()
    {
        for (int i = 0; i < REWARD_NUM; i++)
        {
            rewardInfos[i] = new RewardInfo();
        }
    }

    /// <summary>
    /// Columns: unique, then item unique, count and card style for each slot.
    /// </summary>
    public void SetData(Row tsRow)
    {
        int col = 0;
        tsRow.GetColumn(col++, out unique);
        for (int i = 0; i < REWARD_NUM; i++)
        {
            tsRow.GetColumn(col++, out rewardInfos[i].itemUnique);
            tsRow.GetColumn(col++, out rewardInfos[i].itemNum);
            tsRow.GetColumn(col++, out rewardInfos[i].cardStyle);
        }
    }
}
