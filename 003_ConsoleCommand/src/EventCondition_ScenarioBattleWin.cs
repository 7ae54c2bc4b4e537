/*
 * Sets Verify when the shared ScenarioBattleWin event reports a scenario unique equal to
 * m_ScenarioUnique, and IsVaildValue treats zero as unset. IsVerify never clears Verify.
 * CleanEvent removes the subscription because it builds a delegate equal to the one RegisterEvent
 * added.
 */
using System;

public class EventCondition_ScenarioBattleWin : EventTriggerItem_EventCondition
{
	public int m_ScenarioUnique;

	public override void RegisterEvent()
	{
		NrTSingleton<EventConditionHandler>.Instance.ScenarioBattleWin.ScenarioBattleWin += new EventHandler(this.IsVerify);
	}

	public override void CleanEvent()
	{
		NrTSingleton<EventConditionHandler>.Instance.ScenarioBattleWin.ScenarioBattleWin -= new EventHandler(this.IsVerify);
	}

	public override bool IsVaildValue()
	{
		return this.m_ScenarioUnique != 0;
	}

	public override void IsVerify(object sender, EventArgs e)
	{
		EventArgs_ScenarioBattleWin eventArgs_ScenarioBattleWin = e as EventArgs_ScenarioBattleWin;
		if (eventArgs_ScenarioBattleWin == null)
		{
			return;
		}
		if (this.m_ScenarioUnique == eventArgs_ScenarioBattleWin.m_ScenarioUnique)
		{
			base.Verify = true;
		}
	}

	public override string GetComment()
	{
		return string.Format("전략 전투 유니크가 {0}인 전투에서 승리 했을 때", this.m_ScenarioUnique.ToString());
	}
}
