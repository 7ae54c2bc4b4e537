/*
 * Reads LimitInfo_Map rows into LIMITINFO_MAP records and forwards those with ActiveCode zero to
 * the dungeon-section limit data.
 */
using ValtaNix;

public class NrTableLimitInfo_Map : NrTableBase
{
	public NrTableLimitInfo_Map(string strFilePath) : base(strFilePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
		this.XMLTagName = "LimitInfo_Map";
	}

	public override void ParseRowData(NDataReader.Row tsRow)
	{
		LIMITINFO_MAP limitInfo = new LIMITINFO_MAP();
		limitInfo.SetData(tsRow);
		// ActiveCode is a byte, so this test passes only when it is 0. Rows with any other value
		// go no further after parsing.
		if (limitInfo.ActiveCode <= 0)
		{
			TsLog.Log("LimitInfo_Map " + limitInfo.DungeonID + " " + limitInfo.SectionID, new object[0]);
			NrTSingleton<UnityForms.FormsManager>.Instance.iCreater.DUNGEON_SECTION_Manager_SetLimitData(limitInfo);
		}
	}
}
