/*
 * Raises QuestClose with the shared Value as is, when subscribed.
 */
using System;

public class EventHandler_QuestClose
{
	public EventArgs_QuestClose Value = new EventArgs_QuestClose();

	public event EventHandler QuestClose;

	public void OnTrigger()
	{
		if (this.QuestClose != null)
		{
			this.QuestClose(this, this.Value);
		}
	}
}
