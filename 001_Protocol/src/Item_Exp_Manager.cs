/*
 * Keeps experience rows in a fixed 31-slot array per quality level, indexed directly by level.
 * Every lookup also requires the stored grade to equal the caller's grade, and any miss returns 0.
 */
using System.Collections.Generic;


public class Item_Exp_Manager : NrTSingleton< Item_Exp_Manager >
{
	private Dictionary< long, Item_Exp[] > m_ItemExpList = new Dictionary< long, Item_Exp[] >();

	Item_Exp_Manager()
	{
	}

	public void Clear()
	{
		Clear_DataValue();
	}

	public void Clear_DataValue()
	{
		m_ItemExpList.Clear();
	}

	public void Set_Value( long qualityLevel, int level, Item_Exp value )
	{
		if( null == value )
			return;

		// 등급을 넘어갈 수 없으니....pass
		if( level >= 31 )
			return;

		// Valid levels are 0 to 30. The array for a quality level is created on first use, and a
		// later row for the same level overwrites the earlier one.
		if( false == m_ItemExpList.ContainsKey( qualityLevel ) )
		{
			Item_Exp[] itemExps = new Item_Exp[31];
			m_ItemExpList.Add( qualityLevel, itemExps );
		}

		m_ItemExpList[ qualityLevel ][ level ] = value;
	}

	public long GetItemNeedExp( long QualityLevel, int grade, int level )
	{
		if( level >= 31 )
			return 0;

		if( m_ItemExpList.ContainsKey( QualityLevel ) )
		{
			// Needs both a filled slot and a matching grade; a level stored with a different grade
			// yields 0.
			if( m_ItemExpList[QualityLevel][level] != null &&
				m_ItemExpList[QualityLevel][level].m_Grade == grade )
				return m_ItemExpList[ QualityLevel ][ level ].m_NeedExp;
		}
		return 0;
	}

	public long Get_NextItemExp( long QualityLevel, int grade, int level )
	{
		if( (level+1) >= 31 )
			return 0;

		if( m_ItemExpList.ContainsKey( QualityLevel ) )
		{
			// Reads the next level's accumulated exp; for example, level 4 returns slot 5's m_Exp.
			// At level 30 there is no next slot, so 0 is returned.
			if( m_ItemExpList[QualityLevel][level+1] != null &&
				m_ItemExpList[QualityLevel][level+1].m_Grade == grade )
				return m_ItemExpList[ QualityLevel ][ (level + 1) ].m_Exp;
		}
		return 0;		
	}

	public long Get_ItemExp( long QualityLevel, int grade, int level )
	{
		if( level >= 31 )
			return 0;

		if( m_ItemExpList.ContainsKey( QualityLevel ) )
		{
			if( m_ItemExpList[QualityLevel][level] != null &&
				m_ItemExpList[QualityLevel][level].m_Grade == grade )
				return m_ItemExpList[ QualityLevel ][ level ].m_Exp;
		}
		return 0;
	}

	public int Get_ItemLevelForExp( long QualityLevel, int grade, long exp )
	{
		if( m_ItemExpList.ContainsKey( QualityLevel ) )
		{
			// 0 level 은 레밸이 1이다...
			for( int i = 1; i < 31; ++i )
			{
				// Returns the level below the first grade-matching slot in levels 1 to 30 whose
				// NeedExp exceeds exp, or 1 if that slot is level 1. Example: with NeedExp 0, 100
				// and 250 at levels 1 to 3 and exp 120, level 3 is the first to exceed, so 2 is
				// returned. If no slot exceeds exp, the method returns 0.
				if( m_ItemExpList[QualityLevel][i] != null &&
					m_ItemExpList[QualityLevel][i].m_Grade == grade &&
					m_ItemExpList[QualityLevel][i].m_NeedExp > exp )
				{
					if( i == 1 )
						return 1;

					if( m_ItemExpList[QualityLevel][i].m_Grade == grade &&
						m_ItemExpList[QualityLevel][i].m_NeedExp == exp )
					{
						return i;
					}
					else
					{
						return( i - 1 );
					}
				}
			}
		}

		return 0;
	}
}
