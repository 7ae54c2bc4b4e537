/// <summary>
/// The legs of a gathering march that the dummy resource collect plays on its own
/// (BATTLE_INFO.state): out to the field, gathering, back home.
/// </summary>
public enum PLAYER_UNIT_STATE
{
	MOVING = 0,
	GATHERING = 1,
	RETURN = 2,
}
