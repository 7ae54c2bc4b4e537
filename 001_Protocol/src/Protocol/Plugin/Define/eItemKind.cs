namespace Protocol.Plugin.Define
{
	/// <summary>
	/// The eItemKind values that packets and tables carry; each member has a value of its own.
	/// </summary>
	public enum eItemKind
	{
		itemRice = 0,
		itemWood = 1,
		itemCopper = 2,
		itemIron = 3,
		RICE_ITEMKIND = 4,
		WOOD_ITEMKIND = 5,
		METAL_ITEMKIND = 6,
		POSSIL_ITEMKIND = 7,
		DEF_KIND_DESCENT001 = 8,
		DEF_KIND_POINT001 = 9,
	}
}
