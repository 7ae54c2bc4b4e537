/*
 * Raises FormClose with the shared Value unchanged, and only when someone has subscribed.
 */
using System;

public class EventHandler_FormClose
{
	public EventArgs_FormClose Value = new EventArgs_FormClose();

	public event EventHandler FormClose;

	public void OnTrigger()
	{
		if (this.FormClose != null)
		{
			this.FormClose(this, this.Value);
		}
	}
}
