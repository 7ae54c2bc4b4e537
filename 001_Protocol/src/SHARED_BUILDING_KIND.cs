/// <summary>
/// The type column of the world throne table (WORLD_ENTHRONE.Type): a catapult's battle picture
/// is its Catapult bundle instead of the season's.
/// </summary>
public enum SHARED_BUILDING_KIND
{
	SHBD_KIND_CATAPULT = 3,
}
