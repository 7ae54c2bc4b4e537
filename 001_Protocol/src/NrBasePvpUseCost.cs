/// <summary>
/// The table of the arena's entry costs. The start loads it with the other arena tables; no part of the
/// client reads its rows, so none are kept.
/// </summary>
public class NrBasePvpUseCost : NrTableBase
{
	public NrBasePvpUseCost(string filePath)
		: base(filePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
	}
}
