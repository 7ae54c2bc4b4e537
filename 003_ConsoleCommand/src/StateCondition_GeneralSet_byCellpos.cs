/*
 * Is met when the user building at cell m_nCellPos exists and its AssignGeneralID is 0 or below. A
 * positive ID makes the condition fail.
 */
using Protocol;
using Protocol.Plugin.Define;

public class StateCondition_GeneralSet_byCellpos : EventTriggerItem_StateCondition
{
    public int m_nCellPos = 0;

    public override bool IsVaildValue()
    {
        if (m_nCellPos <= 0 || null== Common_Building_Manager.Get_UserBuilding(m_nCellPos))
            return false;

        return true;
    }

    public override bool Verify()
    {
        // This lookup relies on IsVaildValue having already found the building.
        Building building = Common_Building_Manager.Get_UserBuilding(m_nCellPos);
        if (0 < building.AssignGeneralID )
            return false;

        return true;
    }

    public override string GetComment()
    {
        return string.Format("Cellpos {0}번 건물에 장수가 배치 되어 있는가", m_nCellPos);
    }
}
