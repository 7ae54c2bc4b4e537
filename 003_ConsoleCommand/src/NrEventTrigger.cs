/*
 * Loads two event-trigger tables, feeding trigger info rows and trigger item rows into
 * NrEventTriggerInfoManager through AddTriggerInfo and AddTriggerItem. Neither reader keeps the
 * parsed rows itself; the shared manager is the only place they go.
 */
using UnityEngine;
using static ValtaNix.NDataReader;


public class BASE_EVENTTRIGGER_MANAGER : NrTableBase
{
	static BASE_EVENTTRIGGER_MANAGER Instance = null;
		
	public BASE_EVENTTRIGGER_MANAGER( string strFilePath ) : base( strFilePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE )
	{
		this.XMLTagName = "EventTrigger_Info";
	}
	
	public override void ParseRowData( Row tsRow )
	{
		EventTriggerInfo pkProduction = new EventTriggerInfo();

		pkProduction.SetData( tsRow );

		NrTSingleton<NrEventTriggerInfoManager>.Instance.AddTriggerInfo( pkProduction );
	}
	
	/// <summary>
	/// Unlike a lazy singleton, each call builds a fresh reader and overwrites the static field, so
	/// two calls return different objects.
	/// </summary>
	static public BASE_EVENTTRIGGER_MANAGER GetInstance()
	{
		Instance = new BASE_EVENTTRIGGER_MANAGER(CDefinePath.EventTriggerInfoURL);
		
		return Instance;
	}
	
}



public class BASE_EVENTTRIGGER_ITEM : NrTableData
{
	public int eventTriggerUnique;
	public int eventTriggerStep;
	public long challenge_Unique;
	public int eventTriggerType;
	public long itemUnique;
	public int itemNum;
	public int param;
	
	public BASE_EVENTTRIGGER_ITEM() { Init(); }

	public void Init()
	{
		eventTriggerUnique		= 0;
		eventTriggerStep		= 0;
		challenge_Unique		= 0;
		eventTriggerType		= 0;
		itemUnique				= 0;
		itemNum					= 0;
		param					= 0;
	}
	
	/// <summary>
	/// The running index reads seven columns strictly in field order, so inserting a column means
	/// shifting every later read.
	/// </summary>
	public override void SetData(Row row)
	{
		Init();

		int idx = 0;
		row.GetColumn(idx++, out eventTriggerUnique);
		row.GetColumn(idx++, out eventTriggerStep);
		row.GetColumn(idx++, out challenge_Unique);
		row.GetColumn(idx++, out eventTriggerType);
		row.GetColumn(idx++, out itemUnique); 
		row.GetColumn(idx++, out itemNum);
		row.GetColumn(idx++, out param);
	}
}

public class NrTableEventTriggerItem : NrTableBase
{
	/// <summary>
	/// No XMLTagName is assigned here, unlike the info reader.
	/// </summary>
	public NrTableEventTriggerItem( string a_strFilePath ) : base( a_strFilePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE )
	{
	}
		
	/// <summary>
	/// One item record is built per row and handed straight to the shared manager.
	/// </summary>
	public override void ParseRowData( Row row )
	{
		BASE_EVENTTRIGGER_ITEM kProduction = new BASE_EVENTTRIGGER_ITEM();

		kProduction.SetData(row);

		NrTSingleton<NrEventTriggerInfoManager>.Instance.AddTriggerItem( kProduction );
		
	}
}
