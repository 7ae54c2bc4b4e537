/*
 * Sends one request that completes m_CompleteUnique and accepts m_AccpetUnique in Init, then
 * waits. Excute returns true until the completed quest reaches QUESTSTATE_END.
 */
using UnityEngine;

public class Behavior_QuestCompleteAndAccept : EventTriggerItem_Behavior
{
	public string m_CompleteUnique = string.Empty;
	public string m_AccpetUnique = string.Empty;

	public Behavior_QuestCompleteAndAccept() : base()
	{
	}

	public override void Init()
	{
		PROTOCOL.GAME.GS_QUEST_COMPLETE_ACCEPT_REQ packet = new PROTOCOL.GAME.GS_QUEST_COMPLETE_ACCEPT_REQ();
		TKString.StringChar(m_CompleteUnique, ref packet.strQuestUnique);
		TKString.StringChar(m_AccpetUnique, ref packet.strQuestUniqueAccept);
		packet.i32Falg = 1; // 무의미 값

		PROTOCOL.SendPacket.GetInstance().SendObject((int)PROTOCOL.GAME.ID.ePACKET_ID.GS_QUEST_COMPLETE_ACCEPT_REQ, packet);
	}

	public override bool Excute()
	{
		m_Excute = true;

		return IsPopNext() == false;
	}

	public override bool IsPopNext()
	{
		// Only the completed quest's state is watched; the accepted quest is not checked.
		return EventTriggerGameHelper.IsQuestState(m_CompleteUnique, QUEST_CONST.eQUESTSTATE.QUESTSTATE_END);
	}

	public override string GetComment()
	{
		string strComment = string.Format("[{0}] 퀘스트를 완료 시키고 [{1}] 퀘스트를 획득 한다."
				, m_CompleteUnique.ToString(), m_AccpetUnique.ToString());
		return strComment;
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
		// Both uniques must be non-empty, since both are copied into the packet.
		if (string.IsNullOrEmpty(m_CompleteUnique) == true
		|| string.IsNullOrEmpty(m_AccpetUnique) == true)
		{
			return false;
		}
		return true;
	}
}
