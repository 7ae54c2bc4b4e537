/// <summary>
/// Passes when GetMissionCapableActiveGeneralList returns a non-empty array of generals; an empty
/// array fails the condition. The condition needs no configuration, so IsVaildValue always accepts
/// it.
/// </summary>
public class StateCondition_WaitingGeneral_ToTerritory : EventTriggerItem_StateCondition
{
    public StateCondition_WaitingGeneral_ToTerritory()
    {
    }

    public override bool IsVaildValue()
    {
        return true;
    }

    public override bool Verify()
    {
        NrGeneral[]  ablententryGeneralList = null;
        ablententryGeneralList = NrTSingleton<NrCharacterManager>.Instance.GetMissionCapableActiveGeneralList();

        if (ablententryGeneralList.Length <= 0)
        {
            return false;
        }

        return true;
    }

    public override string GetComment()
    {
        return string.Format("내정에 배치할 장수가 1명이라도 있는가");
    }
}
