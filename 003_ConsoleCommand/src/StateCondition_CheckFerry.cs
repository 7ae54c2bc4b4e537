/*
 * Is met when the user building fetched with 16 exists and Plugin_Common.Is_End_Time says its
 * LastCollectTime has ended. A missing building counts as not met.
 */
using Protocol;
using Protocol.Plugin.Define;

public class StateCondition_CheckFerry : EventTriggerItem_StateCondition
{
    public override bool IsVaildValue()
    {
        return true;
    }

    public override bool Verify()
    {
        Building building = Common_Building_Manager.Get_UserBuilding(16);
        if (null == building || false == Plugin_Common.Is_End_Time(building.LastCollectTime))
            return false;

        return true;
    }

    public override string GetComment()
    {
        return string.Format("유저가 받을 수 있는 나루터 보상이 존재할 때"); 
    }
}
