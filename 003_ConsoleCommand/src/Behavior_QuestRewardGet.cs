/*
 * Opens the group reward window for a quest group and keeps the behavior running until that window
 * closes. Init asks the quest system to show the window. Excute then keeps returning true for as
 * long as the reward form can still be found.
 */
using UnityEngine;
/// <summary>
/// 특정 퀘스트 그룹에 대한 그룹 보상 창을 열어준다. 
/// </summary>

public class Behavior_QuestRewardGet : EventTriggerItem_Behavior
{
	public int m_QuestGroupID;

	public override void Init()
	{
		CQuestGroup pGroup = NrTSingleton<CQuestManager>.Instance.GetQuestGroupByGroupID(m_QuestGroupID);

		if (null == pGroup)
			return;

		NrTSingleton<NrQuestSystem>.Instance.ShowGroupReward(m_QuestGroupID);
	}

	public override bool Excute()
	{
		m_Excute = true;

		return !IsPopNext();
	}

	public override bool IsPopNext()
	{
		CQuestGroupReward pGroupReward = NrTSingleton<UnityForms.FormsManager>.Instance.GetForm(G_ID.GROUP_REWARD_DLG) as CQuestGroupReward;
		// Once the reward form is gone, IsPopNext turns true and Excute returns false.
		if(pGroupReward == null)
			return true;

		return false;
	}

	public override string GetComment()
	{
		return m_QuestGroupID.ToString() + " 퀘스트 그룹의 그룹 보상 창을 띄워준다.";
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
