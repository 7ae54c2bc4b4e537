/*
 * A lazily created singleton holding the enhancement data loaded by the Item_Rank tables. It keeps
 * 31-slot Item_Rank arrays per quality level, a list of merge costs, and a per-quality-level list
 * of reinforce-step info. A miss returns a neutral value: a null row, a 1.0 rate, 0 for rates and
 * items, or -1 for success rate and cost. Get_Item_Reinforce_Rate combines the item's area from
 * Plugin_Item and its quality level from Item_Total_Manager with the step info. It produces a
 * multiplier of at least 1.0.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Item_Rank_Manager
{
	/// <summary>
	/// Each array is indexed by item level 0 to 30.
	/// </summary>
	Dictionary< long, Item_Rank[] > m_calItemRank = new Dictionary<long, Item_Rank[]>();

	public static Item_Rank_Manager Get_Instance()
	{
		if( null == s_cInstance )
			s_cInstance = new Item_Rank_Manager();
		return s_cInstance;
	}

	public void Clear()
	{
		// Only the level arrays and the merge costs are emptied; m_ItemRankInfo keeps its rows.
		m_calItemRank.Clear();

	    m_Item_Merge_Cost.Clear();
	}

	public Item_Rank Get_QualityLevelData( long qualityLevel, int level )
	{
		if( level >= 31 )
			return null;

		if( m_calItemRank.ContainsKey( qualityLevel ) )
			return m_calItemRank[qualityLevel][level];

		return null;
	}

	public Item_Rank[] Get_Collection( long quailtyLevel )
	{
		if( m_calItemRank.ContainsKey( quailtyLevel ) )
			return m_calItemRank[quailtyLevel];

		return null;
	}

	public void Set_Value( long qualityLevel, int level, Item_Rank a_cValue )
	{
		if( level >= 31 )
			return;

		if( false == m_calItemRank.ContainsKey( qualityLevel ) )
		{
			Item_Rank[] upgrades = new Item_Rank[31];
			m_calItemRank.Add( qualityLevel, upgrades );
		}
		// A later row for the same quality level and level replaces the earlier one.
		m_calItemRank[qualityLevel][level] = a_cValue;
	}

	//---------------------------------------- 강화 재료 아이템.
	List<Item_Merge_Cost> m_Item_Merge_Cost = new List<Item_Merge_Cost>();
	public void Set_MergeDataValue( Item_Merge_Cost _pData )
	{
		if( null == _pData )
			return;

		if( false == m_Item_Merge_Cost.Contains( _pData ) )
			m_Item_Merge_Cost.Add( _pData );
		
	}

	//----------------------------------- 기타 함수.----------------------------------------
	public float GetOptionRate( long qualityLevel, int level, int index )
	{
		float  rate = 1.0f;
		Item_Rank ritem = Get_QualityLevelData( qualityLevel, level );
		if ( null == ritem )
			return rate;

		// Stored values are percentages, so 150 gives 1.5. With no row for the level, the rate
		// stays 1.0.
		rate = ritem.m_Performancerate[index] / 100.0f;

		return rate;
	}

	public long GetMergeNeedItemUnique( int rank )
	{
		for ( int i = 0; i < m_Item_Merge_Cost.Count; ++i )
		{
			if ( m_Item_Merge_Cost[i].ItemRank == rank )
			{
				return m_Item_Merge_Cost[i].ItemUnique;
			}
		}

		return 0;
	}

	public int GetMergeNeedItemNum( int rank )
	{
		for ( int i = 0; i < m_Item_Merge_Cost.Count; ++i )
		{
			if ( m_Item_Merge_Cost[i].ItemRank == rank )
			{
				return m_Item_Merge_Cost[i].ItemNum;
			}
		}

		return 0;
	}

	private static Item_Rank_Manager s_cInstance = null;





	//-------------------------------------------------------------------------------------------------------------
	// 강화 계산용 데이터들..
	Dictionary< long, List<Item_Rank_Info> > m_ItemRankInfo = new Dictionary<long,List<Item_Rank_Info>>() ;

	public void Set_RankInfo( Item_Rank_Info value )
	{
		// Rows are appended per quality level without checking for an existing reinforce step, and
		// every lookup below returns the first match.
		if ( false == m_ItemRankInfo.ContainsKey( value.QualityLevel ) )
			m_ItemRankInfo[value.QualityLevel] = new List<Item_Rank_Info>();

		m_ItemRankInfo[value.QualityLevel].Add( value );

	}

	// 강화 하기전
	public int Get_ItemBasePerformanceRate( long qualityLevel, int reinforce, int index )
	{
	    if ( m_ItemRankInfo.ContainsKey( qualityLevel ))
	    {
	        for ( int i = 0; i < m_ItemRankInfo[qualityLevel].Count; ++i )
	        {
	            if ( m_ItemRankInfo[qualityLevel][i].Item_Rank == reinforce )
	            {
	                return m_ItemRankInfo[qualityLevel][i].Base_Performancerate[index];
	            }
	        }
	    }

		return 0;
	}

	// 강화 후
	public int Get_ItemRandPerformanceRate( long qualityLevel, int reinforce, int index )
	{
	    if ( m_ItemRankInfo.ContainsKey(qualityLevel ))
	    {
            // 해당 등급.
	        for ( int i = 0; i < m_ItemRankInfo[qualityLevel].Count; ++i )
	        {
	            if ( m_ItemRankInfo[qualityLevel][i].Item_Rank == reinforce )
	            {
	                return m_ItemRankInfo[qualityLevel][i].Rand_Performancerate[index];
	            }
	        }
	    }

		return 0;
	}

	// 성공 확률.
	public int Get_ItemSueccess_Rate( long qualityLevel, int reinforce )
	{
	    if ( m_ItemRankInfo.ContainsKey( qualityLevel ))
	    {
	        for ( int i = 0; i < m_ItemRankInfo[qualityLevel].Count; ++i )
	        {
	            if ( m_ItemRankInfo[qualityLevel][i].Item_Rank == reinforce )
	            {
	                return m_ItemRankInfo[qualityLevel][i].Success_Rate;
	            }
	        }
	    }

		// -1 means there is no row for this quality level and step, which keeps it distinct from a
		// real 0 percent rate.
		return -1;
	}

	// 강화비용.
    public int Get_ItemReinforce_Cost( long qualityLevel, int reinforce )
    {
        if ( m_ItemRankInfo.ContainsKey( qualityLevel ) )
        {
            for ( int i = 0; i < m_ItemRankInfo[qualityLevel].Count; ++i )
            {
                if ( m_ItemRankInfo[qualityLevel][i].Item_Rank == reinforce )
                {
                    return m_ItemRankInfo[qualityLevel][i].Cost_Silver;
                }
            }
        }

        return -1;
    }


	public float Get_Item_Reinforce_Rate( long _itemUnique, int _optionIndex, short reinforce )
	{
		int index = 0;
		bool baseOption = false;
		Plugin_Item.E_ITEM_AREA itemArea = Plugin_Item.Get_Item_Area( _itemUnique );
		// Treasure items and option 0 read base rates at the option index itself, while other
		// options shift down by one into the random rates. An index of 4 or more moves down one
		// more and is forced to random rates. For example, a treasure's option 4 reads
		// Rand_Performancerate[3], and a non-treasure's option 3 reads Rand_Performancerate[2].
		if( itemArea == Plugin_Item.E_ITEM_AREA.TREASURE || _optionIndex == 0 )
		{
			index = _optionIndex;
			baseOption = true;
		}
		else
			index = _optionIndex - 1;

		if( index >= 4 )
		{
			--index;
			baseOption = false;
		}
		float rate = 0.0f;
		
		long qualityLevel = Item_Total_Manager.Get_Instance().GetItemQualityLevel( _itemUnique );
		if( _optionIndex == 0 || baseOption )
		{
			rate = Item_Rank_Manager.Get_Instance().Get_ItemBasePerformanceRate( qualityLevel, reinforce, index );
		}
		else
		{
			rate = Item_Rank_Manager.Get_Instance().Get_ItemRandPerformanceRate( qualityLevel, reinforce, index );
		}

		// Rates at or below 100 percent are raised to 100, including the 0 returned for a missing
		// row, so the result is never below 1.0; a rate of 130 gives 1.3.
		if( rate <= 100.0f )
			rate = 100.0f;

		rate = ( rate / 100.0f );
		return rate;
	}
}
