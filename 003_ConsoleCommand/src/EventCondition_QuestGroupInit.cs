/*
 * Sets Verify when the shared QuestGroupInit event carries a group unique equal to
 * m_QuestGroupUnique, and IsVaildValue rejects zero. Arguments of another type are ignored, and
 * Verify is only ever set to true. CleanEvent removes what RegisterEvent added, since the two
 * delegates compare equal.
 */
using System;

public class EventCondition_QuestGroupInit : EventTriggerItem_EventCondition
{
	public int m_QuestGroupUnique;

	public override void RegisterEvent()
	{
		NrTSingleton<EventConditionHandler>.Instance.QuestGroupInit.QuestGroupInit += new EventHandler(this.IsVerify);
	}

	public override void CleanEvent()
	{
		NrTSingleton<EventConditionHandler>.Instance.QuestGroupInit.QuestGroupInit -= new EventHandler(this.IsVerify);
	}

	public override bool IsVaildValue()
	{
		return this.m_QuestGroupUnique != 0;
	}

	public override void IsVerify(object sender, EventArgs e)
	{
		EventArgs_QuestGroupInit eventArgs_QuestGroupInit = e as EventArgs_QuestGroupInit;
		if (eventArgs_QuestGroupInit == null)
		{
			return;
		}
		if (this.m_QuestGroupUnique == eventArgs_QuestGroupInit.m_QuestGroupUnique)
		{
			base.Verify = true;
		}
	}

	public override string GetComment()
	{
		return this.m_QuestGroupUnique + " 퀘스트 그룹을 초기화 했을때";
	}
}
