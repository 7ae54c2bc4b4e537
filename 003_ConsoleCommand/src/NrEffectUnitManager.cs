/*
 * Reads effect definition rows into EFFECT_DATA and turns each into an EffectElement whose ready,
 * base, finish, hit and loop units are looked up by name in NrEffectPFUnitManager. Lookups can
 * only find units already added there, so the effect-unit table has to be parsed before this one
 * for those references to resolve. Each element is then registered in NrEffectElementManager
 * twice, under its numeric id and under its base unit name.
 */
using UnityEngine;
using static ValtaNix.NDataReader;

public class EFFECT_DATA : NrTableData
{
	public EFFECT_DATA( ) { Init(); }
	public void Init()
	{
		EFFECT_ID = 0;
		ENG_NAME = string.Empty;
		READY_UNIT = string.Empty;
		BASE_UNIT = string.Empty;
		FINISH_UNIT = string.Empty;
		HIT_UNIT = string.Empty;
		DELAY_TIME = 0;
		DESTROY_TIME = 0;
		TRACK_TYPE = 0;
	}
	
	/// <summary>
	/// The loop unit comes from the last column, 10, after gravity in column 9, so it is out of
	/// step with the other unit names in columns 2 to 5.
	/// </summary>
	public override void SetData(Row tsRow)
	{
		Init();
		
		tsRow.GetColumn(0, out EFFECT_ID );
		tsRow.GetColumn(1, out ENG_NAME );
		tsRow.GetColumn(2, out READY_UNIT );
		tsRow.GetColumn(3,out BASE_UNIT );
		tsRow.GetColumn(4,out FINISH_UNIT );
		tsRow.GetColumn(5,out HIT_UNIT );
		tsRow.GetColumn(6,out DELAY_TIME );
		tsRow.GetColumn(7,out DESTROY_TIME );
		tsRow.GetColumn(8,out TRACK_TYPE );
		tsRow.GetColumn(9,out GRAVITY);
		tsRow.GetColumn(10,out LOOP_UNIT );
	}
	public int EFFECT_ID;
	public string ENG_NAME = string.Empty;//eng name
	public string READY_UNIT = string.Empty;
	public string BASE_UNIT = string.Empty;
	public string FINISH_UNIT = string.Empty;
	public string HIT_UNIT = string.Empty;
	public string LOOP_UNIT = string.Empty;
	public float DELAY_TIME;
	public float DESTROY_TIME;
	public int TRACK_TYPE;
	public int GRAVITY;

}


public class BASE_EFFECT_DATA_Manager : NrTableBase
{
	static BASE_EFFECT_DATA_Manager Instance = null;
	private BASE_EFFECT_DATA_Manager( string strFilePath ) : base( strFilePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE )
	{
		this.XMLTagName = "effect/EFFECT_DATA";
	}
	
	public override void ParseRowData( Row tsRow )
	{
		EFFECT_DATA EFFECTList = new EFFECT_DATA();
		
		EFFECTList.SetData(tsRow);
		
		DataInsert( EFFECTList.EFFECT_ID, EFFECTList );
	}
	static public BASE_EFFECT_DATA_Manager GetInstance()
	{
		if( null == Instance )
		{
			Instance = new BASE_EFFECT_DATA_Manager( CDefinePath.EffectDataInfoURL );
		}
		
		return Instance;
	}
	/// <summary>
	/// KeyValue and BaseData arrive as object and are cast directly, so they must be a boxed int
	/// and an EFFECT_DATA, or the casts throw InvalidCastException.
	/// </summary>
	public void DataInsert(object KeyValue,  object BaseData)
	{
		int KEY = (int) KeyValue;
		EFFECT_DATA Data = (EFFECT_DATA) BaseData;
		EffectElement PlayEffect = new EffectElement();
		NrEffectElementManager EffectElement_mgr = NrTSingleton<NrEffectElementManager>.Instance;
		NrEffectPFUnitManager effectUnitMgr = NrTSingleton<NrEffectPFUnitManager>.Instance;
		
		PlayEffect.EF_ID = Data.EFFECT_ID;
		PlayEffect.DelayUnit = effectUnitMgr.GetBase( Data.READY_UNIT );
		PlayEffect.BaseUnit = effectUnitMgr.GetBase( Data.BASE_UNIT );
		PlayEffect.FinishUnit = effectUnitMgr.GetBase( Data.FINISH_UNIT );
		PlayEffect.HitUnit = effectUnitMgr.GetBase( Data.HIT_UNIT );
		PlayEffect.LoopUnit = effectUnitMgr.GetBase( Data.LOOP_UNIT );
		
		PlayEffect.fDelayTime = Data.DELAY_TIME;
		PlayEffect.fDestroyTime = Data.DESTROY_TIME;
		PlayEffect.Track = (E_EFECT_TACK)Data.TRACK_TYPE;
		// The integer gravity column is stored as a float.
		PlayEffect.fGravity = Data.GRAVITY;
		
		if( PlayEffect.Track == E_EFECT_TACK.STRAIGHT )
		{
			// A straight-tracking effect without a base unit is only logged, for example id 12
			// gives "12No Bullet Must Have:12", and it is still registered below.
			bool bChk = PlayEffect.BaseUnit == null ? true : false;
			if( bChk )
			{
				TsLog.Log(KEY + "No Bullet Must Have:" + PlayEffect.EF_ID );
			}
		}
		
		EffectElement_mgr.Add( KEY,  PlayEffect );
		EffectElement_mgr.Add( Data.BASE_UNIT, PlayEffect );
	}
}
