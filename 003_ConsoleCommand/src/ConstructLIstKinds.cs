/// <summary>
/// The cells of the territory's buildings that code reaches by name (Common_Building_Manager
/// .Get_UserBuilding takes a cell): the castle stands on cell 1.
/// </summary>
public static class ConstructLIstKinds
{
	public const int CASTLE = 1;
}
