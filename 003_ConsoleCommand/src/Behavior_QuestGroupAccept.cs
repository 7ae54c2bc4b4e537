/*
 * Asks the server to accept the first quest of a quest group as soon as the behavior starts. Init
 * sends the request, and Excute then returns false at once because IsPopNext is always true.
 */
using UnityEngine;
using PROTOCOL;
using PROTOCOL.GAME;

public class Behavior_QuestGroupAccept : EventTriggerItem_Behavior
{
	public int m_QuestGroupID;

	public override void Init()
	{
		// If the group has no first quest, nothing is sent and the behavior still completes
		// normally.
		CQuest pQuest = NrTSingleton<CQuestManager>.Instance.GetFirstQuestInGroup(m_QuestGroupID);

		if (null == pQuest)
			return;

		GS_QUEST_ACCECPT_REQ pItemInfo = new GS_QUEST_ACCECPT_REQ();
		TKString.StringChar(pQuest.GetQuestUnique(), ref pItemInfo.strQuestUnique);
		pItemInfo.i32Grade = 1;			// 그룹에서 시작할 때는 1로 고정시킨다.

		SendPacket.GetInstance().SendObject((int)PROTOCOL.GAME.ID.ePACKET_ID.GS_QUEST_ACCECPT_REQ, pItemInfo);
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
		return m_QuestGroupID.ToString() + " 퀘스트 그룹의 첫번째 퀘스트를 획득한다.";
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
		if( m_QuestGroupID == 0 )		return false;

		return true;
	}
}
