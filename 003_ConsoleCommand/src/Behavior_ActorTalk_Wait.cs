/*
 * Keeps an actor's talk shown until m_TalkSecond seconds pass since _StartTime, then hides that
 * talk.
 */
using UnityEngine;
using Protocol;

public class Behavior_ActorTalk_Wait : Behavior_ActorTalk {

	public Behavior_ActorTalk_Wait()
	{
	}

	public override bool Excute()
	{
		m_Excute = true;

		if(IsPopNext())
		{
			NrTSingleton<EventTriggerMiniDirection>.Instance.HideTalk(m_ActorName);
			return false;
		}
		
		return true;
	}	

	public override bool IsPopNext()
	{
		// A _StartTime of 0 never pops; a start of 10 with a limit of 3 pops once Time.time
		// reaches 13.
		if(_StartTime!=0.0f && Mathf.Abs(_StartTime - Time.time) >= m_TalkSecond)
		{
			return true;
		}

		return false;
	}
}
