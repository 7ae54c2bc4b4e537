namespace Protocol.Plugin.Define
{
	/// <summary>
	/// The eGENERAL_POSTYPE values that packets and tables carry; each member has a value of its own.
	/// </summary>
	public enum eGENERAL_POSTYPE
	{
		eGPT_BATTLE_USED = 0,
		eGPT_READY = 1,
		eGPT_RESERVE_DEAD = 2,
	}
}
