/// <summary>
/// The table of recruit notices. The start loads it; no part of the client reads its rows, so
/// none are kept.
/// </summary>
public class NrTableRecruitPubNotify : NrTableBase
{
	public NrTableRecruitPubNotify(string strFilePath)
		: base(strFilePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
	}
}
