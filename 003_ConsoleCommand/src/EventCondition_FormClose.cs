/*
 * Sets Verify when the shared FormClose event reports the form named in m_FormID. Start parses
 * that name into the G_ID field FormID, which IsVerify compares. Until Start runs, FormID keeps
 * its default value, and a name that is not a G_ID member makes Enum.Parse throw.
 */
using System;

public class EventCondition_FormClose : EventTriggerItem_EventCondition
{
	public string m_FormID = string.Empty;

	private G_ID FormID;

	public override void RegisterEvent()
	{
		NrTSingleton<EventConditionHandler>.Instance.FormClose.FormClose += new EventHandler(this.IsVerify);
	}

	public override void CleanEvent()
	{
		NrTSingleton<EventConditionHandler>.Instance.FormClose.FormClose -= new EventHandler(this.IsVerify);
	}

	public override bool IsVaildValue()
	{
		return !string.IsNullOrEmpty(this.m_FormID);
	}

	public void Start()
	{
		this.FormID = (G_ID)Enum.Parse(typeof(G_ID), this.m_FormID);
	}

	public override void IsVerify(object sender, EventArgs e)
	{
		EventArgs_FormClose eventArgs_FormClose = e as EventArgs_FormClose;
		if (eventArgs_FormClose == null)
		{
			return;
		}
		if (this.FormID == eventArgs_FormClose.m_FormID)
		{
			base.Verify = true;
		}
	}

	public override string GetComment()
	{
		return "FormID: " + this.m_FormID + " 창을 닫았을 때";
	}
}
