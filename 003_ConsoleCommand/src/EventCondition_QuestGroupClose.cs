/*
 * Sets Verify when a QuestGroupClose event reports a quest that belongs to the group configured by
 * m_QuestGroupID. Start resolves that group once through CQuestManager. IsVerify then resolves the
 * group of the reported quest unique and compares the two groups by reference.
 */
using System;

public class EventCondition_QuestGroupClose : EventTriggerItem_EventCondition
{
	public int m_QuestGroupID;

	private CQuestGroup _QuestGroup;

	public override void RegisterEvent()
	{
		NrTSingleton<EventConditionHandler>.Instance.QuestGroupClose.QuestGroupClose += new EventHandler(this.IsVerify);
	}

	public override void CleanEvent()
	{
		NrTSingleton<EventConditionHandler>.Instance.QuestGroupClose.QuestGroupClose -= new EventHandler(this.IsVerify);
	}

	public override bool IsVaildValue()
	{
		return this.m_QuestGroupID != 0;
	}

	public void Start()
	{
		this._QuestGroup = NrTSingleton<CQuestManager>.Instance.GetQuestGroupByGroupID(this.m_QuestGroupID);
	}

	public override void IsVerify(object sender, EventArgs e)
	{
		EventArgs_QuestGroupClose eventArgs_QuestGroupClose = e as EventArgs_QuestGroupClose;
		if (eventArgs_QuestGroupClose == null)
		{
			return;
		}
		// If Start has not run, or the ID resolves to no group, _QuestGroup stays null and no
		// event can match.
		if (this._QuestGroup == null)
		{
			return;
		}
		CQuestGroup questGroupByQuestUnique = NrTSingleton<CQuestManager>.Instance.GetQuestGroupByQuestUnique(eventArgs_QuestGroupClose.m_QuestUnique);
		if (this._QuestGroup == questGroupByQuestUnique)
		{
			base.Verify = true;
		}
	}

	public override string GetComment()
	{
		return this.m_QuestGroupID.ToString() + " 퀘스트 그룹 대화를 보고 창을 닫았을때";
	}
}
