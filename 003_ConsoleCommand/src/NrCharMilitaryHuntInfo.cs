/*
 * Keeps the client-side clear record of each dungeon section, with one object per entry.
 * AddDunClearInfo builds entries from protocol records, and they are looked up by dungeon ID plus
 * section ID. IsClear is built on Get_DunClearInfo, and Set replaces the list with another
 * instance's entries by reference.
 */
using System.Collections.Generic;

public class Client_MilitaryHunt_DunClearInfo
{
	public short m_i16DunID;

	public byte m_i8SecID;

	public int m_i32ClearCount;

	public bool m_bClear;

	public int day_battle_count;
}
public class NrCharMilitaryHuntInfo
{
	private List<Client_MilitaryHunt_DunClearInfo> m_listNrDunClearInfoList;

	public NrCharMilitaryHuntInfo()
	{
		m_listNrDunClearInfoList = new List<Client_MilitaryHunt_DunClearInfo>();
	}

	public List<Client_MilitaryHunt_DunClearInfo> Get_CharDunClearInfoList()
	{
		return m_listNrDunClearInfoList;
	}

	public void Set(NrCharMilitaryHuntInfo pkList)
	{
		m_listNrDunClearInfoList.Clear();
		if (pkList.Get_CharDunClearInfoList().Count == 0)
		{
			return;
		}
		foreach (Client_MilitaryHunt_DunClearInfo item in pkList.Get_CharDunClearInfoList())
		{
			m_listNrDunClearInfoList.Add(item);
		}
	}

	/// <summary>
	/// Copies the protocol fields into a new client object, so later changes to the protocol record
	/// don't reach the list. No duplicate check is made, so re-adding a section leaves both
	/// entries.
	/// </summary>
	public void AddDunClearInfo(Protocol.Plugin.Define.MILITARYHUNT_DUNCLEARINFO dunclearinfo)
	{
		Client_MilitaryHunt_DunClearInfo item = new Client_MilitaryHunt_DunClearInfo
		{
			m_i16DunID = dunclearinfo.m_i16DunID,
			m_i8SecID = dunclearinfo.m_i8SecID,
			m_bClear = dunclearinfo.m_bClear,
			m_i32ClearCount = dunclearinfo.m_i32ClearCount,
			day_battle_count = dunclearinfo.day_battle_count
		};
		m_listNrDunClearInfoList.Add(item);
	}

	public void Clear()
	{
		m_listNrDunClearInfoList.Clear();
	}

	/// <summary>
	/// Returns the first entry whose dungeon and section IDs both match, or null.
	/// </summary>
	public Client_MilitaryHunt_DunClearInfo Get_DunClearInfo(short _dun_id, byte _sec_id)
	{
		foreach (Client_MilitaryHunt_DunClearInfo item in m_listNrDunClearInfoList)
		{
			if (item.m_i16DunID == _dun_id && item.m_i8SecID == _sec_id)
			{
				return item;
			}
		}
		return null;
	}

	public bool IsClear(short _dun_id, byte _sec_id)
	{
		Client_MilitaryHunt_DunClearInfo client_MilitaryHunt_DunClearInfo = Get_DunClearInfo(_dun_id, _sec_id);
		if (client_MilitaryHunt_DunClearInfo != null)
		{
			return client_MilitaryHunt_DunClearInfo.m_bClear;
		}
		// A section with no record counts as not cleared.
		return false;
	}
}
