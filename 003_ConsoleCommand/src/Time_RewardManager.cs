/// <summary>
/// Static store for the timed reward status last received through SetRewardData, read back by the
/// getters. SetRewardData also raises a one-shot flag that NeedSetting returns true for once and
/// then clears, so only the first caller after an update sees it. It passes the check state and
/// left time to the open territory dialog's ferry manager, and does nothing more when that dialog
/// is absent. IsEnd tests the check state against 3, the value of END in Time_Reward_State.
/// </summary>
public class Time_RewardManager : NrTSingleton<Time_RewardManager>
{
	private static bool m_needSetting = false;

	private static short m_checkState;

	private static int m_leftTime;

	private static short m_rewardIndex;

	private static int m_rewardItemUnique;

	private static int m_rewardNum;

	public static short GetCheckState()
	{
		return Time_RewardManager.m_checkState;
	}

	public static int GetLeftTime()
	{
		return Time_RewardManager.m_leftTime;
	}

	public static short GetRewardIndex()
	{
		return Time_RewardManager.m_rewardIndex;
	}

	public static int GetRewardItemUnique()
	{
		return Time_RewardManager.m_rewardItemUnique;
	}

	public static int GetRewardItemNum()
	{
		return Time_RewardManager.m_rewardNum;
	}

	public static bool NeedSetting()
	{
		if (Time_RewardManager.m_needSetting)
		{
			Time_RewardManager.m_needSetting = false;
			return true;
		}
		return false;
	}

	public static void SetRewardData(short checkState, int leftTime, short rewardIndex, int rewardItemUnique, int rewardNum)
	{
		Time_RewardManager.m_checkState = checkState;
		Time_RewardManager.m_leftTime = leftTime;
		Time_RewardManager.m_rewardIndex = rewardIndex;
		Time_RewardManager.m_rewardItemUnique = rewardItemUnique;
		Time_RewardManager.m_rewardNum = rewardNum;
		Time_RewardManager.m_needSetting = true;
		DLG_TerritoryMain territoryMainDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<DLG_TerritoryMain>(G_ID.TERRITORY_MAIN_DLG, string.Empty);
		if (territoryMainDlg != null)
		{
			territoryMainDlg.ferryManager.SetFerryState(Time_RewardManager.m_checkState, Time_RewardManager.m_leftTime);
		}
	}

	public static bool IsEnd()
	{
		return Time_RewardManager.m_checkState == 3;
	}

	public enum Time_Reward_State
	{
		NONE,
		CHECKING,
		DONE,
		END
	}
}
