public class NrTableLimitInfo_NPC : NrTableBase
{
	public NrTableLimitInfo_NPC(string strFilePath) : base(strFilePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
		this.XMLTagName = "LimitInfo_NPC";
	}

	public override void ParseRowData(ValtaNix.NDataReader.Row tsRow)
	{
		LIMITINFO_NPC lIMITINFO_NPC = new LIMITINFO_NPC();
		lIMITINFO_NPC.SetData(tsRow);
		// NPC limit rows register with the base table manager. A refused record is logged and
		// shown, naming only the file.
		bool isAdded = NrTSingleton<NrBaseTableManager>.Instance.SetData(lIMITINFO_NPC);
		if (!isAdded)
		{
			string errorMessage = string.Format("XML Parsing Error! - {0}", this.m_strFilePath);
			TsLog.LogError(errorMessage, new object[0]);
			NrTSingleton<NrLogView>.Instance.AddMessage(true, errorMessage);
		}
	}
}
