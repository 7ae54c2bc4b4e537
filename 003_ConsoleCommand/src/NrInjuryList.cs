/*
 * Tracks injured generals and soldiers in a two-level sorted map: injury type, then kind, then one
 * Injury_Unit. Type buckets are created on first add and may stay empty after removals or Clear.
 * General entries are keyed by kind and carry no count. Soldier entries of the same kind are
 * merged by summing their counts and removed once the count drops to zero or below. Set rebuilds
 * the map as a copy of another list, while the getters return the live inner maps.
 */
using PROTOCOL;
using PROTOCOL.GAME;
using Protocol.Plugin.Define;
using System.Collections;
using System.Collections.Generic;

public class Injury_Unit
{
	public INJURY_TYPE m_Type;

	public int m_nKind;

	/// <summary>
	/// Soldier count; general entries leave it at 0.
	/// </summary>
	public int m_nCNT;

	public Injury_Unit()
	{
	}

	public void Set(Injury_Unit pkUnit)
	{
		this.m_Type = pkUnit.m_Type;
		this.m_nKind = pkUnit.m_nKind;
		this.m_nCNT = pkUnit.m_nCNT;
	}
}
public class NrInjuryList
{
	private SortedDictionary<INJURY_TYPE, SortedDictionary<int, Injury_Unit>> m_InjuryList = new SortedDictionary<INJURY_TYPE, SortedDictionary<int, Injury_Unit>>();

	public NrInjuryList()
	{
	}

	/// <summary>
	/// Existing buckets are cleared first and empty source buckets are skipped, so they are not
	/// recreated here. Each unit is copied into a new Injury_Unit, so later count changes here do
	/// not touch the source. Entries are regrouped by each unit's own m_Type.
	/// </summary>
	public void Set(NrInjuryList pkList)
	{
		this.m_InjuryList.Clear();
		SortedDictionary<INJURY_TYPE, SortedDictionary<int, Injury_Unit>> injuryList = pkList.GetInjuryList();
		if (injuryList.Count != 0)
		{
			foreach (SortedDictionary<int, Injury_Unit> typeUnits in injuryList.Values)
			{
				if (typeUnits.Count == 0)
				{
					continue;
				}
				foreach (Injury_Unit srcUnit in typeUnits.Values)
				{
					Injury_Unit injury_Unit = new Injury_Unit();
					injury_Unit.Set(srcUnit);
					if (!this.m_InjuryList.ContainsKey(injury_Unit.m_Type))
					{
						this.m_InjuryList.Add(injury_Unit.m_Type, new SortedDictionary<int, Injury_Unit>());
					}
					this.m_InjuryList[injury_Unit.m_Type].Add(injury_Unit.m_nKind, injury_Unit);
				}
			}
		}
	}

	public SortedDictionary<INJURY_TYPE, SortedDictionary<int, Injury_Unit>> GetInjuryList()
	{
		return this.m_InjuryList;
	}

	/// <summary>
	/// Returns the live inner map, so edits through it change this list; returns null when the type
	/// has no bucket.
	/// </summary>
	public SortedDictionary<int, Injury_Unit> GetInjuryTypeList(INJURY_TYPE eInjuryType)
	{
		if (!this.m_InjuryList.ContainsKey(eInjuryType))
		{
			return null;
		}
		return this.m_InjuryList[eInjuryType];
	}

	public Injury_Unit GetInjuryinfo(INJURY_TYPE type, int Kind)
	{
		if (this.m_InjuryList.ContainsKey(type))
		{
			SortedDictionary<int, Injury_Unit> sortedDictionary = this.m_InjuryList[type];
			if (sortedDictionary.ContainsKey(Kind))
			{
				return sortedDictionary[Kind];
			}
		}
		return null;
	}

	/// <summary>
	/// Only injured generals are added, keyed by GID; SortedDictionary.Add throws ArgumentException
	/// if that GID is already present, whereas AddGen replaces it.
	/// </summary>
	public void Add(GENERAL_INFO Unit)
	{
		if (Unit.IsInjury())
		{
			Injury_Unit injury_Unit = new Injury_Unit();
			injury_Unit.m_Type = INJURY_TYPE.GENERAL;
			injury_Unit.m_nKind = Unit.GID;
			if (!this.m_InjuryList.ContainsKey(injury_Unit.m_Type))
			{
				this.m_InjuryList.Add(injury_Unit.m_Type, new SortedDictionary<int, Injury_Unit>());
			}
			this.m_InjuryList[INJURY_TYPE.GENERAL].Add(injury_Unit.m_nKind, injury_Unit);
		}
	}

	/// <summary>
	/// A kind already present is removed, logged as a warning and then re-added, so this call does
	/// not throw on duplicates and resets the stored unit.
	/// </summary>
	public void AddGen(int GenKind)
	{
		Injury_Unit injury_Unit = new Injury_Unit();
		injury_Unit.m_Type = INJURY_TYPE.GENERAL;
		injury_Unit.m_nKind = GenKind;
		if (!this.m_InjuryList.ContainsKey(injury_Unit.m_Type))
		{
			this.m_InjuryList.Add(injury_Unit.m_Type, new SortedDictionary<int, Injury_Unit>());
		}
		if (this.m_InjuryList[INJURY_TYPE.GENERAL].ContainsKey(injury_Unit.m_nKind))
		{
			this.m_InjuryList[INJURY_TYPE.GENERAL].Remove(injury_Unit.m_nKind);
			TsLog.LogWarning("InjuryList General Kind Same Kind[{0}] Delete.", new object[]
			{
				injury_Unit.m_nKind
			});
		}
		this.m_InjuryList[INJURY_TYPE.GENERAL].Add(injury_Unit.m_nKind, injury_Unit);
	}

	/// <summary>
	/// Only soldiers whose PosType is 1 are added. A kind already present adds to the stored count
	/// (10 stored plus 3 gives 13), and the newly built unit is then discarded.
	/// </summary>
	public void Add(SOLDIER_INFO Unit)
	{
		if ((int)Unit.PosType == 1)
		{
			Injury_Unit injury_Unit = new Injury_Unit();
			injury_Unit.m_Type = INJURY_TYPE.SOLDIER;
			injury_Unit.m_nKind = Unit.Sol_Kind;
			injury_Unit.m_nCNT = Unit.Sol_Cnt;
			if (!this.m_InjuryList.ContainsKey(injury_Unit.m_Type))
			{
				this.m_InjuryList.Add(injury_Unit.m_Type, new SortedDictionary<int, Injury_Unit>());
			}
			if (this.m_InjuryList[injury_Unit.m_Type].ContainsKey(injury_Unit.m_nKind))
			{
				this.m_InjuryList[injury_Unit.m_Type][injury_Unit.m_nKind].m_nCNT += injury_Unit.m_nCNT;
			}
			else
			{
				this.m_InjuryList[INJURY_TYPE.SOLDIER].Add(injury_Unit.m_nKind, injury_Unit);
			}
		}
	}

	/// <summary>
	/// Same merge as Add(SOLDIER_INFO) but without the position check; the short kind is widened to
	/// int to match the map keys.
	/// </summary>
	public void AddSol(short SolKind, int CNT)
	{
		Injury_Unit injury_Unit = new Injury_Unit();
		injury_Unit.m_Type = INJURY_TYPE.SOLDIER;
		injury_Unit.m_nKind = (int)SolKind;
		injury_Unit.m_nCNT = CNT;
		if (!this.m_InjuryList.ContainsKey(injury_Unit.m_Type))
		{
			this.m_InjuryList.Add(injury_Unit.m_Type, new SortedDictionary<int, Injury_Unit>());
		}
		if (this.m_InjuryList[injury_Unit.m_Type].ContainsKey(injury_Unit.m_nKind))
		{
			this.m_InjuryList[injury_Unit.m_Type][injury_Unit.m_nKind].m_nCNT += injury_Unit.m_nCNT;
		}
		else
		{
			this.m_InjuryList[INJURY_TYPE.SOLDIER].Add(injury_Unit.m_nKind, injury_Unit);
		}
	}

	public Injury_Unit GetSoldierInfo(int Kind)
	{
		if (this.m_InjuryList.ContainsKey(INJURY_TYPE.SOLDIER) && this.m_InjuryList[INJURY_TYPE.SOLDIER].ContainsKey(Kind))
		{
			return this.m_InjuryList[INJURY_TYPE.SOLDIER][Kind];
		}
		return null;
	}

	/// <summary>
	/// Subtracts CNT and drops the entry once the count reaches zero or below: 13 minus 20 gives
	/// -7, which is logged and then removed. An unknown kind or a missing bucket is ignored.
	/// </summary>
	public void RemoveSol(short SolKind, int CNT)
	{
		if (this.m_InjuryList.ContainsKey(INJURY_TYPE.SOLDIER) && this.m_InjuryList[INJURY_TYPE.SOLDIER].ContainsKey((int)SolKind))
		{
			SortedDictionary<int, Injury_Unit> sortedDictionary = this.m_InjuryList[INJURY_TYPE.SOLDIER];
			Injury_Unit injury_Unit = sortedDictionary[(int)SolKind];
			injury_Unit.m_nCNT -= CNT;
			if (sortedDictionary[(int)SolKind].m_nCNT <= 0)
			{
				TsLog.Log("INJURY REMOVE DATA" + SolKind + " CNT:" + this.m_InjuryList[INJURY_TYPE.SOLDIER][(int)SolKind].m_nCNT, new object[0]);
				this.m_InjuryList[INJURY_TYPE.SOLDIER].Remove((int)SolKind);
			}
		}
	}

	/// <summary>
	/// Does nothing when the bucket or kind is missing; an emptied bucket stays in place.
	/// </summary>
	public void RemoveGen(int GenKind)
	{
		if (this.m_InjuryList.ContainsKey(INJURY_TYPE.GENERAL))
		{
			SortedDictionary<int, Injury_Unit> sortedDictionary = this.m_InjuryList[INJURY_TYPE.GENERAL];
			if (sortedDictionary.ContainsKey(GenKind))
			{
				this.m_InjuryList[INJURY_TYPE.GENERAL].Remove(GenKind);
			}
		}
	}

	/// <summary>
	/// Counts type buckets, not units, and empty buckets still count.
	/// </summary>
	public int GetCount()
	{
		return this.m_InjuryList.Count;
	}

	public int GetGenCount()
	{
		if (this.m_InjuryList.ContainsKey(INJURY_TYPE.GENERAL))
		{
			return this.m_InjuryList[INJURY_TYPE.GENERAL].Count;
		}
		return 0;
	}

	public int GetSolCount()
	{
		if (this.m_InjuryList.ContainsKey(INJURY_TYPE.SOLDIER))
		{
			return this.m_InjuryList[INJURY_TYPE.SOLDIER].Count;
		}
		return 0;
	}

	/// <summary>
	/// The bucket lookup runs on the first MoveNext, not at the call, and throws
	/// KeyNotFoundException if no GENERAL bucket exists; kinds come out in ascending order.
	/// </summary>
	public IEnumerable GetGenKey()
	{
		SortedDictionary<int, Injury_Unit> wait = this.m_InjuryList[INJURY_TYPE.GENERAL];
		foreach (int i in wait.Keys)
		{
			yield return i;
		}
		yield break;
	}

	/// <summary>
	/// Yields Injury_Unit values, not keys, in ascending soldier-kind order; the same lazy lookup
	/// rule as GetGenKey applies.
	/// </summary>
	public IEnumerable GetSolKey()
	{
		SortedDictionary<int, Injury_Unit> wait = this.m_InjuryList[INJURY_TYPE.SOLDIER];
		foreach (Injury_Unit i in wait.Values)
		{
			yield return i;
		}
		yield break;
	}

	public long GetNextGenCureTime()
	{
		long nextCureTime = 0L;
		return nextCureTime;
	}

	/// <summary>
	/// Inner maps are emptied before the outer clear, so any inner map previously handed out by
	/// GetInjuryTypeList or GetInjuryList is seen empty too.
	/// </summary>
	public void ClearAll()
	{
		if (this.m_InjuryList.ContainsKey(INJURY_TYPE.GENERAL))
		{
			this.m_InjuryList[INJURY_TYPE.GENERAL].Clear();
		}
		if (this.m_InjuryList.ContainsKey(INJURY_TYPE.SOLDIER))
		{
			this.m_InjuryList[INJURY_TYPE.SOLDIER].Clear();
		}
		if (this.m_InjuryList.ContainsKey(INJURY_TYPE.HISTORY))
		{
			this.m_InjuryList[INJURY_TYPE.HISTORY].Clear();
		}
		this.m_InjuryList.Clear();
	}

	/// <summary>
	/// Empties one bucket but keeps its key, so GetCount still includes it, and GetGenKey or
	/// GetSolKey then yield nothing instead of throwing.
	/// </summary>
	public void Clear(INJURY_TYPE type)
	{
		if (this.m_InjuryList.ContainsKey(type))
		{
			this.m_InjuryList[type].Clear();
		}
	}
}
