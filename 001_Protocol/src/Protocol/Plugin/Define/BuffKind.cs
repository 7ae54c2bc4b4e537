namespace Protocol.Plugin.Define
{
	/// <summary>
	/// The kinds of buff a research or facility gives; buff functions (CharBuffManager), so each
	/// numbered clear of the other buff function names (eBUFF_FUNCTION 0..90, eMY_BUFF_FUNC 100..).
	/// </summary>
	public enum BuffKind
	{
		Research_Increase_Rice = 130,
		Research_Increase_Wood = 131,
		Research_Increase_Copper = 132,
		Research_Increase_Iron = 133,
		Research_Increase_All = 134,
		Research_Time_Decrease = 135,
		War_Situation_Facility_Research_Dec = 136,
	}
}
