/// <summary>
/// Passes when the player's character is on the configured map index and section, and both must
/// match exactly. IsVaildValue rejects the condition only when both fields are zero, so setting
/// just one field still counts as configured.
/// </summary>
public class StateCondition_DungeonIn : EventTriggerItem_StateCondition
{
    public int m_MapIndex = 0;
    public int m_SectionID = 0;

    public StateCondition_DungeonIn()
    {
    }

    public override bool IsVaildValue()
    {
        if (0 == m_MapIndex && 0 == m_SectionID )
        {
            return false;
        }

        return true;
    }

    public override bool Verify()
    {
        NrCharMapInfo kMapinfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_kCharMapInfo;

        if (kMapinfo.m_siMapIndex == m_MapIndex &&
            kMapinfo.m_siSectionID == m_SectionID)
        {
            return true;
        }

        return false;

    }

    public override string GetComment()
    {
        return "DungeonID : " + m_MapIndex.ToString() + "SectionID : " + m_SectionID.ToString() + "에 있다면";
    }
}
