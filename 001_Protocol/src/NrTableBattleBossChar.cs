/// <summary>
/// Parses each row into a BATTLEBOSSCHAR_DATA and stores it in the shared NrBaseTableManager. When
/// the store rejects the row, the file path is written to the error log and to the on-screen log
/// view.
/// </summary>
public class NrTableBattleBossChar : NrTableBase
{
	public NrTableBattleBossChar(string strFilePath) : base(strFilePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
		this.XMLTagName = "HEARSAY_INFO";
	}

	public override void ParseRowData(ValtaNix.NDataReader.Row tsRow)
	{
		BATTLEBOSSCHAR_DATA bossChar = new BATTLEBOSSCHAR_DATA();
		bossChar.SetData(tsRow);
		bool added = NrTSingleton<NrBaseTableManager>.Instance.SetData(bossChar);
		if (!added)
		{
			string errorMessage = string.Format("XML Parsing Error! - {0}", this.m_strFilePath);
			TsLog.LogError(errorMessage, new object[0]);
			NrTSingleton<NrLogView>.Instance.AddMessage(true, errorMessage);
		}
	}
}
