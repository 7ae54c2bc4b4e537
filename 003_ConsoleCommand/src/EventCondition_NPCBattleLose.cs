/*
 * Sets Verify when the shared NPCBattleLose event reports a monster kind equal to m_MonsterKind,
 * and IsVaildValue treats zero as unset. The as cast drops null or foreign arguments. Each
 * RegisterEvent call needs one matching CleanEvent to remove its subscription.
 */
using System;

public class EventCondition_NPCBattleLose : EventTriggerItem_EventCondition
{
	public int m_MonsterKind;

	public override void RegisterEvent()
	{
		NrTSingleton<EventConditionHandler>.Instance.NPCBattleLose.NPCBattleLose += new EventHandler(this.IsVerify);
	}

	public override void CleanEvent()
	{
		NrTSingleton<EventConditionHandler>.Instance.NPCBattleLose.NPCBattleLose -= new EventHandler(this.IsVerify);
	}

	public override bool IsVaildValue()
	{
		return this.m_MonsterKind != 0;
	}

	public override void IsVerify(object sender, EventArgs e)
	{
		EventArgs_NPCBattleLose eventArgs_NPCBattleLose = e as EventArgs_NPCBattleLose;
		if (eventArgs_NPCBattleLose == null)
		{
			return;
		}
		if (this.m_MonsterKind == eventArgs_NPCBattleLose.m_MonsterKind)
		{
			base.Verify = true;
		}
	}

	public override string GetComment()
	{
		return string.Format("대표 몬스터의 캐릭터 카인드가 {0}인 전투에서 졌을 때", this.m_MonsterKind.ToString());
	}
}
