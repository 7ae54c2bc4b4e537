namespace Protocol.Plugin.Define
{
	/// <summary>
	/// The resource a guild resource building yields; each a value of its own.
	/// </summary>
	public enum eGUILD_RESOURCE_BUILDING_RESOURCE_TYPE
	{
		RESOURCE_TYPE_RICE = 0,
		RESOURCE_TYPE_WOOD = 1,
		RESOURCE_TYPE_COPPER = 2,
		RESOURCE_TYPE_IRON = 3,
	}
}
