namespace Protocol.Plugin.Define
{
	/// <summary>
	/// The kinds of war history record; each member a value of its own.
	/// </summary>
	public enum WAR_HISTORY_TYPE
	{
		ATTACK = 0,
		HOSPITAL = 1,
		KNOW_TARGET_HISTORY = 2,
		EVENTSCOUT_HISTORY = 3,
		SCOUT_HISTORY = 4,
		CAMP = 5,
		KNOW_TARGET_HISTORY_TRY = 6,
		EVENTSCOUT_HISTORY_TRY = 7,
		SCOUT_HISTORY_TRY = 8,
		CAMP_CHECK = 9,
		RESOURCE = 10,
		ENTHRONE = 11,
	}
}
