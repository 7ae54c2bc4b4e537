public class NrTableMonsterDetailInfo : NrTableBase
{
	public NrTableMonsterDetailInfo(string strFilePath) : base(strFilePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
		this.XMLTagName = "MONSTERDETAILINFO";
	}

	public override void ParseRowData(ValtaNix.NDataReader.Row tsRow)
	{
		MONSTERDETAILINFO mONSTERDETAILINFO = new MONSTERDETAILINFO();
		mONSTERDETAILINFO.SetData(tsRow);
		// Monster detail rows register with the base table manager. A refused record is logged and
		// shown, naming only the file.
		bool flag = NrTSingleton<NrBaseTableManager>.Instance.SetData(mONSTERDETAILINFO);
		if (!flag)
		{
			string text = string.Format("XML Parsing Error! - {0}", this.m_strFilePath);
			TsLog.LogError(text, new object[0]);
			NrTSingleton<NrLogView>.Instance.AddMessage(true, text);
		}
	}
}
