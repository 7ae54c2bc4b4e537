/// <summary>
/// Parses each Eco_Talk row into an ECO_TALK record and adds it to NrBaseTableManager. A rejected
/// add logs the table file path as an error and shows it in the log view.
/// </summary>
public class NrTableEcoTalk : NrTableBase
{
	public NrTableEcoTalk(string strFilePath) : base(strFilePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
		this.XMLTagName = "Eco_Talk";
	}

	public override void ParseRowData(ValtaNix.NDataReader.Row tsRow)
	{
		ECO_TALK ecoTalk = new ECO_TALK();
		ecoTalk.SetData(tsRow);
		bool isAdded = NrTSingleton<NrBaseTableManager>.Instance.SetData(ecoTalk);
		if (!isAdded)
		{
			string errorMessage = string.Format("XML Parsing Error! - {0}", this.m_strFilePath);
			TsLog.LogError(errorMessage, new object[0]);
			NrTSingleton<NrLogView>.Instance.AddMessage(true, errorMessage);
		}
	}
}
