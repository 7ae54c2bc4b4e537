/*
 * Sends a quest accept request for m_QuestUnique with grade 0 in Init. Because IsPopNext is always
 * true, Excute returns false on its first call and does not wait for the server to confirm.
 */
using UnityEngine;

public class Behavior_QuestAccept : EventTriggerItem_Behavior
{
	public string m_QuestUnique;

	public Behavior_QuestAccept() : base()
	{
	}

	public override void Init()
	{
		PROTOCOL.GAME.GS_QUEST_ACCECPT_REQ packet = new PROTOCOL.GAME.GS_QUEST_ACCECPT_REQ();
		TKString.StringChar(m_QuestUnique, ref packet.strQuestUnique);
		packet.i32Grade = 0;

		PROTOCOL.SendPacket.GetInstance().SendObject((int)PROTOCOL.GAME.ID.ePACKET_ID.GS_QUEST_ACCECPT_REQ, packet);
	}

	public override bool Excute()
	{
		m_Excute = true;

		return IsPopNext() == false;
	}

	public override bool IsPopNext()
	{
		return true;
	}

	public override string GetComment()
	{
		return m_QuestUnique + " 퀘스트를 획득한다.";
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
		// Only emptiness is checked before the unique is copied into the packet.
		if (string.IsNullOrEmpty(m_QuestUnique) == true)
		{
			return false;
		}
		return true;
	}
}
