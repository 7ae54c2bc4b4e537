/*
 * Keeps a player's troops as a list of NrSoldierInfo entries in which the pair of SOLKind and
 * PosType acts as the key: AddSoldierInfo adds counts into a matching entry and SetSoldierInfo
 * overwrites it, so each pair normally appears once. PosType separates STOCK entries, which most
 * lookups read, from INJURY entries, and RemoveInjurySol moves counts from the second into the
 * first. Weapon type, battle points and resource costs are not stored here but fetched per kind
 * from Base_Soldier_Manager. Costs are cached in fields that only CalculateSoliderCost fills, so
 * it must run before the four cost getters are read.
 */
using System;
using System.Collections.Generic;
using Protocol.Plugin;
using Define = Protocol.Plugin.Define;

public class NrSoldierList
{
	/// <summary>
	/// Cached resource totals; they stay at zero until CalculateSoliderCost runs and go stale after
	/// the list changes.
	/// </summary>
	private int _nRiceCOst;
	private int _nWoodCost;
	private int _nCooperCost;
	private int _nIronCost;

	private List<NrSoldierInfo> m_hashSoldierList = new List<NrSoldierInfo>();

	public NrSoldierList()
	{
	}

	/// <summary>
	/// Rebuilds this list from another one by merging each entry through AddSoldierInfo. Entries
	/// that do not merge are added by reference, so both lists then share those NrSoldierInfo
	/// objects.
	/// </summary>
	public void Set(NrSoldierList pkList)
	{
		m_hashSoldierList.Clear();
		if (0 == pkList.GetSoldierList().Count)
			return;
		foreach (NrSoldierInfo info in pkList.GetSoldierList())
			AddSoldierInfo(info);
	}

	public bool HasAnySoldier()
	{
		// Counts entries, not soldiers, so an INJURY entry or one with a zero count still returns
		// true.
		if (m_hashSoldierList == null || m_hashSoldierList.Count <= 0)
			return false;
		return true;
	}

	public List<NrSoldierInfo> GetSoldierList()
	{
		// Returns the live internal list, so changes made by callers change this object.
		return m_hashSoldierList;
	}

	/// <summary>
	/// Stock soldiers with a nonzero count, leaving out any kind whose weapon type is TRAP;
	/// GetAllTrapList below is the TRAP-only counterpart, which does not check PosType.
	/// </summary>
	public NrSoldierInfo[] GetAllWaitSoldierList()
	{
		List<NrSoldierInfo> hash = new List<NrSoldierInfo>();
		for (int i = 0; i < m_hashSoldierList.Count; ++i)
		{
			if (m_hashSoldierList[i].Sol_Cnt == 0)
				continue;
			int iWeaponType = Base_Soldier_Manager.Get_Instance().Get_Sol_Weapon_type(m_hashSoldierList[i].SOLKind);

			if (iWeaponType == (int)Define.eSOLDIER_WEAPON_TYPE.TRAP)
				continue;

			if (m_hashSoldierList[i].PosType == (byte)Define.eSOLDIER_POSTYPE.STOCK)
				hash.Add(m_hashSoldierList[i]);
		}
		return hash.ToArray();
	}

	public NrSoldierInfo[] GetAllTrapList()
	{
		List<NrSoldierInfo> hash = new List<NrSoldierInfo>();
		for (int i = 0; i < m_hashSoldierList.Count; ++i)
		{
			if (m_hashSoldierList[i].Sol_Cnt == 0)
				continue;
			int iWeaponType = Base_Soldier_Manager.Get_Instance().Get_Sol_Weapon_type(m_hashSoldierList[i].SOLKind);
			if (iWeaponType == (int)Define.eSOLDIER_WEAPON_TYPE.TRAP)
				hash.Add(m_hashSoldierList[i]);
		}
		return hash.ToArray();
	}

	/// <summary>
	/// Looks only at STOCK entries and returns the first match, or null; GetSolCount, SetCnt and
	/// Remove all go through this.
	/// </summary>
	public NrSoldierInfo GetSoldierInfo(int solidx)
	{
		for (int i = 0; i < m_hashSoldierList.Count; ++i)
		{
			if (m_hashSoldierList[i].SOLKind == solidx &&
				m_hashSoldierList[i].PosType == (byte)Define.eSOLDIER_POSTYPE.STOCK)
				return m_hashSoldierList[i];
		}

		return null;
	}

	public NrSoldierInfo GetSoldierInfo(int solidx, Define.eSOLDIER_POSTYPE solPosType)
	{
		for (int i = 0; i < m_hashSoldierList.Count; ++i)
		{
			if (m_hashSoldierList[i].SOLKind == solidx &&
				m_hashSoldierList[i].PosType == (byte)solPosType)
				return m_hashSoldierList[i];
		}

		return null;
	}

	/// <summary>
	/// Matches only an INJURY entry whose count equals CNT exactly, so an entry of 5 is not found
	/// when asked for 3.
	/// </summary>
	public NrSoldierInfo GetInjurySol(int SolKind, int CNT)
	{
		for (int i = 0; i < m_hashSoldierList.Count; ++i)
		{
			if (m_hashSoldierList[i].SOLKind == (short)SolKind &&
				m_hashSoldierList[i].Sol_Cnt == CNT &&
				m_hashSoldierList[i].PosType == (byte)Define.eSOLDIER_POSTYPE.INJURY)
				return m_hashSoldierList[i];
		}

		return null;
	}

	public NrSoldierInfo GetInjurySol(int SolKind)
	{
		for (int i = 0; i < m_hashSoldierList.Count; ++i)
		{
			if (m_hashSoldierList[i].SOLKind == (short)SolKind &&
				m_hashSoldierList[i].PosType == (byte)Define.eSOLDIER_POSTYPE.INJURY)
				return m_hashSoldierList[i];
		}

		return null;
	}

	public bool HaveInjureSol()
	{
		for (int i = 0; i < m_hashSoldierList.Count; ++i)
		{
			if (m_hashSoldierList[i].Sol_Cnt > 0 &&
				m_hashSoldierList[i].PosType == (byte)Define.eSOLDIER_POSTYPE.INJURY)
				return true;
		}

		return false;
	}

	/// <summary>
	/// Moves CNT soldiers of a kind from INJURY back to STOCK. AddSoldier either raises the stock
	/// entry or appends a new one at the end of the list, which leaves index i on the injury entry.
	/// Example: injury 5 and CNT 3 gives stock +3 and injury 2; with CNT 5 the injury entry reaches
	/// 0 and is removed.
	/// </summary>
	public void RemoveInjurySol(int SolKind, int CNT)
	{
		for (int i = 0; i < m_hashSoldierList.Count; ++i)
		{
			if (m_hashSoldierList[i].SOLKind == (short)SolKind &&
				m_hashSoldierList[i].PosType == (byte)Define.eSOLDIER_POSTYPE.INJURY)
			{
				AddSoldier((short)SolKind, CNT);

				// 개수 차감
				m_hashSoldierList[i].Sol_Cnt -= CNT;
				if (m_hashSoldierList[i].Sol_Cnt <= 0)
				{
					TsLog.Log("INJURY REMOVE DATA" + m_hashSoldierList[i].SOLKind + " CNT:" + m_hashSoldierList[i].Sol_Cnt + " POSTYPE: " + (Define.eSOLDIER_POSTYPE)m_hashSoldierList[i].PosType);
					m_hashSoldierList.RemoveAt(i);
				}
				break;
			}
		}
	}
	/// <summary>
	/// Removes only the first STOCK entry of the kind; the break is needed because RemoveAt shifts
	/// later items down.
	/// </summary>
	public void RemoveSol(int SolKind)
	{
		for (int i = 0; i < m_hashSoldierList.Count; ++i)
		{
			if (m_hashSoldierList[i].SOLKind == (short)SolKind &&
				m_hashSoldierList[i].PosType == (byte)Define.eSOLDIER_POSTYPE.STOCK)
			{
				m_hashSoldierList.RemoveAt(i);
				break;
			}
		}
	}
	public void RemoveSol(int SolKind, Define.eSOLDIER_POSTYPE solPosType)
	{
		for (int i = 0; i < m_hashSoldierList.Count; ++i)
		{
			if (m_hashSoldierList[i].SOLKind == (short)SolKind &&
				m_hashSoldierList[i].PosType == (byte)solPosType)
			{
				m_hashSoldierList.RemoveAt(i);
				break;
			}
		}
	}

	public NrSoldierInfo GetSoldier(int Index)
	{
		if (Index > -1 && Index < m_hashSoldierList.Count)
			return m_hashSoldierList[Index];
		return null;
	}

	/// <summary>
	/// Adds CNT to the STOCK entry of the kind, or creates one with that count when none exists.
	/// </summary>
	void AddSoldier(int SolKind, int CNT)
	{
		for (int i = 0; i < m_hashSoldierList.Count; ++i)
		{
			if (m_hashSoldierList[i].SOLKind == (short)SolKind &&
				m_hashSoldierList[i].PosType == (byte)Protocol.Plugin.Define.eSOLDIER_POSTYPE.STOCK)
			{
				m_hashSoldierList[i].Sol_Cnt += CNT;
				return;
			}
		}

		NrSoldierInfo pkNewSTOCK = new NrSoldierInfo();
		pkNewSTOCK.SOLKind = (short)SolKind;
		pkNewSTOCK.Sol_Cnt = CNT;
		pkNewSTOCK.PosType = (byte)Protocol.Plugin.Define.eSOLDIER_POSTYPE.STOCK;
		m_hashSoldierList.Add(pkNewSTOCK);
	}

	/// <summary>
	/// Ignores data with a count of zero or below, while Set below stores such counts as they are.
	/// </summary>
	public void Add(Define.SOLDIER_INFO _SoldierInfo)
	{
		if (_SoldierInfo.Sol_Cnt <= 0)
			return;

		NrSoldierInfo pkSolInfo = new NrSoldierInfo();
		pkSolInfo.Set(_SoldierInfo);
		AddSoldierInfo(pkSolInfo);
	}

	public void Set(Define.SOLDIER_INFO _SoldierInfo)
	{
		NrSoldierInfo pkSolInfo = new NrSoldierInfo();
		pkSolInfo.Set(_SoldierInfo);
		SetSoldierInfo(pkSolInfo);
	}

	/// <summary>
	/// Replaces the count of the entry with the same kind and PosType; unlike AddSoldierInfo it
	/// does not add to it.
	/// </summary>
	public void SetSoldierInfo(NrSoldierInfo _Soldier)
	{
		for (int i = 0; i < m_hashSoldierList.Count; ++i)
		{
			if (m_hashSoldierList[i].SOLKind == _Soldier.SOLKind &&
				m_hashSoldierList[i].PosType == _Soldier.PosType)
			{
				m_hashSoldierList[i].Sol_Cnt = _Soldier.Sol_Cnt;
				return;
			}
		}
		m_hashSoldierList.Add(_Soldier);
	}

	public void AddSoldierInfo(NrSoldierInfo _Soldier)
	{
		for (int i = 0; i < m_hashSoldierList.Count; ++i)
		{
			if (m_hashSoldierList[i].SOLKind == _Soldier.SOLKind &&
				m_hashSoldierList[i].PosType == _Soldier.PosType)
			{
				m_hashSoldierList[i].Sol_Cnt += _Soldier.Sol_Cnt;
				return;
			}
		}
		m_hashSoldierList.Add(_Soldier);
	}

	/// <summary>
	/// Reads the STOCK count only; returns 0 when the kind has no stock entry.
	/// </summary>
	public int GetSolCount(int a_nSolKind)
	{
		NrSoldierInfo sinfo = GetSoldierInfo(a_nSolKind);
		if (sinfo != null)
			return sinfo.Sol_Cnt;

		return 0;
	}

	//side skill 병종 확인을 위해 NrSoldierList 에 추가
	public int GetSolCountByWeapon(Define.eSOLDIER_WEAPON_TYPE type)
	{
		int cnt = 0;
		for (int i = 0; i < m_hashSoldierList.Count; ++i)
		{
			// Only STOCK entries count, and each one costs a lookup of its weapon type.
			if (m_hashSoldierList[i].PosType == (byte)Define.eSOLDIER_POSTYPE.STOCK)
			{
				int iWeaponType = Base_Soldier_Manager.Get_Instance().Get_Sol_Weapon_type(m_hashSoldierList[i].SOLKind);
				if (iWeaponType == (int)type)
					cnt = cnt + m_hashSoldierList[i].Sol_Cnt;
			}
		}
		return cnt;
	}

	public int GetTrapCount()
	{
		int nCount = 0;
		for (int i = 0; i < m_hashSoldierList.Count; ++i)
		{
			int iWeaponType = Base_Soldier_Manager.Get_Instance().Get_Sol_Weapon_type(m_hashSoldierList[i].SOLKind);
			if (iWeaponType == (int)Define.eSOLDIER_WEAPON_TYPE.TRAP &&
				m_hashSoldierList[i].PosType == (byte)Define.eSOLDIER_POSTYPE.STOCK)
			{
				// Looks the stock entry up again by kind; since stock kinds are unique, this finds
				// the same entry as m_hashSoldierList[i].
				NrSoldierInfo sinfo = GetSoldierInfo(m_hashSoldierList[i].SOLKind);
				if (sinfo != null)
					nCount += sinfo.Sol_Cnt;
			}
		}

		return nCount;
	}

	/// <summary>
	/// Skips only INJURY, so stock and any other PosType values are added together for the kind.
	/// </summary>
	public int GetAllSolCount(Int16 shSolKind)
	{
		int nCount = 0;
		for (int i = 0; i < m_hashSoldierList.Count; ++i)
		{
			if (m_hashSoldierList[i].SOLKind == shSolKind &&
				m_hashSoldierList[i].PosType != (byte)Define.eSOLDIER_POSTYPE.INJURY)
				nCount += m_hashSoldierList[i].Sol_Cnt;
		}

		return nCount;
	}

	public int GetAllSolCount()
	{
		int nCount = 0;
		for (int i = 0; i < m_hashSoldierList.Count; ++i)
		{
			if (m_hashSoldierList[i].PosType != (byte)Define.eSOLDIER_POSTYPE.INJURY)
				nCount += m_hashSoldierList[i].Sol_Cnt;
		}

		return nCount;
	}

	/// <summary>
	/// Adds up into an int and widens to long only when it returns.
	/// </summary>
	public long GetAllInjureSolCount()
	{
		int nCount = 0;
		for (int i = 0; i < m_hashSoldierList.Count; ++i)
		{
			if (m_hashSoldierList[i].Sol_Cnt > 0 &&
				m_hashSoldierList[i].PosType == (byte)Define.eSOLDIER_POSTYPE.INJURY)
				nCount += m_hashSoldierList[i].Sol_Cnt;
		}

		return nCount;
	}

	/// <summary>
	/// Unlike GetAllWaitSoldierList this does not skip zero counts, but adding zero leaves the sum
	/// unchanged.
	/// </summary>
	public long GetAllWaitSolCount()
	{
		long nCount = 0;
		for (int i = 0; i < m_hashSoldierList.Count; ++i)
		{
			int iWeaponType = Base_Soldier_Manager.Get_Instance().Get_Sol_Weapon_type(m_hashSoldierList[i].SOLKind);

			if (iWeaponType == (int)Define.eSOLDIER_WEAPON_TYPE.TRAP)
				continue;

			if (m_hashSoldierList[i].PosType == (byte)Define.eSOLDIER_POSTYPE.STOCK)
				nCount += m_hashSoldierList[i].Sol_Cnt;
		}

		return nCount;
	}

	public int GetCount()
	{
		return m_hashSoldierList.Count;
	}

	/// <summary>
	/// Removes the stock entry only when the new count is exactly 0; a negative count stays in the
	/// list. AddCnt and SubCnt below remove at 0 or less.
	/// </summary>
	public void SetCnt(int a_nSolKind, int Cnt)
	{
		NrSoldierInfo sinfo = GetSoldierInfo(a_nSolKind);
		if (sinfo != null)
		{
			sinfo.Sol_Cnt = Cnt;

			if (sinfo.Sol_Cnt == 0)
			{
				RemoveSol(a_nSolKind);
			}
		}
	}

	public void AddCnt(int a_nSolKind, int Cnt, Define.eSOLDIER_POSTYPE posType)
	{
		NrSoldierInfo sinfo = GetSoldierInfo(a_nSolKind, posType);
		if (sinfo != null)
		{
			sinfo.Sol_Cnt += Cnt;

			if (sinfo.Sol_Cnt <= 0)
			{
				RemoveSol(a_nSolKind, posType);
			}
		}
	}

	/// <summary>
	/// Example: stock 4 with Cnt 6 gives -2, so the entry is removed instead of keeping a negative
	/// count.
	/// </summary>
	public void SubCnt(int a_nSolKind, int Cnt, Define.eSOLDIER_POSTYPE posType)
	{
		NrSoldierInfo sinfo = GetSoldierInfo(a_nSolKind, posType);
		if (sinfo != null)
		{
			sinfo.Sol_Cnt -= Cnt;

			if (sinfo.Sol_Cnt <= 0)
			{
				RemoveSol(a_nSolKind, posType);
			}
		}
	}

	public void Clear()
	{
		m_hashSoldierList.Clear();
	}

	/// <summary>
	/// Removes only the STOCK entry of the kind; an INJURY entry of the same kind is kept.
	/// </summary>
	public void Remove(Int16 solidx)
	{
		NrSoldierInfo sinfo = GetSoldierInfo((int)solidx);
		if (sinfo != null)
			m_hashSoldierList.Remove(sinfo);
	}

	/// <summary>
	/// Yields entries lazily from the live list, so adding or removing entries while a caller
	/// enumerates makes List throw InvalidOperationException.
	/// </summary>
	public System.Collections.IEnumerable GetKey()
	{
		foreach (NrSoldierInfo info in m_hashSoldierList)
			yield return info;
	}

	/// <summary>
	/// One slot per entry, so a kind held both in STOCK and in INJURY shows up twice.
	/// </summary>
	public int[] GetSoliderKinds()
	{
		int[] oc = new int[m_hashSoldierList.Count];
		for (int i = 0; i < m_hashSoldierList.Count; i++)
		{
			oc[i] = m_hashSoldierList[i].SOLKind;
		}
		return oc;
	}

	// 병력들의 전투력 구해오기
	public long GetSoliderBattlePoint()
	{
		long BattlePoint = 0;
		for (int i = 0; i < m_hashSoldierList.Count; i++)
		{
			// Injured troops add nothing; each other entry adds its count times the per-unit
			// battle point of its kind, for example 10 soldiers at 25 points give 250.
			if (m_hashSoldierList[i].PosType != (byte)Define.eSOLDIER_POSTYPE.INJURY)
				BattlePoint += (m_hashSoldierList[i].Sol_Cnt * Base_Soldier_Manager.Get_Instance().Get_BattlePoint(m_hashSoldierList[i].SOLKind));
		}
		return BattlePoint;
	}
	public int GetRiceCost()
	{
		return _nRiceCOst;
	}
	public int GetWoodCost()
	{
		return _nWoodCost;
	}
	public int GetCooperCost()
	{
		return _nCooperCost;
	}
	public int GetIronCost()
	{
		return _nIronCost;
	}
	/// <summary>
	/// Resets all four totals and then adds, for each non-INJURY entry, the per-unit cost of its
	/// kind times its count; for example 5 soldiers at rice cost 30 add 150 rice. Each cost is cast
	/// to int before the multiplication.
	/// </summary>
	public void CalculateSoliderCost()
	{
		_nRiceCOst = 0;
		_nWoodCost = 0;
		_nCooperCost = 0;
		_nIronCost = 0;
		for (int index = 0; index < m_hashSoldierList.Count; ++index)
		{
			if (m_hashSoldierList[index].PosType == (byte)Define.eSOLDIER_POSTYPE.INJURY)
				continue;
			_nRiceCOst += (int)Base_Soldier_Manager.Get_Instance().GetRiceCost(m_hashSoldierList[index].SOLKind) * m_hashSoldierList[index].Sol_Cnt;
			_nWoodCost += (int)Base_Soldier_Manager.Get_Instance().GetWoodCost(m_hashSoldierList[index].SOLKind) * m_hashSoldierList[index].Sol_Cnt;
			_nCooperCost += (int)Base_Soldier_Manager.Get_Instance().GetCooperCost(m_hashSoldierList[index].SOLKind) * m_hashSoldierList[index].Sol_Cnt;
			_nIronCost += (int)Base_Soldier_Manager.Get_Instance().GetIronCost(m_hashSoldierList[index].SOLKind) * m_hashSoldierList[index].Sol_Cnt;
		};
	}
}
