/// <summary>
/// Turns each HEARSAY_INFO row into a HEARSAYDATA and adds it to NrBaseTableManager. If the add
/// fails, the file path is logged as an error and shown in the log view.
/// </summary>
public class NrTableHearsayInfo : NrTableBase
{
	public NrTableHearsayInfo(string strFilePath) : base(strFilePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
		this.XMLTagName = "HEARSAY_INFO";
	}

	public override void ParseRowData(ValtaNix.NDataReader.Row tsRow)
	{
		HEARSAYDATA hearsayData = new HEARSAYDATA();
		hearsayData.SetData(tsRow);
		bool bRes = NrTSingleton<NrBaseTableManager>.Instance.SetData(hearsayData);
		if (!bRes)
		{
			string strMsg = string.Format("XML Parsing Error! - {0}", this.m_strFilePath);
			TsLog.LogError(strMsg, new object[0]);
			NrTSingleton<NrLogView>.Instance.AddMessage(true, strMsg);
		}
	}
}
