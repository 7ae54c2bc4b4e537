namespace Protocol.Plugin.Define
{
	/// <summary>
	/// The eMAIL_CATEGORY_TYPE values that packets and tables carry; each member has a value of its own.
	/// </summary>
	public enum eMAIL_CATEGORY_TYPE
	{
		NONE = 0,
		Notice = 1,
		War = 2,
		Collection = 3,
		Battle = 4,
		Guild = 5,
		User = 6,
		Store = 7,
	}
}
