namespace Protocol.Plugin.Define
{
	/// <summary>
	/// What an alliance battle is fought at (the throne and its wall, gate and evasion); each a value of its own, 0 naming none.
	/// </summary>
	public enum eALLYBATTLE_TARGET_TYPE
	{
		eALLYBATTLE_TARGET_THRONE = 1,
		eALLYBATTLE_TARGET_THRONE_EVADE = 2,
		eALLYBATTLE_TARGET_THRONE_GATE = 3,
		eALLYBATTLE_TARGET_THRONE_WALL = 4,
	}
}
