/// <summary>
/// Loads LimitInfo_NPC rows as LIMITINFO_NPC records into NrBaseTableManager. A rejected add writes
/// the file path to the error log and to the log view.
/// </summary>
public class NrTableLimitInfo_NPC : NrTableBase
{
	public NrTableLimitInfo_NPC(string strFilePath) : base(strFilePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
		this.XMLTagName = "LimitInfo_NPC";
	}

	public override void ParseRowData(ValtaNix.NDataReader.Row tsRow)
	{
		LIMITINFO_NPC limitInfo = new LIMITINFO_NPC();
		limitInfo.SetData(tsRow);
		bool isAdded = NrTSingleton<NrBaseTableManager>.Instance.SetData(limitInfo);
		if (!isAdded)
		{
			string errorMessage = string.Format("XML Parsing Error! - {0}", this.m_strFilePath);
			TsLog.LogError(errorMessage, new object[0]);
			NrTSingleton<NrLogView>.Instance.AddMessage(true, errorMessage);
		}
	}
}
