namespace Protocol.Plugin.Define
{
	/// <summary>
	/// The kinds of buff a research or facility gives; each member a value of its own.
	/// </summary>
	public enum BuffKind
	{
		Research_Increase_Rice = 0,
		Research_Increase_Wood = 1,
		Research_Increase_Copper = 2,
		Research_Increase_Iron = 3,
		Research_Increase_All = 4,
		Research_Time_Decrease = 5,
		War_Situation_Facility_Research_Dec = 6,
	}
}
