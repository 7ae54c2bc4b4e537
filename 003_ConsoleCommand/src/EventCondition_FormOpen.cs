/*
 * Sets Verify when the shared FormOpen event reports a form whose G_ID name equals FormName,
 * compared case-sensitively. IsVerify only ever sets Verify to true, never back to false.
 * CleanEvent removes the delegate that RegisterEvent added, because both calls build delegates
 * that compare equal.
 */
using System;

public class EventCondition_FormOpen : EventTriggerItem_EventCondition
{
	public string FormName;

	public override void RegisterEvent()
	{
		NrTSingleton<EventConditionHandler>.Instance.FormOpen.FormOpen += new EventHandler(this.IsVerify);
	}

	public override void CleanEvent()
	{
		NrTSingleton<EventConditionHandler>.Instance.FormOpen.FormOpen -= new EventHandler(this.IsVerify);
	}

	public override bool IsVaildValue()
	{
		return !string.IsNullOrEmpty(this.FormName);
	}

	public override void IsVerify(object sender, EventArgs e)
	{
		EventArgs_FormOpen eventArgs_FormOpen = e as EventArgs_FormOpen;
		if (eventArgs_FormOpen == null)
		{
			return;
		}
		if (this.FormName.Equals(eventArgs_FormOpen.m_FormID.ToString()))
		{
			base.Verify = true;
		}
	}

	public override string GetComment()
	{
		return string.Format("Name: {0} 창을 열었을 때, 다음 행동으로 넘어감", this.FormName);
	}
}
