/*
 * Raises FormButtonClick with one reused args instance that is refilled on each trigger. With no
 * subscribers, nothing is stored and nothing is raised.
 */
using System;

public class EventHandler_FormButtonClick
{
	public EventArgs_FormButtonClick Value = new EventArgs_FormButtonClick();

	public event EventHandler FormButtonClick;

	public void OnTrigger(G_ID FormID, string EventName, object Obj = null)
	{
		if (this.FormButtonClick == null || this.Value == null)
		{
			return;
		}
		if (null == Obj)
		{
			this.Value.Set(FormID, EventName, null);
		}
		else
		{
			this.Value.Set(FormID, EventName, Obj);
		}
		this.FormButtonClick(this, this.Value);
	}
}
