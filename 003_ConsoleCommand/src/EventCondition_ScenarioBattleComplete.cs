/*
 * Sets Verify when the shared ScenarioBattleComplete event carries a scenario unique equal to
 * m_ScenarioUnique, and IsVaildValue rejects zero. The as cast ignores null or foreign arguments.
 * CleanEvent removes one subscription added by RegisterEvent, because delegates built from the
 * same target and method compare equal.
 */
using System;

public class EventCondition_ScenarioBattleComplete : EventTriggerItem_EventCondition
{
	public int m_ScenarioUnique;

	public override void RegisterEvent()
	{
		NrTSingleton<EventConditionHandler>.Instance.ScenarioBattleComplete.ScenarioBattleComplete += new EventHandler(this.IsVerify);
	}

	public override void CleanEvent()
	{
		NrTSingleton<EventConditionHandler>.Instance.ScenarioBattleComplete.ScenarioBattleComplete -= new EventHandler(this.IsVerify);
	}

	public override bool IsVaildValue()
	{
		return this.m_ScenarioUnique != 0;
	}

	public override void IsVerify(object sender, EventArgs e)
	{
		EventArgs_ScenarioBattleComplete eventArgs_ScenarioBattleComplete = e as EventArgs_ScenarioBattleComplete;
		if (eventArgs_ScenarioBattleComplete == null)
		{
			return;
		}
		if (this.m_ScenarioUnique == eventArgs_ScenarioBattleComplete.m_ScenarioUnique)
		{
			base.Verify = true;
		}
	}

	public override string GetComment()
	{
		return string.Format("전략 전투 유니크가 {0}인 전투를 했을 때", this.m_ScenarioUnique.ToString());
	}
}
