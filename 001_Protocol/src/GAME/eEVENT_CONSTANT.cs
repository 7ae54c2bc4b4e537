namespace GAME
{
	/// <summary>
	/// The event constants the event tables and packets name; each member has a value of its own.
	/// </summary>
	public enum eEVENT_CONSTANT
	{
		eEVENT_CONSTANT_OPEN_EVENT_REWARD_TIME = 0,
		eEVENT_CONSTANT_GROWTH_PLAN_SHOP_UNIQUE = 1,
		eEVENT_CONSTANT_player_kill_ratio = 2,
		eEVENT_CONSTANT_monster_kill_ratio = 3,
		eEVENT_CONSTANT_resource_get_ratio = 4,
		eEVENT_CONSTANT_soldier_training_ratio = 5,
		eEVENT_CONSTANT_rice_Ratio = 6,
		eEVENT_CONSTANT_wood_Ratio = 7,
		eEVENT_CONSTANT_cooper_Ratio = 8,
		eEVENT_CONSTANT_iron_Ratio = 9,
		eEVENT_CONSTANT_gold_Ratio = 10,
		GROWTH_EVENT_PAY_ITEMUNIQUE = 11,
		GROWTH = 12,
		eEVENT_CONSTANT_MAX = 13,
	}
}
