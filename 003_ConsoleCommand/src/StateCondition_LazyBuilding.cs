/// <summary>
/// Passes when the territory main dialog reports the configured building position as lazy through
/// IsLazyBuilding. The dialog is looked up on demand and cached in a field, so later Verify calls
/// reuse the first non-null reference. Positions of zero or below are treated as unconfigured.
/// </summary>
public class StateCondition_LazyBuilding : EventTriggerItem_StateCondition
{
    public int buildingPos = -1;

    private DLG_TerritoryMain territory;

    public StateCondition_LazyBuilding()
    { }

    private void Start()
    {
    }

    public override bool IsVaildValue()
    {
        if (buildingPos <= 0)
            return false;

        return true;
    }

    public override bool Verify()
    {
        TerritorySet();
        if (territory == null)
            return false;

        if (territory.IsLazyBuilding(buildingPos))
            return true;

        return false;
    }

    public override string GetComment()
    {
        return string.Format("{0} 빌딩이 놀고 있다면", buildingPos);
    }

    private void TerritorySet()
    {
        if (territory == null)
            territory = MonoBehaviour_Singleton<UIMgr>.Instance.Get<DLG_TerritoryMain>(G_ID.TERRITORY_MAIN_DLG);
    }
}
