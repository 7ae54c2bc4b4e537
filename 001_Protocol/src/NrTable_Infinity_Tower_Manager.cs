/*
 * Holds Infinity_Tower records keyed by m_lUnique and answers lookups on them.
 * NrTable_Infinity_Tower fills it row by row through Set_Value during table load, and readers then
 * call the Get_ methods. Per-record getters go through Get_Value and fall back to 0, null or an
 * empty string for an unknown unique, so a missing record reads the same as a stored zero.
 */
using System.Collections.Generic;
using UnityEngine;

public class NrTable_Infinity_Tower_Manager : NrTSingleton<NrTable_Infinity_Tower_Manager>
{
	/// <summary>
	/// Only Set_Value writes here and Clear empties it before a reload.
	/// </summary>
	private Dictionary<long, Infinity_Tower>			m_diCollection = new Dictionary<long, Infinity_Tower>();

	private NrTable_Infinity_Tower_Manager()
	{
	}

	public void Clear()
	{
		m_diCollection.Clear();
	}

	/// <summary>
	/// Returns null for an unknown unique; every public per-record getter relies on this to pick
	/// its default.
	/// </summary>
	private Infinity_Tower Get_Value( long a_lUnique )
	{
		if( m_diCollection.ContainsKey( a_lUnique ) == true )
			return m_diCollection[a_lUnique];

		return null;
	}

	/// <summary>
	/// A later row with the same m_lUnique replaces the earlier one, so the last loaded row wins.
	/// </summary>
	public void Set_Value( Infinity_Tower a_cValue )
	{
		if( m_diCollection.ContainsKey( a_cValue.m_lUnique ) == true )
			m_diCollection[a_cValue.m_lUnique] = a_cValue;
		else
			m_diCollection.Add( a_cValue.m_lUnique, a_cValue );
	}

	/// <summary>
	/// Reverse lookup by linear scan: returns the unique of the first record whose dungeon and
	/// section both match, or 0 if none does; with duplicate pairs the winner depends on dictionary
	/// order.
	/// </summary>
	public long Get_Unique( short a_shDungeonID, byte a_bySectionID )
	{
		foreach( Infinity_Tower cValue in m_diCollection.Values )
		{
			if( cValue.m_shDungeonID == a_shDungeonID && cValue.m_bySectionID == a_bySectionID )
				return cValue.m_lUnique;
		}
		return 0;
	}

	public long Get_Item_Unique( long a_lUnique )
	{
		Infinity_Tower cValue = Get_Value( a_lUnique );
		if( cValue != null )
			return cValue.m_lItemUnique;
		return 0;
	}

	public int Get_Item_Num( long a_lUnique )
	{
		Infinity_Tower cValue = Get_Value( a_lUnique );
		if( cValue != null )
			return cValue.m_nItemNum;
		return 0;
	}

	public long Get_Money( long a_lUnique )
	{
		Infinity_Tower cValue = Get_Value( a_lUnique );
		if( cValue != null )
			return cValue.m_lMoney;
		return 0;
	}

	public int Get_Level_Min( long a_lUnique )
	{
		Infinity_Tower cValue = Get_Value( a_lUnique );
		if( cValue != null )
			return cValue.m_nLevelMin;
		return 0;
	}

	public int Get_Level_Max( long a_lUnique )
	{
		Infinity_Tower cValue = Get_Value( a_lUnique );
		if( cValue != null )
			return cValue.m_nLevelMax;
		return 0;
	}

	public short Get_DungeonID( long a_lUnique )
	{
		Infinity_Tower cValue = Get_Value( a_lUnique );
		if( cValue != null )
			return cValue.m_shDungeonID;
		return 0;
	}

	public byte Get_SectionID( long a_lUnique )
	{
		Infinity_Tower cValue = Get_Value( a_lUnique );
		if( cValue != null )
			return cValue.m_bySectionID;
		return 0;
	}

	public int Get_Today_Count( long a_lUnique )
	{
		Infinity_Tower cValue = Get_Value( a_lUnique );
		if( cValue != null )
			return cValue.m_nTodayCount;
		return 0;
	}

	public long Get_Limit_Time( long a_lUnique )
	{
		Infinity_Tower cValue = Get_Value( a_lUnique );
		if( cValue != null )
			return cValue.m_lTime;
		return 0;
	}

	public long Get_Exp_First( long a_lUnique )
	{
		Infinity_Tower cValue = Get_Value( a_lUnique );
		if( cValue != null )
			return cValue.m_lExpFirst;
		return 0;
	}

	public long Get_Exp_Repeat( long a_lUnique )
	{
		Infinity_Tower cValue = Get_Value( a_lUnique );
		if( cValue != null )
			return cValue.m_lExpRepeat;
		return 0;
	}

	public long Get_Item_Unique_First( long a_lUnique )
	{
		Infinity_Tower cValue = Get_Value( a_lUnique );
		if( cValue != null )
			return cValue.m_lItemUniqueFirst;
		return 0;
	}

	public int Get_Item_Num_First( long a_lUnique )
	{
		Infinity_Tower cValue = Get_Value( a_lUnique );
		if( cValue != null )
			return cValue.m_nItemNumFirst;
		return 0;
	}

	public long Get_Item_Unique_Repeat( long a_lUnique )
	{
		Infinity_Tower cValue = Get_Value( a_lUnique );
		if( cValue != null )
			return cValue.m_lItemUniqueRepeat;
		return 0;
	}

	public int Get_Item_Num_Repeat( long a_lUnique )
	{
		Infinity_Tower cValue = Get_Value( a_lUnique );
		if( cValue != null )
			return cValue.m_nItemNumRepeat;
		return 0;
	}

	/// <summary>
	/// Maps the record's dungeon and section plus a_nIndex to a character code through
	/// NrTableEcoMgr, then fetches that code's small portrait; null for an unknown unique.
	/// </summary>
	public Texture2D Get_Portrait_Small( long a_lUnique, int a_nIndex )
	{
		Infinity_Tower cValue = Get_Value( a_lUnique );
		if( cValue != null )
		{
			string strCharCode = NrTSingleton<NrTableEcoMgr>.Instance.Get_Char_Code( cValue.m_shDungeonID, cValue.m_bySectionID, a_nIndex );
			return NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait_Small( strCharCode );
		}

		return null;
	}

	/// <summary>
	/// The running max starts at 0, so an empty table or all-negative positions give 0; positions
	/// 2, 5, 3 give 5.
	/// </summary>
	public int Get_Icon_Position_Max()
	{
		int nMax = 0;
		foreach( Infinity_Tower cValue in m_diCollection.Values )
		{
			if( cValue.m_nIconPosition > nMax )
				nMax = cValue.m_nIconPosition;
		}
		return nMax;
	}

	/// <summary>
	/// Resolves the text through TableText with the stored language type and index; an unknown
	/// unique gives an empty string.
	/// </summary>
	public string Get_Title( long a_lUnique )
	{
		Infinity_Tower cValue = Get_Value(a_lUnique);
		if (cValue != null)
			return NrTSingleton<TableText>.Instance.GetText(cValue.m_nLangTypeTitle, cValue.m_strLangIndexTitle);
		return string.Empty;
	}

	public string Get_Mission( long a_lUnique )
	{
		Infinity_Tower cValue = Get_Value(a_lUnique);
		if (cValue != null)
			return NrTSingleton<TableText>.Instance.GetText(cValue.m_nLangTypeMission, cValue.m_strLangIndexMission);
		return string.Empty;
	}

	/// <summary>
	/// Returns a new array each call, empty rather than null when no record sits at that position.
	/// </summary>
	public Infinity_Tower[] Get_Icon(int a_nIconPosition)
	{
		List<Infinity_Tower> list = new List<Infinity_Tower>();

		foreach (Infinity_Tower cValue in m_diCollection.Values)
		{
			if (cValue.m_nIconPosition == a_nIconPosition)
				list.Add(cValue);
		}

		return list.ToArray();
	}
}
