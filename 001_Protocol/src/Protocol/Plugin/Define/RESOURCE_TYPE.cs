namespace Protocol.Plugin.Define
{
	/// <summary>
	/// The kinds of resource; each member a value of its own.
	/// </summary>
	public enum RESOURCE_TYPE
	{
		TROPHY = 0,
		TRAPPED_TIMBER = 1,
		POISON_MARSH = 2,
		CREVICE = 3,
		RESOURCE_RICE = 4,
		RESOURCE_WOOD = 5,
		RESOURCE_METAL = 6,
		RESOURCE_IRON = 7,
	}
}
