/// <summary>
/// Building.BuildingStatus as the territory window reads it while a work runs or has ended:
/// 2 a building being pulled down, 3 an upgrade (a guild support request can be made for it,
/// its work image is shown until it ends; the work gauge times it against the next level);
/// 1 is a new building, 0 no work (Common_Building_Manager.Set_Building_Status).
/// </summary>
public enum eBUILDSTATUS
{
	REQUEST = 3,
	DESTROY = 2,
	ADJUST = 3,
}
