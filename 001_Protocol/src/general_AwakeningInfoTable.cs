/*
 * Builds a GENERAL_AWAKENING_INFO record from each awakening table row and passes it to the
 * awakening manager's Set_Value.
 */
using UnityEngine;
using static ValtaNix.NDataReader;


public class GENERAL_AWAKENING_INFO : NrTableData
{
	public int	base_CharKind;			// 각성전 원정
	public int	base_Grade;				// 각성전 등급
	public int	awakening_CharKind;		// 각성후 원정
	public int	awakening_Grade;		// 각성후 등급
	public int	silverCost;				// 각성비용
	public long	material_Unique;		// 각성 재료 아이템
	public int	material_Num;			// 각성 재료 아이템 갯수

	public GENERAL_AWAKENING_INFO()
	{
		Init();
	}

	public void Init()
	{
		base_CharKind		=	0;			
		base_Grade			=	0;				
		awakening_CharKind	=	0;		
		awakening_Grade		=	0;		
		silverCost			=	0;				
		material_Unique		=	0;		
		material_Num		=	0;		
	}

	/// <summary>
	/// Only columns 1, 2, 4, 5, 7, 8 and 9 are read, so columns 0, 3 and 6 are ignored. Changing
	/// these indexes would change which table columns feed each field.
	/// </summary>
	public override void SetData(Row tsRow)
	{
		Init();

		tsRow.GetColumn(1, out base_CharKind	);
		tsRow.GetColumn(2, out base_Grade			);
		tsRow.GetColumn(4, out awakening_CharKind)	;
		tsRow.GetColumn(5, out awakening_Grade	)	;
		tsRow.GetColumn(7, out silverCost			);
		tsRow.GetColumn(8, out material_Unique	)	;
		tsRow.GetColumn(9, out material_Num			);
	}
}

public class NrTableGeneral_AwakeningInfo : NrTableBase
{
	public NrTableGeneral_AwakeningInfo(string strFilePath) : base(strFilePath, false, DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
		XMLTagName = "char/general_awakening_info";
	}

	public override void ParseRowData(Row tsRow)
	{
		GENERAL_AWAKENING_INFO cGENERAL_AWAKENING_INFO = new GENERAL_AWAKENING_INFO();
		cGENERAL_AWAKENING_INFO.SetData(tsRow);
		NrTSingleton<NrTableGeneral_AwakeningInfoManager>.Instance.Set_Value(cGENERAL_AWAKENING_INFO);
	}
}
