/*
 * Shows a chat emoticon over a named actor for a set number of seconds as one event-trigger step.
 * Init starts the emoticon and records the start time. Each Excute call then compares the elapsed
 * time with m_ShowSecond and hides the emoticon once that time has run out.
 */
using System;
using UnityEngine;

public class Behavior_ActorEmoticon : EventTriggerItem_Behavior, IEventTrigger_ActorName
{
	public string		m_ActorName = string.Empty;
	public string		m_Emoticon = string.Empty;
	public float		m_ShowSecond = 5.0f;
	private float		_StartTime = 0.0f;

	public Behavior_ActorEmoticon()
	{

	}

	public override void Init()
	{
		NrTSingleton<EventTriggerMiniDirection>.Instance.ShowChatEmoticon( m_ActorName, m_Emoticon, m_ShowSecond );
		_StartTime = Time.time;
	}

	public override bool Excute ()
	{
		m_Excute = true;
		// This is the time elapsed since Init. With Init at 10.0 and m_ShowSecond at 5, any call
		// at 15.0 or later hides the emoticon and returns false.
		if( Math.Abs( _StartTime - Time.time ) >= m_ShowSecond )
		{
			NrTSingleton<EventTriggerMiniDirection>.Instance.HideChatEmoticon( m_ActorName );
			return false;
		}
		return true;
	}

	public override bool IsPopNext()
	{
		return true;
	}

	public override string GetComment ()
	{
		return string.Format("{0} 캐릭터가 {1} 이모티콘을 출력한다.", m_ActorName, m_Emoticon );
	}

	public override float ExcuteTiemSecond ()
	{
		return 0.0f;
	}

	public override Behavior._BEHAVIORTYPE GetBehaviorType()
	{
		return Behavior._BEHAVIORTYPE.OBJECT;
	}

	public override bool IsVaildValue() 
	{
		if( string.IsNullOrEmpty(m_ActorName) ||
			string.IsNullOrEmpty(m_Emoticon) ||
			m_ShowSecond <= 0.0f )
			return false;

		return true;
	}

	public void SetActorName( string ActorName )
	{
		m_ActorName = ActorName;
	}
}
