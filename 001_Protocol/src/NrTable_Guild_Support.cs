/*
 * Loads the guild support table. NrBaseNewGuildSupport parses each row into an
 * NrDataNewGuildSupport and stores it in the NrTableNewGuildSupport singleton, keyed by building
 * level, after clearing the singleton in its constructor body. Callers read a level's support
 * count and support seconds through getters that fall back to 0 for an unlisted level.
 */
using UnityEngine;
using System.Collections.Generic;
using ValtaNix;
#region 테이블데이터에서 참조 클래스 선언및 정의
public class NrDataNewGuildSupport : NrTableData
{
    public int m_nBuildingLevel;
	public int m_nSupportCount;
	public int m_nSupportSecond;


    public NrDataNewGuildSupport()
        :base()
	{
	}

    /// <summary>
    /// Three columns in fixed order: building level, support count, support seconds.
    /// </summary>
    public override void SetData(NDataReader.Row row)
    {
		int nColumn = 0;

		row.GetColumn(nColumn++, out m_nBuildingLevel);
		row.GetColumn(nColumn++, out m_nSupportCount);
		row.GetColumn(nColumn++, out m_nSupportSecond);
    }
}

public class NrBaseNewGuildSupport : NrTableBase
{
    public NrBaseNewGuildSupport(string filePath)
        : base(filePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
    {
		NrTSingleton<NrTableNewGuildSupport>.Instance.Clear();
    }

    public override void ParseRowData(NDataReader.Row row)
    {
		NrDataNewGuildSupport newdata = new NrDataNewGuildSupport();
		newdata.SetData(row);
        NrTSingleton<NrTableNewGuildSupport>.Instance.AddBaseData(newdata);
    }
}
#endregion

#region NrTableNewGuildSupport - 테이블데이터 클래스
public class NrTableNewGuildSupport : NrTSingleton<NrTableNewGuildSupport>
{
	Dictionary<int, NrDataNewGuildSupport> m_dic_NewGuildSupportInfo = new Dictionary<int, NrDataNewGuildSupport>();

	//=========================================================================
	//	NrTableNewGuildSupport - 생성자
	//=========================================================================
	NrTableNewGuildSupport()
	{

	}

	//=========================================================================
	//	Clear - 리스트 초기화
	//=========================================================================
	public void Clear()
	{
		m_dic_NewGuildSupportInfo.Clear();
	}

	/// <summary>
	/// Keeps one record per building level; a repeated level keeps the last row read.
	/// </summary>
	public void AddBaseData(NrDataNewGuildSupport baseData)
	{
		if (m_dic_NewGuildSupportInfo.ContainsKey(baseData.m_nBuildingLevel) == true)
		{
			m_dic_NewGuildSupportInfo[baseData.m_nBuildingLevel] = baseData;
		}
		else
		{
			m_dic_NewGuildSupportInfo.Add(baseData.m_nBuildingLevel, baseData);
		}
	}

	public NrDataNewGuildSupport Get(int a_nBuildingLevel)
	{
		if (m_dic_NewGuildSupportInfo.ContainsKey(a_nBuildingLevel) == false)
		{
			return null;
		}

		return m_dic_NewGuildSupportInfo[a_nBuildingLevel];
	}

	/// <summary>
	/// Gives 0 for a level with no row, the same as a row whose count is 0, so callers cannot tell
	/// the two apart here.
	/// </summary>
	public int GetMaxSupportCount(int a_nBuildingLevel)
	{
		if (m_dic_NewGuildSupportInfo.ContainsKey(a_nBuildingLevel) == false) 
		{
			return 0;
		}

		return m_dic_NewGuildSupportInfo[a_nBuildingLevel].m_nSupportCount;
	}

	/// <summary>
	/// Returns the support seconds stored for the level, or 0 when the level has no row; a level
	/// row holding 30 in that column yields 30.
	/// </summary>
	public int Get_Time_Decrease(int a_nBuildingLevel)
	{
		if (m_dic_NewGuildSupportInfo.ContainsKey(a_nBuildingLevel) == false)
		{
			return 0;
		}

		return m_dic_NewGuildSupportInfo[a_nBuildingLevel].m_nSupportSecond;
	}
}
#endregion
