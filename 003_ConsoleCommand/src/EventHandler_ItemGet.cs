/*
 * Fills the reused Value with the item type and unique, then raises ItemGet. Without subscribers,
 * Value is left untouched.
 */
using static Plugin_Item;

using System;

public class EventHandler_ItemGet
{
	public EventArgs_ItemGet Value = new EventArgs_ItemGet();

	public event EventHandler ItemGet;

	public void OnTrigger(Plugin_Item.E_ITEM_POSTYPE itemType, long itemUnique)
	{
		if (this.ItemGet == null || this.Value == null)
		{
			return;
		}
		this.Value.Set(itemType, itemUnique);
		this.ItemGet(this, this.Value);
	}
}
