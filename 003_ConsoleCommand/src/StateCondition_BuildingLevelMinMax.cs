/*
 * Is met when the max level reported for buildingIDX lies within the inclusive range from minLevel
 * to maxLevel.
 */
using Protocol;

public class StateCondition_BuildingLevelMinMax : EventTriggerItem_StateCondition
{
    //어떤 건물
    public int buildingIDX = -1;
    //총 레벨 조건.
    public int minLevel = 0;
    public int maxLevel = 0;

    public override bool IsVaildValue()
    {
        // Zero bounds (the defaults) are invalid. A min greater than the max is not rejected here,
        // but then no level can pass.
        if (buildingIDX < 0 || minLevel <= 0 || maxLevel <= 0)
            return false;

        return true;
    }

    public override bool Verify()
    {
        int nLv = Common_Building_Manager.Get_Building_MaxLevel_ByUnique(buildingIDX);
        // Example: with min 2 and max 4, levels 2, 3 and 4 pass and level 5 fails.
        if (minLevel <= nLv && nLv <= maxLevel)
            return true;

        return false;
    }

    public override string GetComment()
    {
        return string.Format(" {0} 건물의 min:{1}, max:{2} 레벨 조건", buildingIDX, minLevel, maxLevel);
    }
}
