/*
 * Keeps one intimacy record per enemy character, keyed by the record's i64CID. Adding a known ID
 * replaces its record. Deleting or reading an unknown ID does nothing or gives 0.
 */
using Protocol.Plugin.Define;
using System.Collections.Generic;

public class NrCharEnemyIntimacyInfo
{
	private Dictionary<long, ENEMY_USER_INTIMACY_INFO> m_DyEnemyIntimacyList;

	public NrCharEnemyIntimacyInfo()
	{
		m_DyEnemyIntimacyList = new Dictionary<long, ENEMY_USER_INTIMACY_INFO>();
	}

	public void Init()
	{
		m_DyEnemyIntimacyList.Clear();
	}

	public void AddEnemyIntimacy(ENEMY_USER_INTIMACY_INFO kEnemyIntimacyInfo)
	{
		// A plain Add would throw on a duplicate key, so an existing entry goes through the
		// replace path.
		if (m_DyEnemyIntimacyList.ContainsKey(kEnemyIntimacyInfo.i64CID))
		{
			UpdateEnemyIntimacy(kEnemyIntimacyInfo.i64CID, kEnemyIntimacyInfo);
		}
		else
		{
			m_DyEnemyIntimacyList.Add(kEnemyIntimacyInfo.i64CID, kEnemyIntimacyInfo);
		}
	}

	public void DelEnemyIntimacy(long i64CID)
	{
		if (!m_DyEnemyIntimacyList.ContainsKey(i64CID))
		{
			return;
		}
		m_DyEnemyIntimacyList.Remove(i64CID);
	}

	public void UpdateEnemyIntimacy(long CID, ENEMY_USER_INTIMACY_INFO kEnemyIntimacyInfo)
	{
		m_DyEnemyIntimacyList.Remove(CID);
		m_DyEnemyIntimacyList.Add(CID, kEnemyIntimacyInfo);
	}

	public long GetEnemyIntimacyExp(long CID)
	{
		if (!m_DyEnemyIntimacyList.ContainsKey(CID))
		{
			return 0L;
		}
		return m_DyEnemyIntimacyList[CID].i64IntimacyExp;
	}

	/// <summary>
	/// Returns the live dictionary rather than a copy, so caller edits change this object's state.
	/// </summary>
	public Dictionary<long, ENEMY_USER_INTIMACY_INFO> GetEnemyUserIntimacyDictionary()
	{
		return m_DyEnemyIntimacyList;
	}
}
