/// <summary>
/// Building.BuildingStatus as the territory window reads it while a work runs or has ended:
/// 1 a new building (a guild support request can be made for it), 2 a building being pulled
/// down, 3 an upgrade being adjusted (its work image is shown until it ends); 0 is no work
/// (Common_Building_Manager.Set_Building_Status).
/// </summary>
public enum eBUILDSTATUS
{
	REQUEST = 1,
	DESTROY = 2,
	ADJUST = 3,
}
