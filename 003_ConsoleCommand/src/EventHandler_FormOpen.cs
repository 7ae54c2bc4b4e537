/*
 * Stores the form ID into the reused Value and then raises FormOpen. Without subscribers it does
 * neither.
 */
using System;

public class EventHandler_FormOpen
{
	public EventArgs_FormOpen Value = new EventArgs_FormOpen();

	public event EventHandler FormOpen;

	public void OnTrigger(G_ID FormID)
	{
		if (this.FormOpen != null && this.Value != null)
		{
			this.Value.Set(FormID);
			this.FormOpen(this, this.Value);
		}
	}
}
