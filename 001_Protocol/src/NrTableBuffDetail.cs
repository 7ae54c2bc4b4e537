/*
 * Loads two buff tables into one shared manager and combines them on lookup. NrTableBuffDetail
 * turns each row into a BUFF_DETAIL keyed by Buff_Unique, and NrTableBuffKind turns each row into
 * a BUFF_KIND keyed by Functions. Both loaders hand their rows to the TableBuff_Manager singleton.
 * GetDetailValue joins the two: it finds the detail, follows its Functions to the kind, and lets
 * the kind's IsPercent flag decide whether PARAM1 is scaled. Both tables must be loaded before
 * that call, or it returns 0.
 */
using System;
using System.Collections.Generic;
using ValtaNix;




public class BUFF_DETAIL : NrTableData
{
	public Int64 Buff_Unique;
	public int Functions;
	public float PARAM1;
	
	public BUFF_DETAIL()
	{
		Init();			
	}

	public void Init()
	{
		Buff_Unique = 0;
		Functions = 0;
		PARAM1 = 0.0f;
	}
	
	public override void SetData(ValtaNix.NDataReader.Row tsRow)
	{
		Init();

		// Column 2 sits between Functions and PARAM1 and is skipped. The final increment moves
		// past column 4 without reading it.
		int i=0;
		tsRow.GetColumn(i++, out Buff_Unique);
		tsRow.GetColumn(i++, out Functions);
		i++;
		tsRow.GetColumn(i++, out PARAM1);
		i++;
	}
	

}

public class NrTableBuffDetail : NrTableBase
{
	public NrTableBuffDetail(string a_strFilePath)
		: base(a_strFilePath, false, DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
		
	}
	
	public override void ParseRowData(ValtaNix.NDataReader.Row row)
	{
		BUFF_DETAIL cBuffDetail = new BUFF_DETAIL();
		cBuffDetail.SetData(row);

		NrTSingleton<TableBuff_Manager>.Instance.SetValue(cBuffDetail);
	}
}



// 관리클래스
public class TableBuff_Manager : NrTSingleton<TableBuff_Manager>
{
	private Dictionary<Int64, BUFF_DETAIL> m_buff_detail;
	private Dictionary<int, BUFF_KIND> m_buff_kind;


	TableBuff_Manager()
	{
		m_buff_detail = new Dictionary<Int64, BUFF_DETAIL>();
		m_buff_kind = new Dictionary<int, BUFF_KIND>();
	}
	
	public void Clear()
	{
		m_buff_detail.Clear();
		m_buff_kind.Clear();
	}
	
	public void SetValue( BUFF_DETAIL _value )
	{
		// A repeated Buff_Unique keeps the first row read, and later rows with that key are
		// dropped without notice.
		if( false == m_buff_detail.ContainsKey( _value.Buff_Unique ) )
		{
			m_buff_detail.Add( _value.Buff_Unique, _value );
		}
	}
	
	public BUFF_DETAIL GetDetailData( Int64 _buff_unique )
	{
		if( true == m_buff_detail.ContainsKey( _buff_unique ) )
		{
			return m_buff_detail[_buff_unique];
		}
		return null;
	}
	
	/// <summary>
	/// Returns 0 when the detail or its kind is missing. For example, a PARAM1 of 25 whose kind has
	/// IsPercent 0 yields 0.25, and any other IsPercent yields 25.
	/// </summary>
	public float GetDetailValue( Int64 _buff_unique )
	{
		BUFF_DETAIL temp_tb_bufdetail = GetDetailData( _buff_unique );
		if( temp_tb_bufdetail == null )
			return 0.0f;
		
		BUFF_KIND temp_buffkind = GetBuffData( temp_tb_bufdetail.Functions );
		if (temp_buffkind == null)
			return 0.0f;

		if(temp_buffkind.IsPercent == 0)
			return GetDetailParam_Percent(_buff_unique);

		return GetDetailParam(_buff_unique);
	}

	private float GetDetailParam( Int64 _buff_unique )
	{
		if( false == m_buff_detail.ContainsKey( _buff_unique ) )
		{
			return 0;
		}

		return m_buff_detail[_buff_unique].PARAM1;
	}

	private float GetDetailParam_Percent( Int64 _buff_unique )
	{
		float value = GetDetailParam( _buff_unique );
		return value * 0.01f;
	}


	public void SetValue( BUFF_KIND _value )
	{
		// Kinds are keyed by Functions, the same number a BUFF_DETAIL carries, and a repeated key
		// keeps the first row.
		if( false == m_buff_kind.ContainsKey( _value.Functions ) )
		{
			m_buff_kind.Add( _value.Functions, _value );
		}
	}
	
	public BUFF_KIND GetBuffData( int _functions )
	{
		if( m_buff_kind.ContainsKey( _functions ) )
		{
			return m_buff_kind[_functions];
		}
		
		return null;
	}
}



#region buff kind

public class BUFF_KIND : NrTableData
{
	public int Functions;
	public int startKind;
	public int endKind;
	public byte IsPercent;
	public string Magic_Text_Lang = string.Empty;
	public string Interface_Text_Lang = string.Empty;

	public BUFF_KIND()
	{
		Init();
	}
	
	public void Init()
	{
		Functions = 0;
		IsPercent = 0;
		Magic_Text_Lang = string.Empty;
	}
	
	public override void SetData(ValtaNix.NDataReader.Row tsRow)
	{
		Init();
		
		// Columns 3, 4, 7, 8 and 9 are skipped. IsPercent comes from column 5, and the two text
		// keys come from columns 6 and 10.
		int i=0;
		tsRow.GetColumn(i++, out Functions);
		tsRow.GetColumn(i++, out startKind);
		tsRow.GetColumn(i++, out endKind);
		i++;
		i++;
		tsRow.GetColumn(i++, out IsPercent);
		tsRow.GetColumn(i++, out Magic_Text_Lang);
		i++;
		i++;
		i++;
		tsRow.GetColumn(i++, out Interface_Text_Lang);
	}
	
}

public class NrTableBuffKind : NrTableBase
{
	public NrTableBuffKind(string a_strFilePath)
		: base(a_strFilePath, false, DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
		
	}
	
	public override void ParseRowData(ValtaNix.NDataReader.Row row)
	{
		BUFF_KIND cBuffKind = new BUFF_KIND();
		cBuffKind.SetData(row);
		
		NrTSingleton<TableBuff_Manager>.Instance.SetValue(cBuffKind);
	}
}
#endregion
