/*
 * Sets Verify when the shared NPCBattleWin event reports a monster kind equal to m_MonsterKind,
 * and IsVaildValue treats zero as unset. IsVerify never clears Verify. CleanEvent removes the
 * subscription because the delegate it builds equals the one RegisterEvent added.
 */
using System;

public class EventCondition_NPCBattleWin : EventTriggerItem_EventCondition
{
	public int m_MonsterKind;

	public override void RegisterEvent()
	{
		NrTSingleton<EventConditionHandler>.Instance.NPCBattleWin.NPCBattleWin += new EventHandler(this.IsVerify);
	}

	public override void CleanEvent()
	{
		NrTSingleton<EventConditionHandler>.Instance.NPCBattleWin.NPCBattleWin -= new EventHandler(this.IsVerify);
	}

	public override bool IsVaildValue()
	{
		return this.m_MonsterKind != 0;
	}

	public override void IsVerify(object sender, EventArgs e)
	{
		EventArgs_NPCBattleWin eventArgs_NPCBattleWin = e as EventArgs_NPCBattleWin;
		if (eventArgs_NPCBattleWin == null)
		{
			return;
		}
		if (this.m_MonsterKind == eventArgs_NPCBattleWin.m_MonsterKind)
		{
			base.Verify = true;
		}
	}

	public override string GetComment()
	{
		return string.Format("대표 몬스터의 캐릭터 카인드가 {0}인 전투에서 승리 했을 때", this.m_MonsterKind.ToString());
	}
}
