/// <summary>
/// Checks whether one mission of a story mode page is cleared at the configured difficulty, with
/// NotClearCheck inverting the result.
/// </summary>
public class StateCondition_StoryModeClear : EventTriggerItem_StateCondition
{
    public bool NotClearCheck = false;
    public int StoryModeUnique = 0;
    public int StoryModeDifficulty = 1;
    public int StoryNum = 0;

    public StateCondition_StoryModeClear()
    {
    }

    public override bool IsVaildValue()
    {
        if (StoryModeUnique <= 0 || StoryNum <= 0)
        {
            return false;
        }

        return true;
    }

    public override bool Verify()
    {
        NrMyCharInfo myCharInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;

        if (null == myCharInfo)
            return false;

        UserStoryModeInfo storyModeInfo = myCharInfo.GetUserStoryModeInfo();
        if (null == storyModeInfo)
            return false;

        // StoryNum is one-based and is passed as a zero-based index, so StoryNum 3 checks index 2;
        // the difficulty int is cast directly to eDifficulty.
        bool bClear = storyModeInfo.IsClearMission( (StoryModeManager.eDifficulty)StoryModeDifficulty, StoryModeUnique, StoryNum - 1);
        // The inequality works as XOR: with NotClearCheck false a cleared mission passes, and with
        // it true an uncleared mission passes.
        return NotClearCheck != bClear;
    }

    public override string GetComment()
    {
        return string.Format("삼국연의 {0} 페이지의 {1} 번 장수 체크", StoryModeUnique, StoryNum);
    }
}
