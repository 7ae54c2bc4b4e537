/*
 * Holds an item position type and a long item unique, and each Set call overwrites both together.
 */
using static Plugin_Item;

using System;

public class EventArgs_ItemGet : EventArgs
{
	public Plugin_Item.E_ITEM_POSTYPE ItemType;

	public long ItemUnique;

	public void Set(Plugin_Item.E_ITEM_POSTYPE ItemType, long ItemUnique)
	{
		this.ItemType = ItemType;
		this.ItemUnique = ItemUnique;
	}
}
