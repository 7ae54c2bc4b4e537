/*
 * Sets Verify when the shared ItemUse event carries an item unique equal to m_ItemUnique, which
 * IsVaildValue requires to be nonzero. The handler forwards its shared Value as it stands, so a
 * match depends on what that instance holds when the event is raised.
 */
using System;

public class EventCondition_ItemUse : EventTriggerItem_EventCondition
{
	public int m_ItemUnique;

	public override void RegisterEvent()
	{
		NrTSingleton<EventConditionHandler>.Instance.ItemUse.ItemUse += new EventHandler(this.IsVerify);
	}

	public override void CleanEvent()
	{
		NrTSingleton<EventConditionHandler>.Instance.ItemUse.ItemUse -= new EventHandler(this.IsVerify);
	}

	public override bool IsVaildValue()
	{
		return this.m_ItemUnique != 0;
	}

	public override void IsVerify(object sender, EventArgs e)
	{
		EventArgs_ItemUse eventArgs_ItemUse = e as EventArgs_ItemUse;
		if (eventArgs_ItemUse == null)
		{
			return;
		}
		if (this.m_ItemUnique == eventArgs_ItemUse.m_ItemUnique)
		{
			base.Verify = true;
		}
	}

	public override string GetComment()
	{
		return this.m_ItemUnique + " 아이템을 사용 하였을 때";
	}
}
