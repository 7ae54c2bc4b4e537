/*
 * Sets Verify when the shared ScenarioBattleLose event reports a scenario unique equal to
 * m_ScenarioUnique, and IsVaildValue treats zero as unset. Null or foreign arguments are ignored.
 * Each RegisterEvent call needs one CleanEvent call to undo it, because delegates compare by
 * target and method.
 */
using System;

public class EventCondition_ScenarioBattleLose : EventTriggerItem_EventCondition
{
	public int m_ScenarioUnique;

	public override void RegisterEvent()
	{
		NrTSingleton<EventConditionHandler>.Instance.ScenarioBattleLose.ScenarioBattleLose += new EventHandler(this.IsVerify);
	}

	public override void CleanEvent()
	{
		NrTSingleton<EventConditionHandler>.Instance.ScenarioBattleLose.ScenarioBattleLose -= new EventHandler(this.IsVerify);
	}

	public override bool IsVaildValue()
	{
		return this.m_ScenarioUnique != 0;
	}

	public override void IsVerify(object sender, EventArgs e)
	{
		EventArgs_ScenarioBattleLose eventArgs_ScenarioBattleLose = e as EventArgs_ScenarioBattleLose;
		if (eventArgs_ScenarioBattleLose == null)
		{
			return;
		}
		if (this.m_ScenarioUnique == eventArgs_ScenarioBattleLose.m_ScenarioUnique)
		{
			base.Verify = true;
		}
	}

	public override string GetComment()
	{
		return string.Format("전략 전투 유니크가 {0}인 전투에서 졌을 때", this.m_ScenarioUnique.ToString());
	}
}
