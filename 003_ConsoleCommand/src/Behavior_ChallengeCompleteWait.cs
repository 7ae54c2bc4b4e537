/*
 * Waits until the challenge with the configured unique number is completed. Init clears the flag
 * and subscribes IsVerify to the challenge-complete event. IsVerify sets the flag and unsubscribes
 * on the first event whose unique matches; after that, IsPopNext is true and Excute false.
 */
using System;
using UnityEngine;

/// <summary>
/// 한개의 행동 이벤트
/// </summary>
// EventTriggerItem_Behavior 상속
[AddComponentMenu("Event Trigger/Wait/ChallengeCompleteWait")]
// EventTrigger에 행동 만들기 위해
public class Behavior_ChallengeCompleteWait : EventTriggerItem_Behavior
{
	// Inspector창에 등록할 하나의 행동을 위한 파라메타
	public int m_ChallengeUnique = 0;
	
	bool hasEvent;
	
	public override void Init()
	{
		hasEvent = false;
		NrTSingleton<EventConditionHandler>.Instance.ChallengeComplete.ChallengeComplete += new EventHandler(IsVerify);
	}
	
	public override bool Excute()
	{
		return !IsPopNext();
	}
	
	public override bool IsPopNext()
	{
		return hasEvent;
	}
	
	// Inspector창에출력
	public override string GetComment()
	{
		return string.Format("Unique: {0} 의 도전과제 완료",m_ChallengeUnique);
	}
	
	public override float ExcuteTiemSecond()
	{
		return 0;
	}
	
	public override Behavior._BEHAVIORTYPE GetBehaviorType()
	{
		return _BEHAVIORTYPE.ETC;
	}
	
	public override bool IsVaildValue()
	{
		// The default 0 or any negative unique makes the behavior invalid.
		if(m_ChallengeUnique <= 0 )
			return false;
		
		return true;
	}

	public void IsVerify(object sender, System.EventArgs e)
	{
		// Arguments of another type are skipped without unsubscribing.
		EventArgs_ChallengeComplete EventArgs = e as EventArgs_ChallengeComplete;
		if( null == EventArgs )
		{
			return;
		}
		
		if (m_ChallengeUnique == EventArgs.m_ChallengeUnique)
		{
			hasEvent = true;
			// A fresh delegate for the same method and target equals the one added in Init, so
			// this removes it.
			NrTSingleton<EventConditionHandler>.Instance.ChallengeComplete.ChallengeComplete -= new EventHandler(IsVerify);
		}
	}
}
