/*
 * Turns rows of the effect-unit table into EFFECT_UNIT records, then through UnitInsert into
 * EffectPFUnit objects stored in NrEffectPFUnitManager under the row's key string.
 * BASE_EFFECT_UNIT_Manager is a lazily created singleton, and Clear drops it so the next
 * GetInstance builds a new reader.
 */
using UnityEngine;
using static ValtaNix.NDataReader;
using JDefine;



public class EFFECT_UNIT : NrTableData
{
	public string EFFECT_KEY_ID = string.Empty;
	public string BUNDLE_PATH = string.Empty;
	public string BUNDLE_PATH_MOBILE = string.Empty;
	public int ATTACH_TYPE;
	public int EFFECTUNITID;
	

	public EFFECT_UNIT( ) { Init(); }
	public void Init()
	{
		EFFECT_KEY_ID = string.Empty;
		BUNDLE_PATH = string.Empty;
		BUNDLE_PATH_MOBILE = string.Empty;
		ATTACH_TYPE = 0;
		EFFECTUNITID = 0;
	}
	
	/// <summary>
	/// Init runs first so any column not read keeps its default; column 1 is skipped and
	/// BUNDLE_PATH is never filled from the row.
	/// </summary>
	public override void SetData(Row tsRow)
	{
		Init();
		
		tsRow.GetColumn(0, out EFFECT_KEY_ID );
		tsRow.GetColumn(2, out ATTACH_TYPE );
		tsRow.GetColumn(3, out BUNDLE_PATH_MOBILE );
		tsRow.GetColumn(4, out EFFECTUNITID );

		// The raw column value goes through the platform file-name conversion before it is stored.
		BUNDLE_PATH_MOBILE = TsPlatform.ConvertToMobileFileName(BUNDLE_PATH_MOBILE);
	}

}



public class BASE_EFFECT_UNIT_Manager : NrTableBase
{
	static BASE_EFFECT_UNIT_Manager Instance = null;
	
	private BASE_EFFECT_UNIT_Manager( string strFilePath ) : base( strFilePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE )
	{
		this.XMLTagName = "effect/EFFECT_UNIT";
	}
	
	public override void ParseRowData( Row tsRow )
	{
		EFFECT_UNIT EFFECTList = new EFFECT_UNIT();
		
		EFFECTList.SetData(tsRow);
		
		UnitInsert( EFFECTList.EFFECT_KEY_ID, EFFECTList );
	}
	
	public void Clear()
	{
		Instance = null;
	}
	
	static public BASE_EFFECT_UNIT_Manager GetInstance()
	{
		if( null == Instance )
		{
			Instance = new BASE_EFFECT_UNIT_Manager( CDefinePath.EffectUnitInfoURL );
		}
		
		return Instance;
	}
	/// <summary>
	/// A null record is ignored; otherwise the unit's resource, attach type, key and id are set
	/// before it is added, and the key passed in from ParseRowData is the row's EFFECT_KEY_ID.
	/// </summary>
	public void UnitInsert(string KeyValue, EFFECT_UNIT BaseData)
	{
		
		if(null != BaseData)
		{
			EffectPFUnit NewUnit = new EffectPFUnit();
			NewUnit.SetRes(BaseData.BUNDLE_PATH);
			NewUnit.SetAttachType((E_EFECT_ATTACH_TYPE)BaseData.ATTACH_TYPE);
			NewUnit.SetRes(BaseData.BUNDLE_PATH_MOBILE);
			NewUnit.SetEffectKey(KeyValue);
			NewUnit.SetEffectUnitID(BaseData.EFFECTUNITID);

			// Result
			NrTSingleton<NrEffectPFUnitManager>.Instance.Add( KeyValue, NewUnit );
		}
	}
	
}
