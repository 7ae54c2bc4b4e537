/// <summary>
/// Which buildings can be occupied: those the enthrone castle table has a row for.
/// </summary>
public partial class EnthorneOccupyManager
{
	private bool IsCastleBuilding(int buildingKind)
	{
		return NrTSingleton<NrTableEnthroneCastleInfo>.Instance.GetData(buildingKind) != null;
	}
}
