namespace Protocol.Plugin.Define
{
	/// <summary>
	/// The eGuildBuildingBuffType values that packets and tables carry; each member has a value of its own.
	/// </summary>
	public enum eGuildBuildingBuffType
	{
		TERRITORY_DOUBLE_REWARDS = 0,
		Store = 1,
		MAX_DEFENSE = 2,
		PROFIT_BUILDING_COMMISSION = 3,
		COLLECT_RATE = 4,
		TRAINING_SPEED = 5,
		TRAINING_PROFIT_RATE = 6,
		WARE_DEFENCE = 7,
		TROOPS_ATTPOWER = 8,
		EARN_MORE = 9,
	}
}
