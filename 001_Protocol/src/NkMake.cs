/*
 * Loads production recipes and production-skill experience thresholds from data tables and answers
 * queries about them. Each table class parses one row into a data object through SetData and hands
 * it to the matching singleton manager. That manager's sorted dictionary is the only store its
 * getters read. The recipe manager adds rows with Add, so Clear must run before the recipe table
 * is loaded again; the experience manager replaces duplicate levels. Each experience row's
 * threshold is treated as the total experience at which that level starts, and the percent, level
 * and next-level methods all derive from it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ValtaNix;
using TsBase;
using TsLibs;


///////////////////////////////////////////////////////////////////////////////////////////////
// 제조목록 테이블

public class Make_Item_Info : NrTableData
{
	/// <summary>
	/// Unique of the produced item, and also the key the manager stores the recipe under.
	/// </summary>
	public long m_lItemUnique;
	public int m_nLevel;
	/// <summary>
	/// Two material slots; indexes 0 and 1 pair with the same slots in m_naMaterialItemNum.
	/// </summary>
	public long[] m_laMaterialItemUnique = new long[2];
	public int[] m_naMaterialItemNum = new int[2];
	public long m_lMoney;
	public long m_lExp;

	public Make_Item_Info( )
	{
		Init( );
	}

	public void Init( )
	{
		m_lItemUnique = 0;
		m_lMoney = 0;
		for ( int i = 0; i < 2; ++i )
		{
			m_laMaterialItemUnique[i] = 0;
			m_naMaterialItemNum[i] = 0;
		}
	}
	
	/// <summary>
	/// Columns are read in table order: item unique, then (after skipping column 1) level, two
	/// material unique/count pairs, money and exp.
	/// </summary>
	public override void SetData( ValtaNix.NDataReader.Row tsRow )
	{
		Init( );

		int nIndex = 0;
		tsRow.GetColumn( nIndex++, out m_lItemUnique );
		// Skips column 1 so that the level is read from column 2.
		nIndex++;
		tsRow.GetColumn( nIndex++, out m_nLevel );
		tsRow.GetColumn( nIndex++, out m_laMaterialItemUnique[0] );
		tsRow.GetColumn( nIndex++, out m_naMaterialItemNum[0] );
		tsRow.GetColumn( nIndex++, out m_laMaterialItemUnique[1] );
		tsRow.GetColumn( nIndex++, out m_naMaterialItemNum[1] );
		tsRow.GetColumn( nIndex++, out m_lMoney );
		tsRow.GetColumn( nIndex++, out m_lExp );
	}
}

public class NrTable_Make_Item_Info : NrTableBase
{
	public NrTable_Make_Item_Info( string a_strFilePath ) : base( a_strFilePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE ) 
	{
		XMLTagName = "item_make_info";
	}

	/// <summary>
	/// Each row becomes a new record stored in the Make_Item_Manager singleton.
	/// </summary>
	public override void ParseRowData(ValtaNix.NDataReader.Row tsRow)
	{
		Make_Item_Info cData = new Make_Item_Info( );
		cData.SetData( tsRow );
		NrTSingleton<Make_Item_Manager>.Instance.Set_Value( cData );
	}
}

public class Make_Item_Manager : NrTSingleton<Make_Item_Manager>
{
	private SortedDictionary<long, Make_Item_Info> m_sdCollection = null;
	
	private Make_Item_Manager( )
	{
		m_sdCollection = new SortedDictionary<long, Make_Item_Info>( );
	}

	public void Clear( )
	{
		m_sdCollection.Clear( );
	}
	
	private Make_Item_Info Get_Value( long a_lItemUnique )
	{
		if ( m_sdCollection.ContainsKey( a_lItemUnique ) )
		{
			return m_sdCollection[a_lItemUnique];
		}
		return null;
	}

	/// <summary>
	/// Add throws ArgumentException on a repeated item unique, so each item may appear in the
	/// recipe table only once per load.
	/// </summary>
	public void Set_Value( Make_Item_Info a_cValue )
	{
		m_sdCollection.Add( a_cValue.m_lItemUnique, a_cValue );
	}
	
	public long[] Get_Make_Item( int a_nSkillUnique )
	{
		long[] laIndex = new long[m_sdCollection.Count];
		m_sdCollection.Keys.CopyTo( laIndex, 0 );
		return laIndex;
	}

	public int Get_Level( long a_lItemUnique )
	{
		Make_Item_Info pkItemInfo = Get_Value( a_lItemUnique );
		if ( pkItemInfo != null )
		{
			return pkItemInfo.m_nLevel;
		}
		return 0;
	}

	public string Get_Level_String( long a_lItemUnique )
	{
		return Plugin_Common.Number_Format( (long)Get_Level( a_lItemUnique ) );
	}

	/// <summary>
	/// Highest recipe level among non-quest items, or 0 when there are none.
	/// </summary>
	public int Get_Level_Max( )
	{
		int nMax = 0;
		foreach ( Make_Item_Info pkItemInfo in m_sdCollection.Values )
		{
			if ( Plugin_Item.Is_Quest( pkItemInfo.m_lItemUnique ) ) continue;
			
			if ( pkItemInfo.m_nLevel > nMax )
			{
				nMax = pkItemInfo.m_nLevel;
			}
		}
		return nMax;
	}

	/// <summary>
	/// Both bounds are inclusive and quest items are skipped. Results come in ascending item-unique
	/// order because the dictionary is sorted.
	/// </summary>
	public long[] Get_Item_Unique( int a_nLevelMin, int a_nLevelMax )
	{
		List<long> cList = new List<long>( );
		foreach ( Make_Item_Info pkItemInfo in m_sdCollection.Values )
		{
			if ( Plugin_Item.Is_Quest( pkItemInfo.m_lItemUnique ) ) continue;
			
			if ( a_nLevelMin <= pkItemInfo.m_nLevel && pkItemInfo.m_nLevel <= a_nLevelMax )
			{
				cList.Add( pkItemInfo.m_lItemUnique );
			}
		}
		return cList.ToArray( );
	}
	
	/// <summary>
	/// a_nIndex must be 0 or 1; when the recipe exists, any other value throws from the two-slot
	/// arrays.
	/// </summary>
	public long Get_Material_Item_Unique( long a_lItemUnique, int a_nIndex )
	{
		Make_Item_Info pkItemInfo = Get_Value( a_lItemUnique );
		if ( pkItemInfo != null )
		{
			return pkItemInfo.m_laMaterialItemUnique[a_nIndex];
		}
		return 0;
	}

	public int Get_Material_Item_Num( long a_lItemUnique, int a_nIndex )
	{
		Make_Item_Info pkItemInfo = Get_Value( a_lItemUnique );
		if ( pkItemInfo != null )
		{
			return pkItemInfo.m_naMaterialItemNum[a_nIndex];
		}
		return 0;
	}
	
	public string Get_Material_Item_Num_String( long a_lItemUnique, int a_nIndex )
	{
		return Plugin_Common.Number_Format( (long)Get_Material_Item_Num( a_lItemUnique, a_nIndex ) );
	}
	
	public long Get_Money( long a_lItemUnique )
	{
		Make_Item_Info pkItemInfo = Get_Value( a_lItemUnique );
		if ( pkItemInfo != null )
		{
			return pkItemInfo.m_lMoney;
		}
		return 0;
	}

	public string Get_Money_String( long a_lItemUnique )
	{
		return Plugin_Common.Number_Format( Get_Money( a_lItemUnique ) );
	}
	
	public long Get_Exp( long a_lItemUnique )
	{
		Make_Item_Info pkItemInfo = Get_Value( a_lItemUnique );
		if ( pkItemInfo != null )
		{
			return pkItemInfo.m_lExp;
		}
		return 0;
	}
	
	public string Get_Exp_String( long a_lItemUnique )
	{
		return Plugin_Common.Number_Format( Get_Exp( a_lItemUnique ) );
	}
	
	/// <summary>
	/// The collection is keyed by m_lItemUnique, so the production ID is matched against item
	/// uniques, here and in Get_Item_Unqiue.
	/// </summary>
	public Make_Item_Info Get_By_ID( long a_lProductionID )
	{
		if ( m_sdCollection.ContainsKey( a_lProductionID ) )
		{
		    return m_sdCollection[a_lProductionID];
		}
		return null;
	}
	
	/// <summary>
	/// Scans every recipe and returns the first one whose item unique matches, or null.
	/// </summary>
	public Make_Item_Info Get_By_Item_Unique( long a_lItemUnique )
	{
		foreach ( Make_Item_Info pkItemInfo in m_sdCollection.Values )
		{
			if ( pkItemInfo.m_lItemUnique == a_lItemUnique )
			{
				return pkItemInfo;
			}
		}
		return null;
	}

	public long Get_Item_Unqiue(long a_lProductionID)
	{
		if( m_sdCollection.ContainsKey( a_lProductionID ) )
		{
			return m_sdCollection[a_lProductionID].m_lItemUnique;
		}
		
		return 0;
	}

	public short Get_Make_Skill_Level( long a_lProductionID )
	{
		return 0;
	}

	public long Get_Complete_Time( long a_lProductionID, int a_nItemNum )
	{
		return 0;
	}

	public int Get_Unit( long a_lProductionID )
	{
		return 0;
	}

	public int GetSkillUniqueByProductIdx( long productidx )
	{
		if( productidx <= 0 ) return 0;

		return 0;
	}

	public int Get_Sort_Order( long a_lID )
	{
		return 0;
	}
}

///////////////////////////////////////////////////////////////////////////////////////////////
// 제조 경험치 테이블

public class Make_Skill_Exp : NrTableData
{
	public int m_nLevel;
	public long m_lExp;

	public Make_Skill_Exp( )
	{
		Init( );
	}

	public void Init( )
	{
		m_nLevel = 0;
		m_lExp = 0;
	}

	/// <summary>
	/// Column 0 holds the level and column 1 its experience threshold.
	/// </summary>
	public override void SetData(ValtaNix.NDataReader.Row tsRow)
	{
		Init( );

		tsRow.GetColumn(0, out m_nLevel);
		tsRow.GetColumn(1, out m_lExp);
	}
}

public class NrTable_Make_Skill_Exp : NrTableBase
{
	public NrTable_Make_Skill_Exp( string a_strFilePath ) : base( a_strFilePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE ) 
	{
		XMLTagName = "Make_Skill_Exp";
	}

	public override void ParseRowData(ValtaNix.NDataReader.Row tsRow)
	{
		Make_Skill_Exp cData = new Make_Skill_Exp( );
		cData.SetData( tsRow );
		NrTSingleton<Make_Skill_Exp_Manager>.Instance.Set_Value( cData );
	}
}

public class Make_Skill_Exp_Manager : NrTSingleton<Make_Skill_Exp_Manager>
{
	/// <summary>
	/// Thresholds keyed by level, enumerated in ascending level order.
	/// </summary>
	private SortedDictionary<int, Make_Skill_Exp> m_sdCollection = null;

	private Make_Skill_Exp_Manager( )
	{
		m_sdCollection = new SortedDictionary<int, Make_Skill_Exp>( );
	}

	public void Clear( )
	{
		m_sdCollection.Clear( );
	}

	private Make_Skill_Exp Get_Value( int a_nLevel )
	{
		if ( m_sdCollection.ContainsKey( a_nLevel ) )
		{
			return m_sdCollection[a_nLevel];
		}
		return null;
	}
	
	/// <summary>
	/// Replaces an existing level instead of throwing, unlike Make_Item_Manager.Set_Value.
	/// </summary>
	public void Set_Value( Make_Skill_Exp a_cValue )
	{
		if ( m_sdCollection.ContainsKey( a_cValue.m_nLevel ) )
		{
			m_sdCollection[a_cValue.m_nLevel] = a_cValue;
		}
		else
		{
			m_sdCollection.Add( a_cValue.m_nLevel, a_cValue );
		}
	}
	
	/// <summary>
	/// Experience earned past the start of the given level; e.g. a level 2 threshold of 100 and 175
	/// exp give 75. Returns 0 when the level has no row.
	/// </summary>
	public long Get_Exp_Total( int a_nLevel, long a_lExp )
	{
		long lReturn = 0;
		Make_Skill_Exp pkMakeSkill = Get_Value( a_nLevel );
		if ( pkMakeSkill != null )
		{
			lReturn = a_lExp - pkMakeSkill.m_lExp;
		}
		return lReturn;
	}
	
	/// <summary>
	/// Width of the given level: the next level's threshold minus this one's, e.g. 250 and 100 give
	/// 150. Level 0 returns the level 1 threshold directly, so no level 0 row is needed. Returns 0
	/// when either row is missing.
	/// </summary>
	public long Get_Next_Exp_Total( int a_nLevel )
	{
		long lReturn = 0;
		int nNextLevel = a_nLevel + 1;
		Make_Skill_Exp pkMakeSkillNext = Get_Value(nNextLevel);
		if (a_nLevel == 0 && pkMakeSkillNext != null)         
        {
            return pkMakeSkillNext.m_lExp;
        }
        Make_Skill_Exp pkMakeSkill = Get_Value(a_nLevel);
        if ((pkMakeSkillNext != null) && (pkMakeSkill != null))
        {
            lReturn = pkMakeSkillNext.m_lExp - pkMakeSkill.m_lExp;
        }
		return lReturn;
	}
	
	/// <summary>
	/// Progress through the current level as a whole percent, clamped to 0..100 and truncated; with
	/// the numbers above, 75 of 150 gives 50. Level 0 or zero experience returns 0 before any
	/// lookup.
	/// </summary>
	public int Get_Exp_Next_Percent( long a_lUserExp, int a_nLevel)
	{
		if ( a_nLevel == 0 || a_lUserExp == 0 )
		{
			return 0;
		}
		
		long lExpTotal = Get_Exp_Total( a_nLevel, a_lUserExp );
		long lNextExpTotal = Get_Next_Exp_Total( a_nLevel );
		
		double fFormat = (double)lExpTotal / (double)lNextExpTotal;
		
		if ( fFormat < 0 ) fFormat = 0;
		if ( fFormat > 1 ) fFormat = 1;
		
		return (int)( fFormat * 100 );
	}

	/// <summary>
	/// Picks the highest level whose threshold the experience reaches, starting from 1, so rows
	/// (1,0), (2,100), (3,250) with 175 exp give 2. Every row is checked, so row order does not
	/// affect the result.
	/// </summary>
	public int Get_Make_Skill_Level(long a_lExp)
	{
		int nReturn = 1;
        foreach (Make_Skill_Exp pkMakeSkill in m_sdCollection.Values)
        {
            if ((a_lExp >= pkMakeSkill.m_lExp) && (nReturn < pkMakeSkill.m_nLevel))
            {
                nReturn = pkMakeSkill.m_nLevel;
            }
        }
        return nReturn;
	}
	
	/// <summary>
	/// Threshold of the next level, or 0 when that level has no row.
	/// </summary>
	public long Get_Next_Exp( int a_nLevel )
	{
		long lReturn = 0;
		int nNextLevel = a_nLevel + 1;
		Make_Skill_Exp pkMakeSkillNext = Get_Value(nNextLevel);
		if (pkMakeSkillNext != null)
		{
			lReturn = pkMakeSkillNext.m_lExp;
		}
		return lReturn;
	}
}
