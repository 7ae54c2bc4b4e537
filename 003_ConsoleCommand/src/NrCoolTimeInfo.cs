/*
 * Wraps one protocol cooldown record and remembers the tick when it was set, so GetLeftTime can
 * count down with no further updates.
 */
using Protocol.Plugin.Define;

public class NrCoolTimeInfo
{
	private MY_COOLTIME_INFO MyCoolTimeInfo = new MY_COOLTIME_INFO();

	private long m_i64StartTime;

	public NrCoolTimeInfo()
	{
		Init();
	}

	public NrCoolTimeInfo(MY_COOLTIME_INFO cooltimeinfo)
	{
		MyCoolTimeInfo = cooltimeinfo;
		m_i64StartTime = Plugin_Common.GetTick();
	}

	public void Init()
	{
		MyCoolTimeInfo.ui8Type = 0;
		MyCoolTimeInfo.i64Unique = 0L;
		MyCoolTimeInfo.i32TimeLeft = 0;
		m_i64StartTime = 0L;
	}

	public void Set(MY_COOLTIME_INFO cooltimeinfo)
	{
		MyCoolTimeInfo = cooltimeinfo;
		m_i64StartTime = Plugin_Common.GetTick();
	}

	public byte GetCoolTimeType()
	{
		return MyCoolTimeInfo.ui8Type;
	}

	public long GetCoolTimeUnique()
	{
		return MyCoolTimeInfo.i64Unique;
	}

	public float GetLeftTime()
	{
		float num = 0f;
		if (MyCoolTimeInfo.i32TimeLeft > 0)
		{
			// Time left is scaled by 1000 and the elapsed ticks are subtracted. For example, 30
			// left with 12000 ticks elapsed gives 18000, which is returned as 18.
			num = (float)((int)MyCoolTimeInfo.i32TimeLeft * 1000) - (float)(Plugin_Common.GetTick() - m_i64StartTime);
		}
		// A cooldown that has run out returns zero, never a negative value.
		if (num <= 0f)
		{
			num = 0f;
		}
		return num / 1000f;
	}
}
