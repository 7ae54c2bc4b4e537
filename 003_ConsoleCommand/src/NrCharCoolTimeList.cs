/*
 * Keeps a character's cooldown entries in one list, found and removed by the pair of cooldown type
 * and unique ID. Set replaces the whole list with another instance's entries, and both lists then
 * hold the same entry objects.
 */
using System.Collections.Generic;

public class NrCharCoolTimeList
{
	private List<NrCoolTimeInfo> m_listNrCharCoolTimeList;

	public NrCharCoolTimeList()
	{
		m_listNrCharCoolTimeList = new List<NrCoolTimeInfo>();
	}

	public List<NrCoolTimeInfo> Get_CharCoolTimeList()
	{
		return m_listNrCharCoolTimeList;
	}

	public void Set(NrCharCoolTimeList pkList)
	{
		m_listNrCharCoolTimeList.Clear();
		if (pkList.Get_CharCoolTimeList().Count == 0)
		{
			return;
		}
		foreach (NrCoolTimeInfo item in pkList.Get_CharCoolTimeList())
		{
			AddCoolTimeInfo(item);
		}
	}

	public void AddCoolTimeInfo(NrCoolTimeInfo cooltimeinfo)
	{
		m_listNrCharCoolTimeList.Add(cooltimeinfo);
	}

	/// <summary>
	/// Wraps the protocol record in an NrCoolTimeInfo, which stamps the current tick as the start
	/// of its countdown.
	/// </summary>
	public void AddCoolTimeInfo(Protocol.Plugin.Define.MY_COOLTIME_INFO cooltimeinfo)
	{
		NrCoolTimeInfo nrCoolTimeInfo = new NrCoolTimeInfo(cooltimeinfo);
		if (nrCoolTimeInfo != null)
		{
			m_listNrCharCoolTimeList.Add(nrCoolTimeInfo);
		}
	}

	public int GetBuffCount()
	{
		return Get_CharCoolTimeList().Count;
	}

	/// <summary>
	/// Linear search that returns the first entry matching both type and unique, or null. Where a
	/// pair appears twice, the later entries are never found.
	/// </summary>
	public NrCoolTimeInfo GetCoolTimeInfo(byte type, long unique)
	{
		foreach (NrCoolTimeInfo item in Get_CharCoolTimeList())
		{
			if (item.GetCoolTimeType() == type && item.GetCoolTimeUnique() == unique)
			{
				return item;
			}
		}
		return null;
	}

	public bool DelCoolTimeInfo(byte type, long unique)
	{
		foreach (NrCoolTimeInfo item in Get_CharCoolTimeList())
		{
			if (item.GetCoolTimeType() == type && item.GetCoolTimeUnique() == unique)
			{
				// Returning right after Remove ends the foreach before the changed list's
				// enumerator moves on, which would otherwise throw.
				m_listNrCharCoolTimeList.Remove(item);
				return true;
			}
		}
		return false;
	}
}
