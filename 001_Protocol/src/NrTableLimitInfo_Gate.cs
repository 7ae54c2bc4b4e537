/*
 * Reads the LimitInfo_Gate table by filling a LIMITINFO_GATE from each row through SetData.
 */
using ValtaNix;

public class NrTableLimitInfo_Gate : NrTableBase
{
	public NrTableLimitInfo_Gate(string strFilePath) : base(strFilePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
		this.XMLTagName = "LimitInfo_Gate";
	}

	public override void ParseRowData(NDataReader.Row tsRow)
	{
		LIMITINFO_GATE limitInfo = new LIMITINFO_GATE();
		limitInfo.SetData(tsRow);
	}
}
