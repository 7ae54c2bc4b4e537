/// <summary>
/// What a building makes, as its detail row's make type gives it (Territory_Total_Manager.Get_MakeType).
/// A resource building (3) fills up and is harvested from its cell.
/// </summary>
public enum eMakeType
{
	MAKE_RESOURCE = 3,
}
