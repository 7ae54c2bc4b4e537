/*
 * Holds military entries keyed by an integer unique id in a sorted map. Entries can be found by id
 * or by position among the ids present. Entries can also be removed by id, and a search returns
 * the lowest free id. An organization acknowledgement only raises a system message taken from the
 * Notify text table.
 */
using PROTOCOL;
using PROTOCOL.GAME;
using Protocol.Plugin.Define;
using System.Collections.Generic;
using UnityForms;

public class NrMilitaryUnit
{
	public byte Uniq;

	public long GenIdx;

	public int CharKind;

	/// <summary>
	/// -1 is the default battle position before one is set.
	/// </summary>
	public short Battle_pos = -1;
}
public class NrMilitaryinfo
{
	public const int MAX_GEN = 5;

	public long m_Tid;

	public byte Uniq;

	public byte Status;

	public long m_LeftTime;

	public long m_StartTime;

	public long m_PlunderStatTime;

	public long m_FinishTime;

	public string m_PosName = string.Empty;

	/// <summary>
	/// A byte cannot be negative, so only 0 is rejected.
	/// </summary>
	public static bool IsValidUnique(byte _unique)
	{
		if ((int)_unique <= 0)
		{
			return false;
		}
		return true;
	}
}
public class NrMilitaryList
{
	private SortedDictionary<int, NrMilitaryinfo> m_UnitList = new SortedDictionary<int, NrMilitaryinfo>();

	public int GetListCount()
	{
		return this.m_UnitList.Count;
	}

	public SortedDictionary<int, NrMilitaryinfo> GetAllList()
	{
		return this.m_UnitList;
	}

	/// <summary>
	/// Returns null for an id that is not present.
	/// </summary>
	public NrMilitaryinfo GetList(int Uniq)
	{
		if (this.m_UnitList.ContainsKey(Uniq))
		{
			return this.m_UnitList[Uniq];
		}
		return null;
	}

	/// <summary>
	/// Returns the count-th present entry, zero-based, while scanning ids 0 to 99 upward: with ids
	/// 2, 5 and 9, count 1 gives the entry at 5. Ids outside that range are never reached, and null
	/// is returned when fewer entries exist.
	/// </summary>
	public NrMilitaryinfo GetMilitaryInfo(int count)
	{
		int foundCount = 0;
		int key = 0;
		while (key < 100)
		{
			if (this.m_UnitList.ContainsKey(key))
			{
				if (foundCount == count)
				{
					return this.m_UnitList[key];
				}
				foundCount++;
			}
			key++;
		}
		return null;
	}

	public void RemoveGen(int Uniq, long CharIdx)
	{
	}

	/// <summary>
	/// Removing a missing id does nothing.
	/// </summary>
	public void RemoveMility(int Uniq)
	{
		if (this.m_UnitList.ContainsKey(Uniq))
		{
			this.m_UnitList.Remove(Uniq);
		}
	}

	/// <summary>
	/// Returns the lowest id from 0 to 39 that is not in use; with ids 0, 1 and 3 taken it returns
	/// 2. If all forty are taken it returns 100.
	/// </summary>
	public int EmptyMility()
	{
		for (int i = 0; i < 40; i++)
		{
			if (!this.m_UnitList.ContainsKey(i))
			{
				return i;
			}
		}
		return 100;
	}

	/// <summary>
	/// The packet is not read; the message text is fetched from the Notify table by its key and
	/// shown as a normal system message.
	/// </summary>
	public void Military_Organzation(GS_MILITARY_ORGANIZATION_SET_ACK pPacket)
	{
		string text = NrTSingleton<TableText>.Instance.GetText("Notify", "158");
		Main_UI_SystemMessage.ADDMessage(text, SYSTEM_MESSAGE_TYPE.NORMAL_MESSAGE);
	}

	public void SetLeader(byte militaryuniq)
	{
	}

	public void MilitaryRelease(GS_MILITARY_ORGANIZATION_UNSET_ACK pPacket)
	{
	}

	public void ReleaseMilityGeneral(long[] GenIdx)
	{
	}

	public void AddMilityGeneral(byte MilitaryUniq, long GenIdx, short Pos)
	{
	}

	public void ReleaseMilityGeneral(byte MilitaryUniq, long GenIdx)
	{
	}

	public bool IsTerritoryDefence(long Tid)
	{
		bool result = false;
		return result;
	}

	public NrMilitaryinfo GetTerritoryDefence(long Tid)
	{
		return null;
	}

	public int GetTerritoryDefenceCount(long Tid)
	{
		int result = 0;
		return result;
	}

	public string GetUnitTeamName(long lIdx)
	{
		string result = string.Empty;
		return result;
	}

	public bool IsMilitaryUnit(byte byUnique, long lIdx)
	{
		bool result = false;
		return result;
	}

	public bool IsMilitaryAction()
	{
		bool result = false;
		return result;
	}
}
