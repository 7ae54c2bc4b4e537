/*
 * Polls the quest in m_QuestUnique and, once it is in the COMPLETE state, sends a completion
 * request; Init does nothing.
 */
using UnityEngine;

public class Behavior_QuestComplete : EventTriggerItem_Behavior
{
	public string m_QuestUnique;

	public Behavior_QuestComplete() : base()
	{
	}

	public override void Init()
	{
	}

	public override bool Excute()
	{
		m_Excute = true;

		// Each call that finds the quest complete sends the packet and returns false. Until then
		// each call returns true and sends nothing.
		if (IsPopNext() == true)
		{
			PROTOCOL.GAME.GS_QUEST_COMPLETE_REQ packet = new PROTOCOL.GAME.GS_QUEST_COMPLETE_REQ();
			TKString.StringChar(m_QuestUnique, ref packet.strQuestUnique);
			packet.i32Falg = 1; // 무의미 값

			PROTOCOL.SendPacket.GetInstance().SendObject((int)PROTOCOL.GAME.ID.ePACKET_ID.GS_QUEST_COMPLETE_REQ, packet);

			return false;
		}

		return true;
	}

	public override bool IsPopNext()
	{
		// True only for QUESTSTATE_COMPLETE, not for QUESTSTATE_END.
		return EventTriggerGameHelper.IsQuestState(m_QuestUnique, QUEST_CONST.eQUESTSTATE.QUESTSTATE_COMPLETE);
	}

	public override string GetComment()
	{
		return m_QuestUnique + " 퀘스트를 완료 한다.";
	}

	public override float ExcuteTiemSecond()
	{
		return 0.0f;
	}

	public override Behavior._BEHAVIORTYPE GetBehaviorType()
	{
		return Behavior._BEHAVIORTYPE.ETC;
	}

	public override bool IsVaildValue()
	{
		if (string.IsNullOrEmpty(m_QuestUnique) == true)
		{
			return false;
		}
		return true;
	}
}
