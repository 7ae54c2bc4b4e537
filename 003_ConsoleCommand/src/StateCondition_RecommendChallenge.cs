/// <summary>
/// Passes while the configured challenge is the one ChallengeManager currently recommends and its
/// reward condition is not yet met. Once IsRewardCondition returns true for it, the isAlreadyDone
/// flag latches. From then on, every Verify on this instance returns false without asking the
/// manager again.
/// </summary>
public class StateCondition_RecommendChallenge : EventTriggerItem_StateCondition
{
    public int challengeUnique = -1;

    private bool isAlreadyDone = false;

    public StateCondition_RecommendChallenge()
    { }

    public override bool IsVaildValue()
    {
        if (challengeUnique <= 0)
            return false;

        return true;
    }

    public override bool Verify()
    {
        if (isAlreadyDone == true)
            return false;

        int recommendChallengeUnique = NrTSingleton<ChallengeManager>.Instance.PeekRecommendChallengeTable();

        if (challengeUnique == recommendChallengeUnique)
        {
            // 한번 수행을 했다.
            if( NrTSingleton<ChallengeManager>.Instance.IsRewardCondition(challengeUnique) == true )
            {
                isAlreadyDone = true;
                return false;
            }

            return true;
        }

        return false;
    }

    public override string GetComment()
    {
        return string.Format(" {0} 번 도전과제가 추천도전과제라면.", challengeUnique);
    }
}
