/// <summary>
/// Builds a MONSTERDETAILINFO from each row and adds it to NrBaseTableManager. When the add is
/// rejected, the file path goes to the error log and the log view.
/// </summary>
public class NrTableMonsterDetailInfo : NrTableBase
{
	public NrTableMonsterDetailInfo(string strFilePath) : base(strFilePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
		this.XMLTagName = "MONSTERDETAILINFO";
	}

	public override void ParseRowData(ValtaNix.NDataReader.Row tsRow)
	{
		MONSTERDETAILINFO detailInfo = new MONSTERDETAILINFO();
		detailInfo.SetData(tsRow);
		bool isAdded = NrTSingleton<NrBaseTableManager>.Instance.SetData(detailInfo);
		if (!isAdded)
		{
			string errorMessage = string.Format("XML Parsing Error! - {0}", this.m_strFilePath);
			TsLog.LogError(errorMessage, new object[0]);
			NrTSingleton<NrLogView>.Instance.AddMessage(true, errorMessage);
		}
	}
}
