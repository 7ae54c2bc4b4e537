/// <summary>
/// The table of what raising a skill level costs. The start loads it with the level rates; no
/// part of the client reads its rows, so none are kept.
/// </summary>
public class NrTableMagicLevelCost : NrTableBase
{
	public NrTableMagicLevelCost(string strFilePath)
		: base(strFilePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
	}
}
