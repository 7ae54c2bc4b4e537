/// <summary>
/// The effect units the world map draws by kind; a kind is the ID of its row in the effect unit
/// table (NrEffectPFUnitManager.GetEffectKey).
/// </summary>
public static class EffectDefine
{
	public enum eEffectKind
	{
		WORLD_FIRE = 1,
		WORLD_EFFECT_FIRE = 2,
		WORLD_CITY_PROTECT_EFFECT = 3,
		Effect_Protect = 4,
		EffectKind_Castle_Time = 5,
		SUBGAME_SHEILD = 6,
		E_CASTLE_WALL_FIRE = 7,
		E_BOSSWALL_STUN = 8,
		TELEPORT_104 = 9,
	}
}
