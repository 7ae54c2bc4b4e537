/// <summary>
/// The legs of a hunt march that DummyMonster plays on its own (BATTLE_INFO.state): out to the
/// monster, the fight, back home.
/// </summary>
public enum BASE_WORLDMAP_WAR_STATE
{
	MOVE = 0,
	ATTACK = 1,
	RETURN = 2,
}
