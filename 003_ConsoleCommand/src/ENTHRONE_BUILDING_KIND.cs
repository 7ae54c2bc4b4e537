/// <summary>
/// Throne buildings by their kind (the world unit's unique, World_building_kind of the world
/// throne table): the capital gets its own overlay, every other kind the state castle's.
/// </summary>
public enum ENTHRONE_BUILDING_KIND
{
	CAPITAL = 1,
}
