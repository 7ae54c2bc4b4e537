/*
 * Loads Monarch_Info rows as NrCharBodyStyleInfo records into NrBaseTableManager.
 */
using ValtaNix;

public class NrTableMonarchInfo : NrTableBase
{
	public NrTableMonarchInfo(string strFilePath) : base(strFilePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
		this.XMLTagName = "Monarch_Info";
	}

	public override void ParseRowData(NDataReader.Row tsRow)
	{
		NrCharBodyStyleInfo nrCharBodyStyleInfo = new NrCharBodyStyleInfo();
		nrCharBodyStyleInfo.SetData(tsRow);
		bool isAdded = NrTSingleton<NrBaseTableManager>.Instance.SetData(nrCharBodyStyleInfo);
		if (!isAdded)
		{
			// The error names both the table file and the row's BODYSTYLE, so a failing row can be
			// found by its key.
			string errorMessage = string.Format("XML Parsing Error! - {0} KEY= {1}", this.m_strFilePath, nrCharBodyStyleInfo.BODYSTYLE);
			TsLog.LogError(errorMessage, new object[0]);
			NrTSingleton<NrLogView>.Instance.AddMessage(true, errorMessage);
		}
	}
}
