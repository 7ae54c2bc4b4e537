/*
 * Holds two stores filled during table load: User_Dungeon records keyed by m_lUnique and
 * User_Dungeon_Card records keyed by m_nIndex. The two Set_Value overloads pick the store by
 * argument type, so both table parsers feed this one singleton. Per-dungeon getters return 0 for
 * an unknown unique, and Get_Portrait returns an empty string for an unknown card index. Get_Keys
 * hands out a cached array of dungeon uniques that is rebuilt lazily after any dungeon insert or
 * Clear.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NrTable_User_Dungeon_Manager : NrTSingleton<NrTable_User_Dungeon_Manager>
{
	/// <summary>
	/// Cached copy of the dungeon keys; null means stale, and the next Get_Keys call rebuilds it.
	/// </summary>
	private long[]										m_laKeyArray = null;
	private Dictionary<long, User_Dungeon>				m_diCollection = new Dictionary<long,User_Dungeon>();
	private Dictionary<int, User_Dungeon_Card>			m_diCollectionCard = new Dictionary<int,User_Dungeon_Card>();

	private NrTable_User_Dungeon_Manager()
	{
	}

	public void Clear()
	{
		m_diCollection.Clear();
		m_diCollectionCard.Clear();
		// Dropping the cache here keeps Get_Keys from returning uniques of records that were just
		// cleared.
		m_laKeyArray = null;
	}

	private User_Dungeon Get_Value( long a_lUnique )
	{
		if( m_diCollection.ContainsKey( a_lUnique ) == true )
			return m_diCollection[a_lUnique];

		return null;
	}

	public void Set_Value( User_Dungeon a_cValue )
	{
		if( m_diCollection.ContainsKey( a_cValue.m_lUnique ) == true )
			m_diCollection[a_cValue.m_lUnique] = a_cValue;
		else
			m_diCollection.Add( a_cValue.m_lUnique, a_cValue );

		// Any dungeon insert or replacement invalidates the cached key array so Get_Keys picks up
		// the new unique.
		if( m_laKeyArray != null )
			m_laKeyArray = null;
	}

	/// <summary>
	/// Cards leave the key cache alone, since it holds dungeon uniques only; a repeated m_nIndex
	/// replaces the earlier card.
	/// </summary>
	public void Set_Value( User_Dungeon_Card a_cValue )
	{
		if( m_diCollectionCard.ContainsKey( a_cValue.m_nIndex ) == true )
			m_diCollectionCard[a_cValue.m_nIndex] = a_cValue;
		else
			m_diCollectionCard.Add( a_cValue.m_nIndex, a_cValue );
	}

	/// <summary>
	/// The same array instance is returned until the next invalidation, so a caller writing into it
	/// changes what later callers see; order follows the dictionary's key enumeration.
	/// </summary>
	public long[] Get_Keys()
	{
		if( m_laKeyArray == null )
		{
			m_laKeyArray = new long[m_diCollection.Count];
			m_diCollection.Keys.CopyTo( m_laKeyArray, 0 );
		}

		return m_laKeyArray;
	}

	public long Get_Limit_Time( long a_lUnique )
	{
		User_Dungeon cValue = Get_Value( a_lUnique );
		if( cValue != null )
			return cValue.m_lTime;
		return 0;
	}

	public long Get_Item_Unique( long a_lUnique )
	{
		User_Dungeon cValue = Get_Value( a_lUnique );
		if( cValue != null )
			return cValue.m_lItemUnique;
		return 0;
	}

	public int Get_Item_Num( long a_lUnique )
	{
		User_Dungeon cValue = Get_Value( a_lUnique );
		if( cValue != null )
			return cValue.m_nItemNum;
		return 0;
	}

	public long Get_Money( long a_lUnique )
	{
		User_Dungeon cValue = Get_Value( a_lUnique );
		if( cValue != null )
			return cValue.m_lMoney;
		return 0;
	}

	public int Get_Level_Min( long a_lUnique )
	{
		User_Dungeon cValue = Get_Value( a_lUnique );
		if( cValue != null )
			return cValue.m_nLevelMin;
		return 0;
	}

	public int Get_Level_Max( long a_lUnique )
	{
		User_Dungeon cValue = Get_Value( a_lUnique );
		if( cValue != null )
			return cValue.m_nLevelMax;
		return 0;
	}

	public short Get_DungeonID( long a_lUnique )
	{
		User_Dungeon cValue = Get_Value( a_lUnique );
		if( cValue != null )
			return cValue.m_shDungeonID;
		return 0;
	}

	public byte Get_SectionID( long a_lUnique )
	{
		User_Dungeon cValue = Get_Value( a_lUnique );
		if( cValue != null )
			return cValue.m_bySectionID;
		return 0;
	}

	public int Get_Today_Count( long a_lUnique )
	{
		User_Dungeon cValue = Get_Value( a_lUnique );
		if( cValue != null )
			return cValue.m_nTodayCount;
		return 0;
	}

	public long Get_Exp_Win( long a_lUnique )
	{
		User_Dungeon cValue = Get_Value( a_lUnique );
		if( cValue != null )
			return cValue.m_lExpWin;
		return 0;
	}

	public long Get_Exp_Lose( long a_lUnique )
	{
		User_Dungeon cValue = Get_Value( a_lUnique );
		if( cValue != null )
			return cValue.m_lExpLose;
		return 0;
	}

	public long Get_Item_Unqiue_Win( long a_lUnique )
	{
		User_Dungeon cValue = Get_Value( a_lUnique );
		if( cValue != null )
			return cValue.m_lItemUniqueWin;
		return 0;
	}

	public int Get_Item_Num_Win( long a_lUnique )
	{
		User_Dungeon cValue = Get_Value( a_lUnique );
		if( cValue != null )
			return cValue.m_nItemNumWin;
		return 0;
	}

	public long Get_Item_Unqiue_Lose( long a_lUnique )
	{
		User_Dungeon cValue = Get_Value( a_lUnique );
		if( cValue != null )
			return cValue.m_lItemUniqueLose;
		return 0;
	}

	public int Get_Item_Num_Lose( long a_lUnique )
	{
		User_Dungeon cValue = Get_Value( a_lUnique );
		if( cValue != null )
			return cValue.m_nItemNumLose;
		return 0;
	}

	/// <summary>
	/// First record matching both dungeon and section, found by linear scan in dictionary order; 0
	/// if none matches.
	/// </summary>
	public long Get_Unique( short a_shDungeonID, byte a_bySectionID )
	{
		foreach( User_Dungeon cValue in m_diCollection.Values )
		{
			if( cValue.m_shDungeonID == a_shDungeonID && cValue.m_bySectionID == a_bySectionID )
				return cValue.m_lUnique;
		}

		return 0;
	}

	public string Get_Portrait( int a_nIndex )
	{
		if( m_diCollectionCard.ContainsKey( a_nIndex ) == true )
			return m_diCollectionCard[a_nIndex].m_strPortrait;

		return string.Empty;
	}
}
