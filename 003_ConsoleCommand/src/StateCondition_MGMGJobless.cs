/// <summary>
/// Passes when the player's MGMG info shows no job, meaning MyJobID is zero or negative. A missing
/// character info or MGMG info makes the condition fail rather than pass.
/// </summary>
public class StateCondition_MGMGJobless : EventTriggerItem_StateCondition
{
    public StateCondition_MGMGJobless() { }

    public override bool IsVaildValue()
    {
        return true;
    }

    public override bool Verify()
    {
        NrMyCharInfo charInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;

        if (charInfo == null)
            return false;

        UserMGMGInfo mgmgInfo = charInfo.GetUserMGMGInfo();

        if (mgmgInfo == null)
            return false;

        return mgmgInfo.MyJobID <= 0;
    }

    public override string GetComment()
    {
        return string.Format("관직이 없으면 TRUE");
    }
}
