namespace Protocol.Plugin.Define
{
	/// <summary>
	/// The eSYSTEM_CONSTANT values that packets and tables carry; each member has a value of its own.
	/// </summary>
	public enum eSYSTEM_CONSTANT
	{
		INFOSEARCH_FREE = 0,
		INFOSEARCH_MONEY = 1,
		SCT_PET_SPEEDUP = 2,
		SYSTEM_CONSTANT_39 = 3,
		LEARN_BONUS_RATE_FOR_EXP = 4,
		RATE_FOR_RANK_EXP_GAINING_WHEN_SIMULAR_ABILITY_AS_BASE = 5,
		SC_GACHA_EVENTITEM_DISCOUNT_CONTACT_GAEMA = 6,
		SC_GACHA_EVENTITEM_KEY = 7,
		SC_GACHA_EVENTITEM_DISCOUNT_COST = 8,
		SC_GACHA_EVENTITEM_DISCOUNT_RATE = 9,
	}
}
