using UnityEngine;
using System;
using System.Collections.Generic;

using ValtaNix;

// 버프 정보 데이터
public class NrDataBuffState: NrTableData
{
	// 버프의 타입, 1 : 씬, 2 : 유닛
	public int kind;
	// 버프 아이템, 스킬, 마법 등 인덱스
	public Int64 contentKind;
	// 버프를 얻을 수 있는 원인, 1 : 공용,  2 :유료 근원력, 3 : 무료 광고  버프 종합 정리.xlsx 참조
	public Int64 from;
	// 버프 아이콘 이름 ( table 폴더내 iocn.txt 에서 가져옴 )
	public string icon;
	// 버프 아이콘 file
	public string iconFile;
	// 버프 아이콘 텍스트 인덱스
	public int iconIdx;
	// 버프 이름 오픈되는 종류 enum eLANG_TYPE{ ITEM   SKILL   MAGIC   INTERFACE } ( UISTRING_TABLE.xlsm 의 TAB Lang_id 참조)
	public int langType;
	// 버프 이름 인덱스 ( UISTRING_TABLE.xlsm 의 TAB Lang_id 참조)
	public string langIdx;
	// 버프 팝업 상태 이름 오픈되는 종류 enum eLANG_TYPE{ ITEM   SKILL   MAGIC   INTERFACE } ( UISTRING_TABLE.xlsm 의 TAB Lang_id 참조)
	public int langTypeDetail;
	// 버프 팝업 상태 이름 인덱스  ( UISTRING_TABLE.xlsm 의 TAB Lang_id 참조)
	public string langIdxDetail;
	// 버프 팝업 상태 이름 오픈되는 종류 enum eLANG_TYPE{ ITEM   SKILL   MAGIC   INTERFACE } ( UISTRING_TABLE.xlsm 의 TAB Lang_id 참조)
	public int langTypeActive;
	// 버프 팝업 상태 이름 인덱스  ( UISTRING_TABLE.xlsm 의 TAB Lang_id 참조)
	public string langIdxActive;
	// 출력되는 순서
	public int sortNum;
	// 아이템 기능
	public int itemFunctions;
	// vip 레벨
	public int vipLevel;
	// enthrone 버프 인덱스
	public int enthroneBuffIdx;

	public NrDataBuffState()
	{
		Init();
	}

	public void Init()
	{

	}
	

	public override void SetData( ValtaNix.NDataReader.Row row )
	{
		// Column 2 is skipped, so from is read from column 3 and every later field sits one column
		// further on.
		int col = 0;
		row.GetColumn( col++, out kind );
		row.GetColumn( col++, out contentKind );
		col++;
		row.GetColumn( col++, out from );
		row.GetColumn( col++, out icon );
		row.GetColumn( col++, out iconFile );
		row.GetColumn( col++, out iconIdx );
		row.GetColumn( col++, out langType );
		row.GetColumn( col++, out langIdx );
		row.GetColumn( col++, out langTypeDetail );
		row.GetColumn( col++, out langIdxDetail );
		row.GetColumn( col++, out langTypeActive );
		row.GetColumn( col++, out langIdxActive );
		row.GetColumn( col++, out sortNum );
		row.GetColumn( col++, out itemFunctions );
		row.GetColumn( col++, out vipLevel );
		row.GetColumn( col++, out enthroneBuffIdx );
	}
};



	public class NrBaseBuffState : NrTableBase
	{
		public NrBaseBuffState(string filePath)
			:base( filePath, false, DEFAULT_USE_VALDATEC_FROM_DBTABLE )
		{
			// Building the loader empties the shared list first, so a reload does not add the rows
			// twice.
			NrTSingleton<NrTableBuffState>.Instance.Clear();
		}

		public override void ParseRowData(ValtaNix.NDataReader.Row row)
		{
			NrDataBuffState buffState = new NrDataBuffState();
			buffState.SetData( row );
			NrTSingleton<NrTableBuffState>.Instance.AddBaseData( buffState );
		}
	};



	public class NrTableBuffState : NrTSingleton<NrTableBuffState>
	{
		/// <summary>
		/// Kept as a plain list in file order, with no keys and no duplicate checks.
		/// </summary>
		List<NrDataBuffState> tableData;
		
		NrTableBuffState()
		{
			tableData = new List<NrDataBuffState>();
		}

		public void Clear()
		{
			tableData.Clear();
		}

		public void AddBaseData( NrDataBuffState baseData )
		{
			if( baseData == null )
				return;
			tableData.Add( baseData );
		}

		public List<NrDataBuffState> GetList()
		{
			// Returns the live list, not a copy, so changes made by the caller reach the table.
			return tableData;
		}

		public int GetCount()
		{
			return tableData.Count;
		}

		/// <summary>
		/// A linear scan that returns the first row with a matching kind, or null when none
		/// matches.
		/// </summary>
		public NrDataBuffState GetData( int buffStateKind )
		{
			for( int ii = 0; ii < tableData.Count; ++ii )
			{
				if( tableData[ii].kind == buffStateKind )
					return tableData[ii];
			}

			return null;
		}

		/// <summary>
		/// Both contentKind and from must match; the first such row in file order is returned.
		/// </summary>
		public NrDataBuffState GetData( Int64 contentKind, Int64 from )
		{
			for( int ii = 0; ii < tableData.Count; ++ii )
			{
				if( tableData[ii].contentKind == contentKind && tableData[ii].from == from)
					return tableData[ii];
			}
			
			return null;
		}
	};
