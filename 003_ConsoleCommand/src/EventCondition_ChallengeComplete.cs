/*
 * Condition that sets Verify when a challenge-complete event reports the configured
 * challengeUnique; RegisterEvent and CleanEvent attach and detach IsVerify on the shared handler.
 */
using System;
using UnityEngine;
using Protocol.Plugin.Define;

///<summary>
///도전과제 완료
///</summary>
public class EventCondition_ChallengeComplete : EventTriggerItem_EventCondition
{
	public	int 		challengeUnique;

	public override void RegisterEvent()
	{
		NrTSingleton<EventConditionHandler>.Instance.ChallengeComplete.ChallengeComplete += IsVerify;		
	}
	
	public override void CleanEvent()
	{
		NrTSingleton<EventConditionHandler>.Instance.ChallengeComplete.ChallengeComplete -= IsVerify;		
	}
	
	public override bool IsVaildValue()
	{
		// Ids of zero or below are invalid.
		if(challengeUnique<=0)
			return false;

		return true;		
	}

    public override void IsVerify(object sender, EventArgs e)
    {
        EventArgs_ChallengeComplete completeUnique = e as EventArgs_ChallengeComplete;

        if (completeUnique == null)
            return;
        
		// Other challenge ids leave Verify as it was.
		if(completeUnique.m_ChallengeUnique == challengeUnique)
		{
			Verify = true;
		}
    }

	public override string GetComment()
	{
		return string.Format("Unique: {0} 의 도전과제 완료",challengeUnique);
	}
}
