/// <summary>
/// Plain data for one duel participant: side byte, win flag, battle unit info and user name, which
/// starts empty.
/// </summary>
public class DUEL_ACTOR_INFO
{
	public byte ally;

	public bool win;

	public PROTOCOL.GAME.BATTLE_CAST_UNIT_INFO unit;

	public string user_name = string.Empty;
}
