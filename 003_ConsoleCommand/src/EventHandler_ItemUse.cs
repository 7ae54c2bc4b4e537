/*
 * Raises ItemUse with the shared Value unchanged, but only when subscribed.
 */
using System;

public class EventHandler_ItemUse
{
	public EventArgs_ItemUse Value = new EventArgs_ItemUse();

	public event EventHandler ItemUse;

	public void OnTrigger()
	{
		if (this.ItemUse != null)
		{
			this.ItemUse(this, this.Value);
		}
	}
}
