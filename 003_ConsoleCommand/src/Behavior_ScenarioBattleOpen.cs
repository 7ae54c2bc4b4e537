/*
 * Sends a request to open the scenario battle lobby for ScenarioBattleUnqieu as soon as the
 * behavior starts. Excute then returns false straight away, so the trigger does not wait for the
 * lobby window.
 */
using UnityEngine;
using PROTOCOL.GAME;

public class Behavior_ScenarioBattleOpen : EventTriggerItem_Behavior
{
	public int ScenarioBattleUnqieu;

	public override void Init()
	{
		GS_BATTLE_SCENARIO_LOBBY_OPEN_REQ kReq = new GS_BATTLE_SCENARIO_LOBBY_OPEN_REQ();

		kReq.i32Scenario_ID = ScenarioBattleUnqieu;
		PROTOCOL.SendPacket.GetInstance().SendObject((int)PROTOCOL.GAME.ID.ePACKET_ID.GS_BATTLE_SCENARIO_LOBBY_OPEN_REQ, kReq);
	}

	public override bool Excute()
	{
		m_Excute = true;

		return !IsPopNext();
	}

	public override bool IsPopNext()
	{
		return true;
	}

	public override string GetComment()
	{
		return string.Format("시나리오 전투 {0} 전투 입장 창을 오픈한다.", ScenarioBattleUnqieu.ToString());
	}

	public override float ExcuteTiemSecond()
	{
		return 0;
	}

	public override Behavior._BEHAVIORTYPE GetBehaviorType()
	{
		return _BEHAVIORTYPE.ETC;
	}

	public override bool IsVaildValue()
	{
		// Zero is rejected as an unset scenario ID.
		if (ScenarioBattleUnqieu == 0)		return false;

		return true;
	}
}
