namespace Protocol.Plugin.Define
{
	/// <summary>
	/// Where a troop on the world map is in its war; each member a value of its own.
	/// </summary>
	public enum eWAR_STATE
	{
		WAR_STATE_MARCH = 0,
		WAR_STATE_SUP_ATTACK = 1,
		WAR_STATE_ATTACK = 2,
		WAR_STATE_DEFENCE = 3,
		WAR_STATE_END = 4,
		WAR_STATE_BATTLE_RETURN = 5,
	}
}
