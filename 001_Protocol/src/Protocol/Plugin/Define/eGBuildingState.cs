namespace Protocol.Plugin.Define
{
	/// <summary>
	/// The state of a guild building (being built, being upgraded, complete); each a value of its own.
	/// </summary>
	public enum eGBuildingState
	{
		GBUILD_STATE_COMPLETE = 0,
		GBUILD_STATE_BUILD = 1,
		GBUILD_STATE_UPGRADE = 2,
	}
}
