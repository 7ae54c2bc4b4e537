/*
 * Loads WEAPONTYPE_INFO rows as WEAPON_INFO records into NrBaseTableManager.
 */
using ValtaNix;

public class NrTableWeaponInfo : NrTableBase
{
	private int iCount;

	public NrTableWeaponInfo(string strFilePath) : base(strFilePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
		this.XMLTagName = "WEAPONTYPE_INFO";
	}

	public override void ParseRowData(NDataReader.Row tsRow)
	{
		WEAPON_INFO weaponInfo = new WEAPON_INFO();
		weaponInfo.SetData(tsRow);
		bool bRes = NrTSingleton<NrBaseTableManager>.Instance.SetData(weaponInfo);
		if (bRes)
		{
			// iCount tallies only the rows the store accepted.
			this.iCount++;
		}
	}
}
