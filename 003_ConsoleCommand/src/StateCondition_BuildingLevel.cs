/*
 * Is met when the level reported for buildingUnique is at least buildingLevelCondition.
 */
using Protocol;

public class StateCondition_BuildingLevel : EventTriggerItem_StateCondition
{
    //어떤 건물
    public int buildingUnique = -1;
    //총 레벨 조건.
    public int buildingLevelCondition = -1;

    public override bool IsVaildValue()
    {
        // Both values default to -1, so an unconfigured condition is invalid. A value of 0 is
        // accepted.
        if (buildingUnique < 0 || buildingLevelCondition < 0)
            return false;

        return true;
    }

    public override bool Verify()
    {
        int endLevel = Common_Building_Manager.Get_Building_Level(buildingUnique);

        // The comparison is inclusive: a condition of 3 passes at level 3 or 5 and fails at level
        // 2.
        return buildingLevelCondition <= endLevel;
    }

    public override string GetComment()
    {
        return string.Format(" {0} 건물의 {1} 레벨 조건", buildingUnique, buildingLevelCondition) ;
    }
}
