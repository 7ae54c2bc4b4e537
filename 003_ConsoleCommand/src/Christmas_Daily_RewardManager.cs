/// <summary>
/// The holiday attendance event: like the daily attendance (seven days, five reward slots a day,
/// the last day claimed, today's claim), found among the server's events by its code. The
/// server may answer that the event has failed (ended or under maintenance); until its data has
/// come in, the territory does not decide whether to show the window.
/// </summary>
public static class Christmas_Daily_RewardManager
{
	public const string EVENT_CODE = "christmas_daily_reward";
	public const int DAY_COUNT = 7;
	public const int SLOT_COUNT = 5;

	private static long[,] m_kRewardUnique = new long[DAY_COUNT, SLOT_COUNT];
	private static int[,] m_kRewardNum = new int[DAY_COUNT, SLOT_COUNT];
	private static int m_iLastCheckIndex = -1;
	private static bool m_bTodayCheckEnd;
	private static bool m_bNeedSetting;
	private static bool m_bShowEnd;
	private static bool m_bFailed;
	private static bool m_bDataSetEnd;

	public static string GetEventCode()
	{
		return EVENT_CODE;
	}

	/// <summary>
	/// The server's event attendance: the last day claimed and whether today's claim is done.
	/// </summary>
	public static void SetData(int lastCheckIndex, bool todayCheckEnd)
	{
		m_iLastCheckIndex = lastCheckIndex;
		m_bTodayCheckEnd = todayCheckEnd;
		m_bFailed = false;
		m_bDataSetEnd = true;
		m_bNeedSetting = true;
	}

	/// <summary>
	/// The server answered that the event cannot be used now (ended or under maintenance).
	/// </summary>
	public static void SetFailed()
	{
		m_bFailed = true;
		m_bDataSetEnd = true;
	}

	public static void SetCheckToday(int checkIndex)
	{
		m_iLastCheckIndex = checkIndex;
		m_bTodayCheckEnd = true;
		m_bNeedSetting = true;
	}

	public static bool IsFailed()
	{
		return m_bFailed;
	}

	public static bool IsDataSetEnd()
	{
		return m_bDataSetEnd;
	}

	/// <summary>
	/// The rewards of one day (rewardUnique[i] pairs with rewardNum[i], as in the server's
	/// CHRISTMAS_DAILY_REWARD_INFO); the slots past the arrays are emptied.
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
