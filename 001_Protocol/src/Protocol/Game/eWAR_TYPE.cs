namespace Protocol.Game
{
	/// <summary>
	/// The kind of a guild war; each member a value of its own.
	/// </summary>
	public enum eWAR_TYPE
	{
		eWAR_TYPE_ALLY_BATTLE = 0,
		eWAR_TYPE_ENTHRONE_ALLY_BATTLE = 1,
		eWAR_TYPE_TERRITORY_OCCUPY = 2,
		eWAR_TYPE_ENTHRONE_RESOURCE = 3,
		eWAR_TYPE_TERRITORY_ENTHRONE = 4,
		eWAR_TYPE_TERRITORY = 5,
		eWAR_TYPE_RESOURCE = 6,
	}
}
