/*
 * Loads the guild constants table: each row becomes an NrDataNewGuildConstant and is stored in the
 * NrTableNewGuildConstant singleton under its numeric type. The loader clears the singleton in its
 * constructor body, and Get_NewGuildConstant returns the float value for a type.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ValtaNix;
#region 테이블데이터에서 참조 클래스 선언및 정의
public class NrDataNewGuildConstant : NrTableData
{
    public int m_nConstantType;
	public String m_strConstantType = string.Empty;
	public float m_fValue;


    public NrDataNewGuildConstant()
        :base()
	{
	}

    /// <summary>
    /// Columns: 0 numeric type, 1 type name, 2 float value. The name is stored on the record but is
    /// not used as a key.
    /// </summary>
    public override void SetData(NDataReader.Row row)
    {
		int nColumn = 0;

		row.GetColumn(nColumn++, out m_nConstantType);
		row.GetColumn(nColumn++, out m_strConstantType);
		row.GetColumn(nColumn++, out m_fValue);
    }
}

public class NrBaseNewGuildConstant : NrTableBase
{
    public NrBaseNewGuildConstant(string filePath)
        : base(filePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
    {
		NrTSingleton<NrTableNewGuildConstant>.Instance.Clear();
    }

    public override void ParseRowData(NDataReader.Row row)
    {
		NrDataNewGuildConstant newdata = new NrDataNewGuildConstant();
		newdata.SetData(row);
        NrTSingleton<NrTableNewGuildConstant>.Instance.AddBaseData(newdata.m_nConstantType, newdata);
    }
}
#endregion

#region NrTableNewGuildConstant - 테이블데이터 클래스
public class NrTableNewGuildConstant : NrTSingleton<NrTableNewGuildConstant>
{
	Dictionary<int, NrDataNewGuildConstant> m_dic_NewGuildConstant = new Dictionary<int, NrDataNewGuildConstant>();

	//=========================================================================
	//	NrTableNewGuildConstant - 생성자
	//=========================================================================
	NrTableNewGuildConstant()
	{

	}

	//=========================================================================
	//	Clear - 리스트 초기화
	//=========================================================================
	public void Clear()
	{
		m_dic_NewGuildConstant.Clear();
	}

	/// <summary>
	/// The key is passed separately from the record; the loader passes the record's own
	/// m_nConstantType. A repeated type keeps the last row.
	/// </summary>
	public void AddBaseData(int a_nConstantType, NrDataNewGuildConstant baseData)
	{
		if (m_dic_NewGuildConstant.ContainsKey(a_nConstantType) == true)
		{
			m_dic_NewGuildConstant[a_nConstantType] = baseData;
		}
		else
		{
			m_dic_NewGuildConstant.Add(a_nConstantType, baseData);
		}
	}

	/// <summary>
	/// Returns 0.0f for a type with no row, which looks the same as a constant stored as 0.
	/// </summary>
	public float Get_NewGuildConstant(int a_nConstantType)
	{
		if (m_dic_NewGuildConstant.ContainsKey(a_nConstantType) == false)
		{
			return 0.0f;
		}

		return m_dic_NewGuildConstant[a_nConstantType].m_fValue;
	}
}
#endregion
