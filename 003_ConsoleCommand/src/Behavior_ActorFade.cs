/*
 * Fades a named actor from one value to another as one event-trigger step. Init passes the start
 * value, end value and duration to the shared direction singleton. Excute keeps returning true
 * until that singleton no longer reports the actor as fading.
 */
using UnityEngine;

public class Behavior_ActorFade : EventTriggerItem_Behavior, IEventTrigger_ActorName
{
	public string				m_ActorName = string.Empty;
	public float 				m_StartValue = 1.0f;
	public float 				m_EndValue = 0.0f;
	public float 				m_FadeTime = 2.0f;
	
	public Behavior_ActorFade()
	{
	}
	
	public override void Init()
	{
		NrTSingleton<EventTriggerMiniDirection>.Instance.FadeActor( m_ActorName,  m_StartValue, m_EndValue, m_FadeTime );
	}
	
	public override bool Excute ()
	{
		m_Excute = true;
		// No timer is kept here, so this step ends only when the fade state held by the singleton
		// changes.
		if( !NrTSingleton<EventTriggerMiniDirection>.Instance.IsFadeActor( m_ActorName ) ) // 완료 되었으면.
		{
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
		return string.Format("{0} 캐릭터를 {1}초 동안 {2}~{3}으로 페이드 한다.", m_ActorName, m_FadeTime.ToString(), m_StartValue.ToString(), m_EndValue.ToString() );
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
		// Only the actor name is checked; the start value, end value and fade time are passed on
		// as they are.
		if( string.IsNullOrEmpty( m_ActorName ) )
			return false;
		
		return true;
	}

	public void SetActorName( string ActorName )
	{
		m_ActorName = ActorName;
	}
}
