namespace Protocol.Plugin.Define
{
	/// <summary>
	/// The equipment places of a general: as many as the equip slot types (weapon, armour, ride,
	/// treasure) of Plugin_Item.E_ITEM_EQUIP.
	/// </summary>
	public enum eEQUIP_ITEM_POS
	{
		EQUIP_ITEM_POS_MAX = Plugin_Item.E_ITEM_EQUIP.EQUIP_ITEM_MAX,
	}
}
