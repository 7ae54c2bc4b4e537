/*
 * Loads the LimitInfo_Item table into NrBaseTableManager as LIMITINFO_ITEM records, one per row.
 */
using ValtaNix;

public class NrTableLimitInfo_Item : NrTableBase
{
	public NrTableLimitInfo_Item(string strFilePath) : base(strFilePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
		this.XMLTagName = "LimitInfo_Item";
	}

	public override void ParseRowData(NDataReader.Row tsRow)
	{
		LIMITINFO_ITEM limitInfo = new LIMITINFO_ITEM();
		limitInfo.SetData(tsRow);
		bool added = NrTSingleton<NrBaseTableManager>.Instance.SetData(limitInfo);
		// A rejected add logs the table file path as an error and also posts it to NrLogView.
		if (!added)
		{
			string errorMessage = string.Format("XML Parsing Error! - {0}", this.m_strFilePath);
			TsLog.LogError(errorMessage, new object[0]);
			NrTSingleton<NrLogView>.Instance.AddMessage(true, errorMessage);
		}
	}
}
