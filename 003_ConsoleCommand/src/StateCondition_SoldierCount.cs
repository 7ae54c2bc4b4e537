/// <summary>
/// Passes when the user character from GetChar(1) has at least one waiting soldier according to
/// GetAllWaitSolCount. Verify writes that live count into m_SoldierCount, replacing the configured
/// value after each call.
/// </summary>
public class StateCondition_SoldierCount : EventTriggerItem_StateCondition
{
    public long m_SoldierCount = 0;

    public StateCondition_SoldierCount()
    {
    }

    public override bool IsVaildValue()
    {
        if (m_SoldierCount <= 0)
            return false;
        
        return true;
    }

    public override bool Verify()
    {
        NrCharUser userInfo = NrTSingleton<NrCharacterManager>.Instance.GetChar(1) as NrCharUser;

        if (userInfo == null)
            return false;

        m_SoldierCount = userInfo.GetPersonInfo().m_kSoldierList.GetAllWaitSolCount();

        return (m_SoldierCount > 0) ? true : false;
    }

    public override string GetComment()
    {
        return "대기중인 병사를 가지고 있다면";
    }
}
