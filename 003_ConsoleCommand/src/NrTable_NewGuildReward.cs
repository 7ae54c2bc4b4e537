/// <summary>
/// The table of the rewards for a guild's kill points. The start loads it; no part of the client reads its rows, so
/// none are kept.
/// </summary>
public class NrTable_NewGuildReward : NrTableBase
{
	public NrTable_NewGuildReward(string a_strFilePath)
		: base(a_strFilePath, false, DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
	}
}
