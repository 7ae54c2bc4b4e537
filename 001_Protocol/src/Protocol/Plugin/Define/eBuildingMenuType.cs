namespace Protocol.Plugin.Define
{
	/// <summary>
	/// The eBuildingMenuType values that packets and tables carry; each member has a value of its own.
	/// </summary>
	public enum eBuildingMenuType
	{
		Detail = 0,
		GoldUse_Build = 1,
		ItemUse_Build = 2,
		Buff = 3,
		Upgrade = 4,
		Altar = 5,
		GuildSupport = 6,
		HallOfBattle = 7,
		GetGold = 8,
		DailyEvent = 9,
		Trade = 10,
		ItemShop = 11,
		BarrackSet = 12,
		ArmySet = 13,
		CastleWall = 14,
		Expedition = 15,
		Development = 16,
		StoryMode = 17,
		Training = 18,
		Forge = 19,
		Medicalcorps = 20,
	}
}
