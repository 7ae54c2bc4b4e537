/*
 * Carries a form ID, an event name and an untyped payload, all three overwritten together by each
 * Set call.
 */
using System;

public class EventArgs_FormButtonClick : EventArgs
{
	public G_ID m_FormID;

	public string m_EventName;

	public object m_Data;

	public void Set(G_ID FormID, string EventName, object Data)
	{
		this.m_FormID = FormID;
		this.m_EventName = EventName;
		this.m_Data = Data;
	}
}
