/// <summary>
/// Bits of a battle unit's attributes (BATTLE_CHAR_INFO.BattleCharATB): hidden from the other side
/// (it takes no place on a grid), silenced (no skills).
/// </summary>
public enum eBATTLE_ATB
{
	HIDDEN = 1 << 0,
	SILENCE = 1 << 1,
}
