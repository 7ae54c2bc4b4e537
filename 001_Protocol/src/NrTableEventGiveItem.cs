/*
 * Loads the EVENT_GIVEITEM table by turning each row into an EVENTGIVEITEM and adding it to
 * NrBaseTableManager.
 */
using ValtaNix;

public class NrTableEventGiveItem : NrTableBase
{
	public NrTableEventGiveItem(string strFilePath) : base(strFilePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
		this.XMLTagName = "EVENT_GIVEITEM";
	}

	public override void ParseRowData(NDataReader.Row tsRow)
	{
		EVENTGIVEITEM giveItem = new EVENTGIVEITEM();
		giveItem.SetData(tsRow);
		bool isAdded = NrTSingleton<NrBaseTableManager>.Instance.SetData(giveItem);
		// A rejected add is reported with the file path to both TsLog and NrLogView.
		if (!isAdded)
		{
			string errorMessage = string.Format("XML Parsing Error! - {0}", this.m_strFilePath);
			TsLog.LogError(errorMessage, new object[0]);
			NrTSingleton<NrLogView>.Instance.AddMessage(true, errorMessage);
		}
	}
}
