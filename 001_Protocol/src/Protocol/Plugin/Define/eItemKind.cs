namespace Protocol.Plugin.Define
{
	/// <summary>
	/// The eItemKind values that packets and tables carry. The resources' members are the item kinds
	/// (the uniques) the code compares them with and counts (Common_Item.GetItemNum): rice 600001,
	/// wood 600011, copper 600021, iron 600031; the two families share them, never within one switch.
	/// </summary>
	public enum eItemKind
	{
		itemRice = 600001,
		itemWood = 600011,
		itemCopper = 600021,
		itemIron = 600031,
		RICE_ITEMKIND = 600001,
		WOOD_ITEMKIND = 600011,
		METAL_ITEMKIND = 600021,
		POSSIL_ITEMKIND = 600031,
		DEF_KIND_DESCENT001 = 8,
		DEF_KIND_POINT001 = 9,
	}
}
