/*
 * Reads rows that map a cumulative skill point total to an item count and a running item-count
 * total. The manager stores them in a dictionary keyed by SKILL_POINT_TOTAL, and the first row for
 * each key wins. The point calculation converts a number of added items into extra points using
 * these running totals.
 */
using UnityEngine;
using System.Collections.Generic;
using static ValtaNix.NDataReader;

public class FIVESTONESPOWDER_EXP : NrTableData
{
	public int SKILL_POINT_TOTAL;		// 대성기 전문서 획득 누적
	public int NEED_ITEM_COUNT;			// 필요량
	public int NEED_ITEM_COUNT_TOTAL;	// 필요량 누계
	
	public FIVESTONESPOWDER_EXP()
	{
		Init();
	}
	
	public void Init()
	{
		SKILL_POINT_TOTAL 		= 0;
		NEED_ITEM_COUNT			= 0;
		NEED_ITEM_COUNT_TOTAL	= 0;
	}
	
	public override void SetData(Row tsRow)
	{
		Init();
	
		tsRow.GetColumn(0, out SKILL_POINT_TOTAL);
		tsRow.GetColumn(1, out NEED_ITEM_COUNT);
		tsRow.GetColumn(2, out NEED_ITEM_COUNT_TOTAL);
	}
	
}
public class NrFIVESTONESPOWDER_EXP_Table : NrTableBase
{
	public NrFIVESTONESPOWDER_EXP_Table(string strFilePath) : base(strFilePath, false, DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
		XMLTagName 	= "fivestonespowder_exp";
	}
	
	public override void ParseRowData(Row tsRow)
	{
		FIVESTONESPOWDER_EXP cFIVESTONESPOWDER_EXP = new FIVESTONESPOWDER_EXP();
		cFIVESTONESPOWDER_EXP.SetData(tsRow);
		NrTSingleton<NrFiveStonesPowderExpManager>.Instance.Add(cFIVESTONESPOWDER_EXP);
	}
}
public class NrFiveStonesPowderExpManager : NrTSingleton<NrFiveStonesPowderExpManager>
{
	
	private Dictionary<int , FIVESTONESPOWDER_EXP> m_fiveStonesPowderExp = new Dictionary<int , FIVESTONESPOWDER_EXP>();
	
	NrFiveStonesPowderExpManager() {}
	
	public bool Initialize()
	{
		return true;
	}
	
	public void Clear()
	{
		m_fiveStonesPowderExp.Clear();
	}
	
	/// <summary>
	/// Always returns true, even when a duplicate key is skipped.
	/// </summary>
	public bool Add(FIVESTONESPOWDER_EXP cFIVESTONESPOWDER_EXP)
	{
		if (m_fiveStonesPowderExp.ContainsKey(cFIVESTONESPOWDER_EXP.SKILL_POINT_TOTAL) == false)
		{
			m_fiveStonesPowderExp.Add(cFIVESTONESPOWDER_EXP.SKILL_POINT_TOTAL, cFIVESTONESPOWDER_EXP);
		}
		
		return true;
	}
	
	/// <summary>
	/// Takes the running total at the current points, or 0 if that key is absent, and adds the item
	/// count. It then returns how many points higher the top reachable key is, never below 0. For
	/// example, with keys 1 to 5 holding totals 10, 20, 30, 40 and 50, points 2 and 15 items give
	/// 35, which reaches key 3 and returns 1.
	/// </summary>
	public int GetGoonzuSkillPointAdd(int i32GoonzuSkillPointGether, int i32ItemCount)
	{
		//추가한 비전서 Count ,,, 전문서 누계 Count ,, 보유한 대성기 pt
		
		int currentNeedCountTotal = 0;
		if( m_fiveStonesPowderExp.ContainsKey( i32GoonzuSkillPointGether ) )
		{
			currentNeedCountTotal = m_fiveStonesPowderExp[i32GoonzuSkillPointGether].NEED_ITEM_COUNT_TOTAL;
		}
		
		int returnLevel = 0;
		int pointAdd = 0;
		// Searches downward from the entry count to the current points, so the first key found is
		// the highest reachable one. Keys above the entry count are never tried.
		for( int i = m_fiveStonesPowderExp.Count ; i >= i32GoonzuSkillPointGether ; i-- )
		{
			if(m_fiveStonesPowderExp.ContainsKey(i)==false)
				continue;
			
			if( currentNeedCountTotal + i32ItemCount >= m_fiveStonesPowderExp[i].NEED_ITEM_COUNT_TOTAL )
			{
				returnLevel = i;
				break;
			}
		}
		
		pointAdd = returnLevel - i32GoonzuSkillPointGether;
		// If no key qualifies, returnLevel stays 0, and this clamp turns the negative difference
		// into 0.
		if(pointAdd < 0)
		{
			pointAdd = 0;
		}
		
		return pointAdd;
	}
	
	/// <summary>
	/// Returns 0 when the point value has no row.
	/// </summary>
	public int GetNeedItemCountTotal(int i32GoonzuSkillPoint)
	{
		if( m_fiveStonesPowderExp.ContainsKey( i32GoonzuSkillPoint ) )
		{
			return m_fiveStonesPowderExp[i32GoonzuSkillPoint].NEED_ITEM_COUNT_TOTAL;
		}
		return 0;
	}
}
