/*
 * Subscribes IsVerify to the shared FormButtonClick event and sets Verify when a click matches the
 * configured form name, button event name and optional data value. CleanEvent removes exactly one
 * subscription added by RegisterEvent, because delegates compare equal by target and method.
 */
using System;

public class EventCondition_FormButtonClick : EventTriggerItem_EventCondition
{
	public string FormName;

	public string EventName;

	/// <summary>
	/// A negative value means any payload matches; zero or more requires the payload, unboxed as
	/// int, to equal it.
	/// </summary>
	public int Data = -1;

	public override void RegisterEvent()
	{
		NrTSingleton<EventConditionHandler>.Instance.FormButtonClick.FormButtonClick += new EventHandler(this.IsVerify);
	}

	public override void CleanEvent()
	{
		NrTSingleton<EventConditionHandler>.Instance.FormButtonClick.FormButtonClick -= new EventHandler(this.IsVerify);
	}

	public override bool IsVaildValue()
	{
		return !string.IsNullOrEmpty(this.FormName) && !string.IsNullOrEmpty(this.EventName);
	}

	public override void IsVerify(object sender, EventArgs e)
	{
		EventArgs_FormButtonClick eventArgs_FormButtonClick = e as EventArgs_FormButtonClick;
		if (eventArgs_FormButtonClick == null)
		{
			return;
		}
		// FormName is compared case-sensitively to the G_ID enum member name, so FormName "X"
		// matches only an ID that prints as X.
		if (this.FormName.Equals(eventArgs_FormButtonClick.m_FormID.ToString()) && this.EventName.Equals(eventArgs_FormButtonClick.m_EventName) && (this.Data < 0 || this.Data == (int)eventArgs_FormButtonClick.m_Data))
		{
			base.Verify = true;
		}
	}

	public override string GetComment()
	{
		return string.Format("Name: {0} 창의 {1} 버튼이 눌리면, 다음 행동으로 넘어감. 옵션 값: {2}", new object[]
		{
			this.FormName,
			this.EventName,
			this.Data
		});
	}
}
