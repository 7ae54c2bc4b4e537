/// <summary>
/// Passes when the story mode info reports the CLEAR all-clear step for m_StoryMode_Unique at
/// m_Difficulty, which is cast directly to StoryModeManager.eDifficulty. A missing character info
/// or story mode info makes the condition fail. Only the unique has to be positive for the
/// condition to be valid.
/// </summary>
public class StateCondition_Storymode_AllClear : EventTriggerItem_StateCondition {
    public int m_StoryMode_Unique = 0;
    public int m_Difficulty = 1;

    public StateCondition_Storymode_AllClear()
    {
    }

    public override bool IsVaildValue()
    {
        if (m_StoryMode_Unique <= 0)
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

        if (storyModeInfo.GetAllClearStep((StoryModeManager.eDifficulty)m_Difficulty, m_StoryMode_Unique) == UserStoryModeInfo.eALLCLEAR_STEP.CLEAR)
            return true;

        return false;
    }

    public override string GetComment()
    {
        return "연의가 모두 클리어 되어있다면";
    }
}
