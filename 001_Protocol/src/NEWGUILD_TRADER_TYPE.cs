/// <summary>
/// The three research buttons of a guild skill, by who hands out the items they need: the
/// faction's trader, the central lord, or an enemy commander the items are taken from.
/// </summary>
public enum NEWGUILD_TRADER_TYPE
{
	NTT_COMMERCE,
	NTT_LORD,
	NTT_ENEMY
}
