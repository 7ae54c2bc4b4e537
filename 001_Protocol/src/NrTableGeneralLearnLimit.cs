/*
 * Loads the GENERALLERANLIMIT table. Each parsed GENERAL_LEARN_LIMIT goes straight to
 * NrCharKindInfoManager.SetGeneralLearnLimit instead of the shared table store, so there is no add
 * result to check.
 */
using ValtaNix;

public class NrTableGeneralLearnLimit : NrTableBase
{
	public NrTableGeneralLearnLimit(string strFilePath) : base(strFilePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
		this.XMLTagName = "GENERALLERANLIMIT";
	}

	public override void ParseRowData(NDataReader.Row tsRow)
	{
		GENERAL_LEARN_LIMIT learnLimit = new GENERAL_LEARN_LIMIT();
		learnLimit.SetData(tsRow);
		NrTSingleton<NrCharKindInfoManager>.Instance.SetGeneralLearnLimit(learnLimit);
	}
}
