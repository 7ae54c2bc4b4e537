namespace Protocol.Plugin.Define
{
	/// <summary>
	/// The attribute of a battle map cell; each member a value of its own.
	/// </summary>
	public enum CELLATB
	{
		PASSABLE = 0,
	}
}
