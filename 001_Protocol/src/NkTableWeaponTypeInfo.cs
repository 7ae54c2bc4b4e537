
/// <summary>
/// Parses rows under the WEAPON tag into WEAPON_INFO records and hands each to the base table
/// manager. iCount counts only the rows that manager accepts.
/// </summary>
public class NkTableWeaponTypeInfo : NrTableBase
{
	private int iCount;
	
	public NkTableWeaponTypeInfo(string strFilePath) : base( strFilePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE )
	{
		XMLTagName = "WEAPON";
	}
	
	public override void ParseRowData(ValtaNix.NDataReader.Row tsRow )
	{
		WEAPON_INFO kData = new WEAPON_INFO();
		kData.SetData( tsRow );
		
		bool bRet = NrTSingleton<NrBaseTableManager>.Instance.SetData( kData );
		
		if( false == bRet )
		{
			return;
		}

		iCount++;
	}
}
