/*
 * Sets Verify when the shared NPCBattleComplete event carries a monster kind equal to
 * m_MonsterKind, and IsVaildValue rejects zero. The as cast ignores arguments of any other type,
 * including null. CleanEvent undoes RegisterEvent because both calls build delegates that are
 * equal by target and method.
 */
using System;

public class EventCondition_NPCBattleComplete : EventTriggerItem_EventCondition
{
	public int m_MonsterKind;

	public override void RegisterEvent()
	{
		NrTSingleton<EventConditionHandler>.Instance.NPCBattleComplete.NPCBattleComplete += new EventHandler(this.IsVerify);
	}

	public override void CleanEvent()
	{
		NrTSingleton<EventConditionHandler>.Instance.NPCBattleComplete.NPCBattleComplete -= new EventHandler(this.IsVerify);
	}

	public override bool IsVaildValue()
	{
		return this.m_MonsterKind != 0;
	}

	public override void IsVerify(object sender, EventArgs e)
	{
		EventArgs_NPCBattleComplete eventArgs_NPCBattleComplete = e as EventArgs_NPCBattleComplete;
		if (eventArgs_NPCBattleComplete == null)
		{
			return;
		}
		if (this.m_MonsterKind == eventArgs_NPCBattleComplete.m_MonsterKind)
		{
			base.Verify = true;
		}
	}

	public override string GetComment()
	{
		return string.Format("대표 몬스터 캐릭터 카인드가 {0}인 전투를 했을 때", this.m_MonsterKind.ToString());
	}
}
