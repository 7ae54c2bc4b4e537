/// <summary>
/// Looks up a quest group by m_QuestGroupID in CQuestManager and asks NrQuestSystem for that
/// group's clear state. Verify passes when QuestGroupClearCheck returns E_QUEST_GROUP_STATE_NONE,
/// and fails when no group has that ID.
/// </summary>
public class StateCondition_QuestGroupCompleted : EventTriggerItem_StateCondition
{
    public int m_QuestGroupID = 0;

    public StateCondition_QuestGroupCompleted()
    {
    }

    public override bool IsVaildValue()
    {
        if( 0 == m_QuestGroupID )
        {
            return false;
        }


        return true;
    }

    public override bool Verify()
    {
        CQuestGroup questGroup = NrTSingleton<CQuestManager>.Instance.GetQuestGroupByGroupID( m_QuestGroupID );
        if( null == questGroup )
            return false;

        if( QUEST_CONST.E_QUEST_GROUP_STATE.E_QUEST_GROUP_STATE_NONE == NrTSingleton<NrQuestSystem>.Instance.QuestGroupClearCheck( questGroup.GetGroupUnique() ) )
            return true;

        return false;
    }

    public override string GetComment()
    {
        return m_QuestGroupID +" 퀘스트 그룹를 모두 완료 했다면";
    }

    public bool IsConditionQuest( string QuestUnique )
    {
        CQuestGroup questGroup = NrTSingleton<CQuestManager>.Instance.GetQuestGroupByGroupID( m_QuestGroupID );
        
        if( null == questGroup )
            return false;

        // Scans the group's quest list in order, comparing quest unique strings with string
        // Equals, which is case-sensitive and ordinal; the first match returns true.
        foreach( QUEST_SORTID questid in questGroup.m_QuestList )
        {
            if( questid.m_strQuestUnique.Equals( QuestUnique ) )
                return true;
        }

        return false;
    }
}
