/*
 * Raises MapIn with null event arguments whenever it has subscribers.
 */
using System;

public class EventHandler_MapIn
{
	public event EventHandler MapIn;

	public void OnTrigger()
	{
		if (this.MapIn != null)
		{
			this.MapIn(this, null);
		}
	}
}
