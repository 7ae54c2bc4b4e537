using ValtaNix;

/// <summary>
/// One goal of the challenge list: its group (ChallengeManager.GROUP) and place in it, the levels
/// it is open at, the goal it waits for, what has to be done (m_TypeInfo: a CHALLENGECODE, its
/// target and the count), its texts and icons, the window it leads to and up to maxRewardNum
/// rewards.
/// </summary>
public class ChallengeTable : NrTableData
{
	public const int maxRewardNum = 4;

	/// <summary>
	/// What the goal asks: type is a ChallengeManager.CHALLENGECODE.
	/// </summary>
	public class TypeInfo
	{
		public int type;
		public int target;
		public int count;
	}

	/// <summary>
	/// One reward: type 1 is an item (param1 the item, param2 its count), type 2 experience
	/// (param1 the amount); 0 is an empty slot.
	/// </summary>
	public class RewardInfo
	{
		public int type;
		public int param1;
		public int param2;
	}

	public int m_Unique;
	public short m_nGroup;
	public int m_nOrder;
	public int m_nLevel;
	public int m_nMinCastleLevel;
	public int m_nMaxCastleLevel;
	public int m_nConditionUnique;
	public int m_nSpecailTypePage;
	public int m_nSpecailTypeCategory;
	public bool m_bHidden;
	public string m_szTitleTextKey = string.Empty;
	public string m_szConditionTextKey = string.Empty;
	public string m_szIconKey = string.Empty;
	public string m_szListIcon = string.Empty;
	public string m_szMoveUI = string.Empty;
	public TypeInfo m_TypeInfo = new TypeInfo();
	public RewardInfo[] m_RewardInfo = new RewardInfo[maxRewardNum];

	public ChallengeTable()
	{
		for (int i = 0; i < maxRewardNum; i++)
			m_RewardInfo[i] = new RewardInfo();
	}

	/// <summary>
	/// Columns: unique, group, order, level, lowest and highest castle level, condition goal,
	/// special page and category, hidden, title, condition text, icon, list icon, window to open,
	/// goal type, target and count, then type, param1 and param2 of each reward.
	/// </summary>
	public override void SetData(NDataReader.Row tsRow)
	{
		int i = 0;
		tsRow.GetColumn(i++, out m_Unique);
		tsRow.GetColumn(i++, out m_nGroup);
		tsRow.GetColumn(i++, out m_nOrder);
		tsRow.GetColumn(i++, out m_nLevel);
		tsRow.GetColumn(i++, out m_nMinCastleLevel);
		tsRow.GetColumn(i++, out m_nMaxCastleLevel);
		tsRow.GetColumn(i++, out m_nConditionUnique);
		tsRow.GetColumn(i++, out m_nSpecailTypePage);
		tsRow.GetColumn(i++, out m_nSpecailTypeCategory);
		tsRow.GetColumn(i++, out m_bHidden);
		tsRow.GetColumn(i++, out m_szTitleTextKey);
		tsRow.GetColumn(i++, out m_szConditionTextKey);
		tsRow.GetColumn(i++, out m_szIconKey);
		tsRow.GetColumn(i++, out m_szListIcon);
		tsRow.GetColumn(i++, out m_szMoveUI);
		tsRow.GetColumn(i++, out m_TypeInfo.type);
		tsRow.GetColumn(i++, out m_TypeInfo.target);
		tsRow.GetColumn(i++, out m_TypeInfo.count);
		for (int r = 0; r < maxRewardNum; r++)
		{
			tsRow.GetColumn(i++, out m_RewardInfo[r].type);
			tsRow.GetColumn(i++, out m_RewardInfo[r].param1);
			tsRow.GetColumn(i++, out m_RewardInfo[r].param2);
		}
	}
}
