/// <summary>
/// Is met while ChallengeManager reports the configured challenge as in progress. A challengeUnique
/// of 0 or below, including the default, makes the condition invalid.
/// </summary>
public class StateCondition_Challenge_BeGoing : EventTriggerItem_StateCondition
{
    public int challengeUnique = 0;

    public override bool IsVaildValue()
    {
        if (challengeUnique <= 0)
            return false;

        return true;
    }

    public override bool Verify()
    {
        if (NrTSingleton<ChallengeManager>.Instance.IsOnProgressChallenge(challengeUnique))
            return true;

        return false;
    }

    public override string GetComment()
    {
        return "도전 과제가 진행가능한지 검사";
    }
}
