/// <summary>
/// The table of the emperor's mails. The start loads it; no part of the client reads its rows, so
/// none are kept.
/// </summary>
public class NrTable_EmperorMailManager : NrTableBase
{
	public NrTable_EmperorMailManager(string a_strFilePath)
		: base(a_strFilePath, false, DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
	}
}
