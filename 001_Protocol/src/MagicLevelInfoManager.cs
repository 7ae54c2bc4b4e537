using System.Collections.Generic;

/// <summary>
/// Keeps the skill level rates by level line and level.
/// </summary>
public class MagicLevelInfoManager : NrTSingleton<MagicLevelInfoManager>
{
	private Dictionary<long, MagicLevelInfo> m_kInfo = new Dictionary<long, MagicLevelInfo>();

	private MagicLevelInfoManager()
	{
	}

	public void Clear()
	{
		m_kInfo.Clear();
	}

	public void AddMagicLevelInfo(MagicLevelInfo kInfo)
	{
		if (kInfo != null)
			m_kInfo[MakeKey(kInfo.m_nLevelIDX, kInfo.m_nLevel)] = kInfo;
	}

	/// <summary>
	/// The rate of the line at the level; 0 when the table has none.
	/// </summary>
	public float GetLevelRate(int nLevelIDX, int nLevel)
	{
		MagicLevelInfo kInfo;
		return m_kInfo.TryGetValue(MakeKey(nLevelIDX, nLevel), out kInfo) ? kInfo.m_fRate : 0f;
	}

	private static long MakeKey(int nLevelIDX, int nLevel)
	{
		return ((long)nLevelIDX << 32) | (uint)nLevel;
	}
}
