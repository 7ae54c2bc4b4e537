using ValtaNix;

public class NrTableLimitInfo_Map : NrTableBase
{
	public NrTableLimitInfo_Map(string strFilePath) : base(strFilePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
		this.XMLTagName = "LimitInfo_Map";
	}

	public override void ParseRowData(NDataReader.Row tsRow)
	{
		LIMITINFO_MAP lIMITINFO_MAP = new LIMITINFO_MAP();
		lIMITINFO_MAP.SetData(tsRow);
		// Only rows whose ActiveCode is zero become dungeon limit data. ActiveCode is a byte, so
		// <= 0 means exactly 0.
		if (lIMITINFO_MAP.ActiveCode <= 0)
		{
			TsLog.Log("LimitInfo_Map " + lIMITINFO_MAP.DungeonID + " " + lIMITINFO_MAP.SectionID, new object[0]);
			NrTSingleton<UnityForms.FormsManager>.Instance.iCreater.DUNGEON_SECTION_Manager_SetLimitData(lIMITINFO_MAP);
		}
	}
}
