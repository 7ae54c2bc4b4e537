/// <summary>
/// Acts only while the saved tutorial step equals _step, and then either skips ahead or lets the
/// trigger proceed. Verify runs the check chosen by _checkType against _checkTarget. If the check
/// holds, PassTutorialStep sends the new step to the server and writes it locally, and Verify
/// returns false; otherwise Verify returns true. Because the local detail is updated, later calls
/// stop matching _step unless _passStep equals it.
/// </summary>
public class StateCondition_TutorialStep_CheckAndPass : EventTriggerItem_StateCondition
{
    /// <summary>
    /// The values start at 1 and must match the _checkType ints; any other value makes
    /// IsCheckCondition return false.
    /// </summary>
    private enum eCEHCK_TYPE
    {
        BUILD = 1,
        BUSY_BUILDING,
        CHALLENGE_REWARD,
        CHALLENGE_HISTORY,
    }

    public int _step = -1;
    public int _checkType = -1;
    public int _checkTarget = -1;
    public int _passStep = -1;


    public StateCondition_TutorialStep_CheckAndPass()
    {
    }

    public override bool IsVaildValue()
    {
        if (_step < 0 || _checkType < 0 || _checkTarget < 0 || _passStep < 0)
            return false;

        return true;
    }

    public override bool Verify()
    {
        // 서버와 맞는지 확인
        NrMyCharInfo myCharInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;

        if (null == myCharInfo)
            return false;

        long tutorialStep = myCharInfo.GetCharDetail((int)eCHAR_DETAIL_INFO.eCHAR_DETAIL_INFO_TUTORIAL);

        if (tutorialStep != _step)
            return false;

        // 평가
        if (IsCheckCondition() == true)
        {
            // 맞다면 다음 스텝으로 넘긴다.
            PassTutorialStep();

            return false;
        }

        return true;
    }

    public override string GetComment()
    {
        return string.Format(" {0} step인데, {1} 대상 조건이 만족하면 {2} step으로 넘기고, 아니면 진행", _step, _checkTarget, _passStep);
    }

    #region 패스 조건 체크
    private bool IsCheckCondition()
    {
        switch ((eCEHCK_TYPE)_checkType)
        {
            case eCEHCK_TYPE.BUILD:
                return IsBuildingComplete();
            case eCEHCK_TYPE.BUSY_BUILDING:
                return IsBusyBuilding();
            case eCEHCK_TYPE.CHALLENGE_REWARD:
                return IsGetChallengeReward();
            case eCEHCK_TYPE.CHALLENGE_HISTORY:
                return HasChallegeHistory();
            default:
                return false;
        }
    }

    private bool IsBuildingComplete()
    {
        return Common_Building_Manager.Get_UseBuildingUnique(_checkTarget) > 0;
    }

    private bool IsBusyBuilding()
    {
        DLG_TerritoryMain territory = MonoBehaviour_Singleton<UIMgr>.Instance.Get<DLG_TerritoryMain>(G_ID.TERRITORY_MAIN_DLG);

        if (territory == null)
            return false;

        // A building counts as busy whenever IsLazyBuilding reports false; a missing territory
        // dialog returns false, so the step is not skipped.
        return territory.IsLazyBuilding(_checkTarget) == false;
    }

    private bool IsGetChallengeReward()
    {
        return NrTSingleton<ChallengeManager>.Instance.IsRewardComplete(_checkTarget);
    }

    private bool HasChallegeHistory()
    {
        return NrTSingleton<ChallengeManager>.Instance.HasProgressHistory(_checkTarget);
    }
    #endregion

    #region 스탭 넘기기
    private void PassTutorialStep()
    {
        // A _passStep of zero or below sends nothing and leaves the step unchanged, yet Verify
        // still returns false for that call.
        if (_passStep <= 0)
            return;
        
        PROTOCOL.GAME.GS_TUTORIAL_STEP_NFY buff = new PROTOCOL.GAME.GS_TUTORIAL_STEP_NFY();
        // The step is narrowed to short for both the packet and the local detail value, so values
        // above 32767 wrap.
        buff.i16TutorialStep = (short)_passStep;
        PROTOCOL.SendPacket.GetInstance().SendObject((int)PROTOCOL.GAME.ID.ePACKET_ID.GS_TUTORIAL_STEP_NFY, buff);

        NrMyCharInfo charinfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;

        if (charinfo == null)
            return;

        charinfo.SetCharDetail((int)eCHAR_DETAIL_INFO.eCHAR_DETAIL_INFO_TUTORIAL, (short)_passStep);
    }
    #endregion
}
