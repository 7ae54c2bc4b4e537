/*
 * Raises QuestGroupClose with the shared Value exactly as it stands, if anyone has subscribed.
 */
using System;

public class EventHandler_QuestGroupClose
{
	public EventArgs_QuestGroupClose Value = new EventArgs_QuestGroupClose();

	public event EventHandler QuestGroupClose;

	public void OnTrigger()
	{
		if (this.QuestGroupClose != null)
		{
			this.QuestGroupClose(this, this.Value);
		}
	}
}
