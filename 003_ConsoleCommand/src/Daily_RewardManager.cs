/// <summary>
/// The seven-day attendance rewards: the rewards of each day (DAILY_REWARD_INFO, five slots a
/// day), the last day claimed (-1 before the first), whether today's claim is done, whether the
/// player gets the newbie attendance, and whether the window was shown this login.
/// </summary>
public static class Daily_RewardManager
{
	public const int DAY_COUNT = 7;
	public const int SLOT_COUNT = 5;

	private static long[,] m_kRewardUnique = new long[DAY_COUNT, SLOT_COUNT];
	private static int[,] m_kRewardNum = new int[DAY_COUNT, SLOT_COUNT];
	private static int m_iLastCheckIndex = -1;
	private static bool m_bTodayCheckEnd;
	private static bool m_bNewbie;
	private static bool m_bNeedSetting;
	private static bool m_bShowEnd;

	/// <summary>
	/// The server's attendance: the last day claimed, whether today's claim is done and whether
	/// it is the newbie attendance. The window redraws on its next update.
	/// </summary>
	public static void SetData(int lastCheckIndex, bool todayCheckEnd, bool newbie)
	{
		m_iLastCheckIndex = lastCheckIndex;
		m_bTodayCheckEnd = todayCheckEnd;
		m_bNewbie = newbie;
		m_bNeedSetting = true;
	}

	/// <summary>
	/// The claim of a day was taken: it becomes the last day claimed and today's claim is done.
	/// </summary>
	public static void SetCheckToday(int checkIndex)
	{
		m_iLastCheckIndex = checkIndex;
		m_bTodayCheckEnd = true;
		m_bNeedSetting = true;
	}

	/// <summary>
	/// The rewards of one day (rewardUnique[i] pairs with rewardNum[i], as in the server's
	/// DAILY_REWARD_INFO); the slots past the arrays are emptied.
	/// </summary>
	public static void SetReward(int day, long[] rewardUnique, int[] rewardNum)
	{
		if (day < 0 || day >= DAY_COUNT)
		{
			return;
		}
		for (int i = 0; i < SLOT_COUNT; i++)
		{
			m_kRewardUnique[day, i] = (rewardUnique != null && i < rewardUnique.Length) ? rewardUnique[i] : 0L;
			m_kRewardNum[day, i] = (rewardNum != null && i < rewardNum.Length) ? rewardNum[i] : 0;
		}
		m_bNeedSetting = true;
	}

	/// <summary>
	/// True once after new data came in, so that the window redraws once.
	/// </summary>
	public static bool NeedSetting()
	{
		bool needSetting = m_bNeedSetting;
		m_bNeedSetting = false;
		return needSetting;
	}

	public static bool GetIsTodayCheckEnd()
	{
		return m_bTodayCheckEnd;
	}

	public static bool GetIsNewbie()
	{
		return m_bNewbie;
	}

	public static int GetLastCheckIndex()
	{
		return m_iLastCheckIndex;
	}

	public static void SetShowEnd(bool showEnd)
	{
		m_bShowEnd = showEnd;
	}

	public static bool GetShowEnd()
	{
		return m_bShowEnd;
	}

	/// <summary>
	/// The first reward of a day (the one its slot shows); 0 when the day has none.
	/// </summary>
	public static long GetRewardUnique(int day)
	{
		return GetRewardUnique(day, 0);
	}

	public static long GetRewardUnique(int day, int slot)
	{
		return IsSlot(day, slot) ? m_kRewardUnique[day, slot] : 0L;
	}

	public static int GetRewardNum(int day)
	{
		return GetRewardNum(day, 0);
	}

	public static int GetRewardNum(int day, int slot)
	{
		return IsSlot(day, slot) ? m_kRewardNum[day, slot] : 0;
	}

	private static bool IsSlot(int day, int slot)
	{
		return day >= 0 && day < DAY_COUNT && slot >= 0 && slot < SLOT_COUNT;
	}
}
