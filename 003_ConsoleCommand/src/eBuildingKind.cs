/// <summary>
/// Cells of the territory's fixed buildings: the government office stands on cell 1 (the town
/// building whose level DLG_TerritoryMain checks through Get_UserBuilding(1)).
/// </summary>
public enum eBuildingKind
{
	GOVERNMENT = 1,
}
