/// <summary>
/// Compares the tutorial step stored in the character's detail info with _step, using the operator
/// that StepComparison selects as an E_COMPARISON value. GetComment follows the same switch, so its
/// text describes the operator in use.
/// </summary>
public class StateCondition_TutorialStep : EventTriggerItem_StateCondition
{
    public int _step = -1;
    public int StepComparison = 0;

    public StateCondition_TutorialStep()
    {
    }

    public override bool IsVaildValue()
    {
        if (_step < 0)
            return false;

        return true;
    }

    public override bool Verify()
    {
        NrMyCharInfo myCharInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;

        if (null == myCharInfo)
            return false;

        // The stored step is read as a long and compared with the int _step; with _step 5 and
        // GREATER_OR_EQUAL, a stored 7 passes and a stored 4 fails.
        long tutorialStep = myCharInfo.GetCharDetail((int)eCHAR_DETAIL_INFO.eCHAR_DETAIL_INFO_TUTORIAL);

        switch ((E_COMPARISON)StepComparison)
        {
            case E_COMPARISON.EQUALS:
                return tutorialStep == _step;
            case E_COMPARISON.GREATER_OR_EQUAL:
                return tutorialStep >= _step;
            case E_COMPARISON.LESS_OR_EQUAL:
                return tutorialStep <= _step;
            case E_COMPARISON.GREATER:
                return tutorialStep > _step;
            case E_COMPARISON.LESS:
                return tutorialStep < _step;
            // Any StepComparison value outside the listed cases falls back to an equality test,
            // matching the default text in GetComment.
            default:
                return tutorialStep == _step;
        }
    }

    public override string GetComment()
    {
        switch ((E_COMPARISON)StepComparison)
        {
            case E_COMPARISON.EQUALS:
                return string.Format( " {0} step으로 튜토리얼이 저장되어 있다면", _step);
            case E_COMPARISON.GREATER_OR_EQUAL:
                return string.Format( " 서버에 저장된 값이 {0} 값 보다 이상인 경우", _step);
            case E_COMPARISON.LESS_OR_EQUAL:
                return string.Format( " 서버에 저장된 값이 {0} 값 보다 이하인 경우", _step);
            case E_COMPARISON.GREATER:
                return string.Format( " 서버에 저장된 값이 {0} 값 보다 큰 경우", _step);
            case E_COMPARISON.LESS:
                return string.Format(" 서버에 저장된 값이 {0} 값 보다 작은 경우", _step);
            default:
                return string.Format(" {0} step으로 튜토리얼이 저장되어 있다면", _step);
        }
    }
}
