using System;
using System.Linq;
using System.Collections.Generic;

/// <summary>
/// NrTableVipInfo class 선언
/// </summary>
public class NrTableVipInfo : NrTSingleton<NrTableVipInfo> 
{
	// ------------------------------------------------------------
	// Member Variable
	// ------------------------------------------------------------
	private List<Dictionary<int, NrDataVipDetail>>	tableDataDetail;		// VIP 상세 테이블
	/// <summary>
	/// The daily and level lists are indexed directly by day and by level. Unfilled slots hold
	/// default rows with exp 0.
	/// </summary>
	private List<NrDataVipDaily>					tableDataDaily;			// VIP Daily 테이블
	private List<NrDataVipExp>						tableDataExp;			// VIP Exp 테이블
	/// <summary>
	/// Highest day added so far. Only Clear resets it.
	/// </summary>
	private int maxDailyDay;

	// ------------------------------------------------------------
	// Constructor / Destructor
	// ------------------------------------------------------------
	/// <summary>
	/// 기본 생성자
	/// </summary>
	private NrTableVipInfo()
	{
		tableDataDetail			= new List<Dictionary<int, NrDataVipDetail>>();
		tableDataDaily			= new List<NrDataVipDaily>();
		tableDataExp			= new List<NrDataVipExp>();
	}

	// ------------------------------------------------------------
	// Public Method
	// ------------------------------------------------------------
	/// <summary>
	/// 테이블 초기화
	/// </summary>
	public void Clear()
	{
		tableDataDetail.Clear();
		tableDataDaily.Clear();
		tableDataExp.Clear();

		maxDailyDay = 0;
	}

	/// <summary>
	/// 테이블(상세) 초기화
	/// </summary>
	public void ClearDetail()
	{
		tableDataDetail.Clear();
	}

	/// <summary>
	/// 테이블(일일) 초기화
	/// </summary>
	public void ClearDaily()
	{
		tableDataDaily.Clear();
	}

	/// <summary>
	/// 테이블(레벨) 초기화
	/// </summary>
	public void ClearExp()
	{
		tableDataExp.Clear();
	}

	/// <summary>
	/// 테이블(상세) 기본 데이터 추가
	/// </summary>
	/// <param name="baseData"> 데이터 </param>
	public void AddBaseData(NrDataVipDetail baseData) 
	{
		if ( null == baseData )
		{
			return;
		}
		else
		{
			// Grows the list so that vipLevel is a valid index. vipLevel must be 0 or above.
			while( tableDataDetail.Count <= baseData.vipLevel )
			{
				tableDataDetail.Add(new Dictionary<int, NrDataVipDetail>());
			}

			// A later row with the same level and funcId replaces the earlier one.
			if ( !tableDataDetail[baseData.vipLevel].ContainsKey(baseData.funcId) )
			{
				tableDataDetail[baseData.vipLevel].Add(baseData.funcId, baseData);
			}
			else
			{
				tableDataDetail[baseData.vipLevel][baseData.funcId] = baseData;
			}
		}
	}
	
	/// <summary>
	/// 테이블(일일) 기본 데이터 추가
	/// </summary>
	/// <param name="baseData"> 데이터 </param>
	public void AddBaseData(NrDataVipDaily baseData) 
	{
		if ( null != baseData )
		{
			// Pads so that day is a valid index, e.g. day 5 into an empty list adds six rows,
			// indices 0 to 5.
			while( tableDataDaily.Count <= baseData.day )
			{
				tableDataDaily.Add(new NrDataVipDaily());
			}

			tableDataDaily[baseData.day] = baseData;
			if ( baseData.day > maxDailyDay )
			{
				maxDailyDay = baseData.day;
			}
		}
	}
	
	/// <summary>
	/// 테이블(레벨) 기본 데이터 추가
	/// </summary>
	/// <param name="baseData"> 데이터 </param>
	public void AddBaseData(NrDataVipExp baseData) 
	{
		if ( null != baseData )
		{
			while( tableDataExp.Count <= baseData.level )
			{
				tableDataExp.Add(new NrDataVipExp());
			}

			tableDataExp[baseData.level] = baseData;
		}
	}
	
	/// <summary>
	/// 경험치로 레벨 검색
	/// </summary>
	/// <param name="exp">경험치</param>
	/// <returns>레벨</returns>
	public int GetLevel(long exp)
	{
		// Negative exp always gives level 0.
		if ( 0 > exp)
		{
			return 0;
		}
		
		// Index 0 is treated as the base. Example with thresholds 0, 100, 300 at levels 1, 2, 3:
		// exp 50 stops at level 2 (50 < 100) and returns 1, while exp 150 returns 2.
		int		level	= 1;
		for ( ; level < tableDataExp.Count; ++level)
		{
			if (exp < tableDataExp[level].exp)
			{
				return (level - 1);
			}
		}

		// Exp at or above every threshold gives the top index, Count - 1. An empty table gives 0.
		return (level - 1);
	}
	
	/// <summary>
	/// 최대 VIP레벨
	/// </summary>
	/// <returns>레벨</returns>
	public int GetMaxLevel()
	{
		// Levels are list indexes, so an empty table gives -1.
		return (tableDataExp.Count - 1);
	}
	
	/// <summary>
	/// 최대 경험치
	/// </summary>
	/// <returns>경험치</returns>
	public long GetNeedMaxExp()
	{
		// Needs at least one level row. The last index is the highest level.
		return tableDataExp[(tableDataExp.Count - 1)].exp;
	}
	
	/// <summary>
	/// 다음 레벨에 필요한 경험치
	/// </summary>
	/// <param name="level">레벨</param>
	/// <returns>경험치</returns>
	public long GetNeedExp(int level)
	{
		// Negative or too-large levels give 0 instead of an index error.
		if (0 > level)
		{
			return 0L;
		}
	
		if (tableDataExp.Count > level)
		{
			return tableDataExp[level].exp;
		}
		else
		{
			return 0L;
		}
	}
	
	/// <summary>
	/// 다음 레벨에 필요한 경험치
	/// </summary>
	/// <param name="level">레벨</param>
	/// <returns>경험치</returns>
	public long GetNeedNextExp(int level)
	{
		// Gives the gap to the previous threshold, e.g. 100 at level 2 and 300 at level 3 give 200
		// for level 3. Level 0 returns its own threshold.
		if (tableDataExp.Count > level)
		{
			if ( 0 >= level )
			{
				return tableDataExp[level].exp;
			}
			return (tableDataExp[level].exp - tableDataExp[level-1].exp);
		}
		else
		{
			return 0L;
		}
	}
	
	/// <summary>
	/// 일일 경험치
	/// </summary>
	/// <param name="daily">일일</param>
	/// <returns>경험치</returns>
	public long GetDailyExp(int daily)
	{
		// A day past the end of the list gives 0.
		if (tableDataDaily.Count > daily)
		{
			return tableDataDaily[daily].exp;
		}
		else
		{
			return 0L;
		}
	}
	
	/// <summary>
	/// 최대 일일 경험치
	/// </summary>
	/// <returns>경험치</returns>
	public long GetMaxDailyExp()
	{
		if (tableDataDaily.Count > 0)
		{
			// Uses the last slot, i.e. the highest day loaded, not the largest exp value.
			return tableDataDaily[(tableDataDaily.Count - 1)].exp;
		}
		else
		{
			return 0L;
		}
	}
	
	/// <summary>
	/// VIP Function 정보 검색
	/// </summary>
	/// <param name="level">VIP Level</param>
	/// <param name="funcID">Function ID</param>
	/// <returns>데이터</returns>
	public NrDataVipDetail GetVipFuncInfo(int level, int funcID)
	{
		// An unknown level or funcId gives null.
		if ( tableDataDetail.Count > level)
		{
			if (tableDataDetail[level].ContainsKey(funcID))
			{
				return tableDataDetail[level][funcID];
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// VIP 속성 정보 검색
	/// </summary>
	/// <param name="level">VIP Level</param>
	/// <returns>리스트</returns>
	public List<NrDataVipDetail> GetVipInfo(int level)
	{
		// Returns a new list in dictionary enumeration order, not sorted by vipSort. An
		// out-of-range level gives null.
		if ( 0 <= level && tableDataDetail.Count > level)
		{
			List<NrDataVipDetail>	vipDetails = new List<NrDataVipDetail>();
			foreach (NrDataVipDetail data in tableDataDetail[level].Values)
			{
				vipDetails.Add(data);
			}
			return vipDetails;
		}
		
		return null;
	}
	
	/// <summary>
	/// VIP 경험치 정보 반환
	/// </summary>
	/// <returns>리스트</returns>
	public List<NrDataVipExp> GetExpList()
	{
		// Returns the stored list itself, placeholder slots included. Changes made by callers
		// change the table.
		return tableDataExp;
	}
	
	/// <summary>
	/// VIP 일일 경험치 정보 반환
	/// </summary>
	/// <returns>리스트</returns>
	public List<NrDataVipDaily> GetDailyExpList()
	{
		// Same as GetExpList: this is the stored daily list itself.
		return tableDataDaily;
	}
	
	/// <summary>
	/// VIP 일일 경험치 최대일
	/// </summary>
	/// <returns>최대일</returns>
	public int GetMaxDailyDay()
	{
		return maxDailyDay;
	}
}
