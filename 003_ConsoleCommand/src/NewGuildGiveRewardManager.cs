using System.Collections.Generic;

/// <summary>
/// NewGuildGiveRewardManager : NewGuildGiveReward 관리 Class
/// </summary>
public class NewGuildGiveRewardManager : NrTSingleton<NewGuildGiveRewardManager>
{
	List<GUILDGIVEREWARD_INFO> m_lsCollection = new List<GUILDGIVEREWARD_INFO>();
	Dictionary<int, GUILDGIVEREWARD_INFO> m_kGiveReward = new Dictionary<int, GUILDGIVEREWARD_INFO>();

	private NewGuildGiveRewardManager()
	{
	}

	public void Set_Value(GUILDGIVEREWARD_INFO a_cValue)
	{
		// A repeated valdatecUnique overwrites the earlier entry rather than throwing, so the last row
		// read wins.
		if (m_kGiveReward.ContainsKey(a_cValue.valdatecUnique))
		{
			m_kGiveReward[a_cValue.valdatecUnique] = a_cValue;
		}
		else
		{
			m_kGiveReward.Add(a_cValue.valdatecUnique, a_cValue);
		}
	}
	/// <summary>
	/// Hands out the stored dictionary itself, not a copy.
	/// </summary>
	public Dictionary<int, GUILDGIVEREWARD_INFO> GetRewardTable()
	{
		return m_kGiveReward;
	}
}
