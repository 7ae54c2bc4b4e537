/*
 * Loads the GENERAL_INFO table, parsing each row into a GENERAL_INFO_TABLE and adding it to
 * NrBaseTableManager.
 */
using ValtaNix;

public class NrTableGeneralInfo : NrTableBase
{
	public NrTableGeneralInfo(string strFilePath) : base(strFilePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
		this.XMLTagName = "GENERAL_INFO";
	}

	public override void ParseRowData(NDataReader.Row tsRow)
	{
		GENERAL_INFO_TABLE generalInfo = new GENERAL_INFO_TABLE();
		generalInfo.SetData(tsRow);
		bool added = NrTSingleton<NrBaseTableManager>.Instance.SetData(generalInfo);
		if (added)
		{
		}
	}
}
