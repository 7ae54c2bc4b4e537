/*
 * Raises RangeMove with the shared Value as is, when subscribed.
 */
using System;

public class EventHandler_RangeMove
{
	public EventArgs_RangeMove Value = new EventArgs_RangeMove();

	public event EventHandler RangeMove;

	public void OnTrigger()
	{
		if (this.RangeMove != null)
		{
			this.RangeMove(this, this.Value);
		}
	}
}
