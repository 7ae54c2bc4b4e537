/*
 * Loads the guild skill table into the NrTableNewGuildSkill singleton. The singleton indexes each
 * parsed NrDataNewGuildSkill two ways: by magic kind for single lookups, and by skill grade as a
 * list in row order. NrBaseNewGuildSkill clears both indexes in its constructor body, and each
 * parsed row goes through AddBaseData.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ValtaNix;
#region 테이블데이터에서 참조 클래스 선언및 정의
public class NrDataNewGuildSkill : NrTableData
{
    public int m_nMagicKind;
	public int m_nLangType;
	public int m_nLangIdx;
	public int m_nExplainType;
	public int m_nExplainIdx;
	public String m_strIconPath = string.Empty;
	public int m_nSkillGrade;
	public int m_nSkillExp_Max;


    public NrDataNewGuildSkill()
        :base()
	{
	}

    /// <summary>
    /// Reads columns by position: 0 to 4 the kind and text indices, 5 skipped, 6 icon path, 7
    /// grade, 8 maximum experience.
    /// </summary>
    public override void SetData(NDataReader.Row row)
    {
		int nColumn = 0;

		row.GetColumn(nColumn++, out m_nMagicKind);
		row.GetColumn(nColumn++, out m_nLangType);
		row.GetColumn(nColumn++, out m_nLangIdx);
		row.GetColumn(nColumn++, out m_nExplainType);
		row.GetColumn(nColumn++, out m_nExplainIdx);
		++nColumn;
		row.GetColumn(nColumn++, out m_strIconPath);
		row.GetColumn(nColumn++, out m_nSkillGrade);
		row.GetColumn(nColumn++, out m_nSkillExp_Max);
    }
}

public class NrBaseNewGuildSkill : NrTableBase
{
    public NrBaseNewGuildSkill(string filePath)
        : base(filePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
    {
		NrTSingleton<NrTableNewGuildSkill>.Instance.Clear();
    }

    public override void ParseRowData(NDataReader.Row row)
    {
		NrDataNewGuildSkill newdata = new NrDataNewGuildSkill();
		newdata.SetData(row);
        NrTSingleton<NrTableNewGuildSkill>.Instance.AddBaseData(newdata);
    }
}
#endregion

#region NrTableNewGuildSkill - 테이블데이터 클래스
public class NrTableNewGuildSkill : NrTSingleton<NrTableNewGuildSkill>
{
	Dictionary<int, NrDataNewGuildSkill> m_dic_NewGuildSkill = new Dictionary<int, NrDataNewGuildSkill>();
	/// <summary>
	/// Maps each grade to every skill of that grade, in the order the rows were added.
	/// </summary>
	Dictionary<int, List<NrDataNewGuildSkill>> m_dic_NewGuildSkill_Grade = new Dictionary<int, List<NrDataNewGuildSkill>>();

	//=========================================================================
	//	NrTableNewGuildSkill - 생성자
	//=========================================================================
	NrTableNewGuildSkill()
	{

	}

	//=========================================================================
	//	Clear - 리스트 초기화
	//=========================================================================
	public void Clear()
	{
		m_dic_NewGuildSkill.Clear();
		m_dic_NewGuildSkill_Grade.Clear();
	}

	/// <summary>
	/// The kind index overwrites a duplicate kind, but the grade index always appends. A repeated
	/// kind therefore leaves both records in its grade list, while Get returns only the last one.
	/// Example: two rows of kind 5, grade 1, leave one entry under kind 5 and two under grade 1.
	/// </summary>
	public void AddBaseData(NrDataNewGuildSkill baseData)
	{
		if (m_dic_NewGuildSkill.ContainsKey(baseData.m_nMagicKind) == true)
		{
			m_dic_NewGuildSkill[baseData.m_nMagicKind] = baseData;
		}
		else
		{
			m_dic_NewGuildSkill.Add(baseData.m_nMagicKind, baseData);
		}


		if (m_dic_NewGuildSkill_Grade.ContainsKey(baseData.m_nSkillGrade) == true)
		{
			m_dic_NewGuildSkill_Grade[baseData.m_nSkillGrade].Add(baseData);
		}
		else
		{
			List<NrDataNewGuildSkill> list = new List<NrDataNewGuildSkill>();
			list.Add(baseData);
			m_dic_NewGuildSkill_Grade.Add(baseData.m_nSkillGrade, list);
		}
	}

	public NrDataNewGuildSkill Get(int a_nMagicKind)
	{
		if (m_dic_NewGuildSkill.ContainsKey(a_nMagicKind) == false)
		{
			return null;
		}

		return m_dic_NewGuildSkill[a_nMagicKind];
	}

	/// <summary>
	/// Returns the stored list itself, not a copy, so changes made by a caller alter the table.
	/// Returns null when no row had that grade.
	/// </summary>
	public List<NrDataNewGuildSkill> Get_SkillGradeList(int a_nSkillGrade)
	{
		if (m_dic_NewGuildSkill_Grade.ContainsKey(a_nSkillGrade) == false)
		{
			return null;
		}

		return m_dic_NewGuildSkill_Grade[a_nSkillGrade];
	}
}
#endregion
