/*
 * Sets Verify when the shared GameDramaWatched event carries the same sequence number string as
 * m_SequenceNo. IsVaildValue rejects a null or empty number, and arguments of any other type are
 * ignored.
 */
using System;

public class EventCondition_GameDramaWatched : EventTriggerItem_EventCondition
{
	public string m_SequenceNo = string.Empty;

	public override void RegisterEvent()
	{
		NrTSingleton<EventConditionHandler>.Instance.GameDramaWatched.GameDramaWatched += new EventHandler(this.IsVerify);
	}

	public override void CleanEvent()
	{
		NrTSingleton<EventConditionHandler>.Instance.GameDramaWatched.GameDramaWatched -= new EventHandler(this.IsVerify);
	}

	public override bool IsVaildValue()
	{
		return !string.IsNullOrEmpty(this.m_SequenceNo);
	}

	public override void IsVerify(object sender, EventArgs e)
	{
		EventArgs_GameDramaWatched eventArgs_GameDramaWatched = e as EventArgs_GameDramaWatched;
		if (eventArgs_GameDramaWatched == null)
		{
			return;
		}
		// String == compares by value, so "12" matches only "12", not "012".
		if (this.m_SequenceNo == eventArgs_GameDramaWatched.m_SequenceNo)
		{
			base.Verify = true;
		}
	}

	public override string GetComment()
	{
		return "게임 드라마 [" + this.m_SequenceNo + "] 을 봤을때";
	}
}
