namespace Protocol.Plugin.Define
{
	/// <summary>
	/// The kinds of guild building (castle, resource building); each a value of its own.
	/// </summary>
	public enum eGUILD_BUILDING_TYPE
	{
		eGT_CASTLE = 0,
		eGT_RESOURCE_BUILDING = 1,
	}
}
