/*
 * Raises QuestGroupInit with the shared Value unchanged, provided a subscriber exists.
 */
using System;

public class EventHandler_QuestGroupInit
{
	public EventArgs_QuestGroupInit Value = new EventArgs_QuestGroupInit();

	public event EventHandler QuestGroupInit;

	public void OnTrigger()
	{
		if (this.QuestGroupInit != null)
		{
			this.QuestGroupInit(this, this.Value);
		}
	}
}
