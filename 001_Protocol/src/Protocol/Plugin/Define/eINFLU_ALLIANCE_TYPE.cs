namespace Protocol.Plugin.Define
{
	/// <summary>
	/// The eINFLU_ALLIANCE_TYPE values that packets and tables carry; each member has a value of its own.
	/// </summary>
	public enum eINFLU_ALLIANCE_TYPE
	{
		ENEMY_ALLIANCE = 0,
		MY_ALLIANCE = 1,
	}
}
