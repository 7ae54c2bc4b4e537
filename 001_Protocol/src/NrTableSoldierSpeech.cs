using System.Collections.Generic;

/// <summary>
/// 병사 대사 테이블 정보
/// </summary>
public class NrTableSoldierSpeech : NrTSingleton<NrTableSoldierSpeech> 
{
	/// <summary>
	/// 데이터 테이블
	/// </summary>
	public List<NrDataSoldierSpeech> table = new List<NrDataSoldierSpeech>();

    // ------------------------------------------------------------
    // Constructor / Destructor
    // ------------------------------------------------------------
    /// <summary>
    /// 기본 생성자
    /// </summary>
    private NrTableSoldierSpeech()
    {
    }

    // ------------------------------------------------------------
    // Method
    // ------------------------------------------------------------
	/// <summary>
	/// 테이블 초기화
	/// </summary>
	public void Clear()
	{
		table.Clear();
	}
	
	/// <summary>
	/// 테이블에 기본 데이터 추가
	/// </summary>
	/// <param name="baseData"> 데이터 </param>
	public void AddBaseData(NrDataSoldierSpeech baseData) 
	{
		if ( null == baseData )
		{
			return;
		}
		else
		{
			table.Add(baseData);
		}
	}

	public List<NrDataSoldierSpeech> GetSpeech(int workType, int weaponType)
	{
		// Turns the 1-based weapon type into its bit, e.g. type 1 → 1, type 3 → 4. Type 0 or below
		// gives a fraction that casts to 0, so nothing matches.
		weaponType = (int)System.Math.Pow(2d, (double)(weaponType-1));

		List<NrDataSoldierSpeech>	resultList	= new List<NrDataSoldierSpeech>();
		// A row matches only when it shares at least one bit with both masks. A workType of 0
		// matches no row.
		for(int i=0; i<table.Count; ++i)
		{
			// check
			if( (table[i].workType & workType) > 0
			&&	(table[i].weaponType & weaponType) > 0)
			{
				resultList.Add(table[i]);
			}
		}

		return resultList;
	}
	
	public string GetRandomSpeech(int workType, int weaponType)
	{
		// list
		List<NrDataSoldierSpeech> list = GetSpeech(workType, weaponType);
		// When nothing matches, the result is an empty string, not null.
		if(list.Count <= 0)
		{
			return string.Empty;
		}
		
		// random
		int randomNo = UnityEngine.Random.Range(0, list.Count);
		// The integer Random.Range excludes its upper bound, so randomNo is always a valid index
		// into list.
		string rtnValue = NrTSingleton<TableText>.Instance.GetText(list[randomNo].textGroup, list[randomNo].textKey);
		return rtnValue;
	}
}
