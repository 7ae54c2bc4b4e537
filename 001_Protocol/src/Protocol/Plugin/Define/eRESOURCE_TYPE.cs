namespace Protocol.Plugin.Define
{
	/// <summary>
	/// The resources of a territory and the world map, in the order the inventory places them
	/// (rice, wood, copper, iron, gold); each a value of its own.
	/// </summary>
	public enum eRESOURCE_TYPE
	{
		eRESOURCE_RICE = 0,
		eRESOURCE_WOOD = 1,
		eRESOURCE_COPPER = 2,
		eRESOURCE_IRON = 3,
		eRESOURCE_GOLD = 4,
	}
}
