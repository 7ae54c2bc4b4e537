/*
 * Keeps the three option tables in plain lists and serves every lookup by a linear scan, so when
 * several rows match, the one loaded first wins. Option text is built by finding the language
 * entry for an option index and filling its Value parameter with a formatted number.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Item_Option_Manager : NrTSingleton< Item_Option_Manager >
{
	List< Item_Option_Info > m_ItemOptionInfoList = new List<Item_Option_Info>();
	List< Item_Option_Group > m_ItemOptionGroupList = new List<Item_Option_Group>();
	List< Item_Option_Detail > m_ItemOptionDetailList = new List<Item_Option_Detail>();

	Item_Option_Manager()
	{
	}

	public void Clear()
	{
		Clear_OptionData();
		Clear_OptionGroupData();
		Clear_OptionDetailData();
	}

	public void Clear_OptionData()
	{
		m_ItemOptionInfoList.Clear();
	}

	public void Clear_OptionGroupData()
	{
		m_ItemOptionGroupList.Clear();
	}

	public void Clear_OptionDetailData()
	{
		m_ItemOptionDetailList.Clear();
	}

	public void Set_OptionInfo( Item_Option_Info value )
	{
		if ( value == null )
			return;

		if ( m_ItemOptionInfoList.Contains( value ) == false )
			m_ItemOptionInfoList.Add( value );
	}

	public void Set_OptionGroup( Item_Option_Group value )
	{
		if ( value == null )
			return;

		if ( m_ItemOptionGroupList.Contains( value ) == false )
			m_ItemOptionGroupList.Add( value );
	}

	public void Set_OptionDetail( Item_Option_Detail value )
	{
		if ( value == null )
			return;

		if ( m_ItemOptionDetailList.Contains( value ) == false )
			m_ItemOptionDetailList.Add( value );
	}

	public Item_Option_Info Get_Item_Option_info( int optionIndex )
	{
		Item_Option_Info iteminfo = null;

		for ( int i = 0; i < m_ItemOptionInfoList.Count; ++i )
		{
			if ( m_ItemOptionInfoList[i].m_Index == optionIndex )
			{
				return m_ItemOptionInfoList[i];
			}
		}

		return iteminfo;
	}

	public int GetBuffUnique( int functiuon, int rank, int level )
	{
		// Ranks outside 1 to 5 return 0. For rank 3, the first row whose function and item level
		// both match returns its rank[2]. If no row matches, the method also returns 0.
		if ( rank < 1 || 5 < rank )
			return 0;

		for ( int i = 0; i < m_ItemOptionDetailList.Count; ++i )
		{
			if ( m_ItemOptionDetailList[i].m_function == functiuon && m_ItemOptionDetailList[i].m_item_level == level )
			{
				return m_ItemOptionDetailList[i].rank[rank - 1];
			}
		}

		return 0;
	}

	public string Get_OptionInfo( int optionIndex, float value )
	{
        Item_Option_Info iteminfo = Get_Item_Option_info( optionIndex );

	    if (iteminfo == null)
	        return string.Empty;

        string retStr = string.Empty;
	    // Formats to at most one decimal digit; for example, 12.34 becomes "12.3".
	    string valueStr = string.Format( "{0:#.#}", value );

        // Gets the TableText entry for the info's language type and index, replaces its Value
        // parameter with valueStr, and writes the result into retStr. An unknown option index has
        // already returned an empty string above.
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref retStr,
            NrTSingleton<TableText>.Instance.GetText(iteminfo.m_Lang_Type, iteminfo.m_Lang_Idx), "Value", valueStr);

	    return retStr;
	}

	public string Get_Option_Title_Lang( int function )
	{
		// Matches by function only and ignores item level, so the first detail row for that
		// function supplies the title.
		for ( int i = 0; i < m_ItemOptionDetailList.Count; ++i )
		{
			if ( m_ItemOptionDetailList[i].m_function == function )
			{
				return m_ItemOptionDetailList[i].m_Option_Title_lang;
			}

		}
        return string.Empty ;
	}
}
