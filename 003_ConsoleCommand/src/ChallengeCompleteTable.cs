using ValtaNix;

/// <summary>
/// One step of a challenge group's completion rewards: the step's index, the number of goals it
/// takes (added up over the steps into completeCountMax by ChallengeManager) and its reward.
/// </summary>
public class ChallengeCompleteTable : NrTableData
{
	/// <summary>
	/// Slots a reward shows: the items and then the experience.
	/// </summary>
	public const int REWARD_NUM = 5;
	public const int REWARD_ITEM_NUM = 4;

	public class ItemRewardInfo
	{
		public long itemUnique;
		public int itemNum;
	}

	public class RewardInfo
	{
		public ItemRewardInfo[] itemRewardsInfo = new ItemRewardInfo[REWARD_ITEM_NUM];
		public int rewardEXP;

		public RewardInfo()
		{
			for (int i = 0; i < REWARD_ITEM_NUM; i++)
				itemRewardsInfo[i] = new ItemRewardInfo();
		}
	}

	public int challengeGroup;
	public int completeIndex;
	public short completeCondition;
	public int completeCountMax;
	public RewardInfo rewardInfo = new RewardInfo();

	/// <summary>
	/// Columns: group, step index, goals it takes, experience, then item and count of each slot.
	/// </summary>
	public override void SetData(NDataReader.Row tsRow)
	{
		int i = 0;
		tsRow.GetColumn(i++, out challengeGroup);
		tsRow.GetColumn(i++, out completeIndex);
		tsRow.GetColumn(i++, out completeCondition);
		tsRow.GetColumn(i++, out rewardInfo.rewardEXP);
		for (int r = 0; r < REWARD_ITEM_NUM; r++)
		{
			tsRow.GetColumn(i++, out rewardInfo.itemRewardsInfo[r].itemUnique);
			tsRow.GetColumn(i++, out rewardInfo.itemRewardsInfo[r].itemNum);
		}
	}
}
