using UnityEngine;

/// <summary>
/// Shows a talk balloon (a text key) over a mini-direction actor for m_TalkSecond, then hides it;
/// the next step starts at once.
/// </summary>
public class Behavior_ActorTalk : EventTriggerItem_Behavior, IEventTrigger_ActorName, IEventTrigger_ActorText
{
	public string m_ActorName = string.Empty;
	public string m_TalkKey = string.Empty;
	public float m_TalkSecond = 3f;

	// When the balloon came up; 0 until then.
	protected float _StartTime = 0f;

	public override void Init()
	{
		NrTSingleton<EventTriggerMiniDirection>.Instance.ShowTalk(m_ActorName, m_TalkKey, m_TalkSecond);
		_StartTime = Time.time;
	}

	public override bool Excute()
	{
		m_Excute = true;
		if (Mathf.Abs(_StartTime - Time.time) >= m_TalkSecond)
		{
			NrTSingleton<EventTriggerMiniDirection>.Instance.HideTalk(m_ActorName);
			return false;
		}
		return true;
	}

	public override bool IsPopNext()
	{
		return true;
	}

	public override string GetComment()
	{
		return string.Format("{0} 캐릭터가 {1}초 동안 {2}을(를) 말한다.", m_ActorName, m_TalkSecond, m_TalkKey);
	}

	public override float ExcuteTiemSecond()
	{
		return m_TalkSecond;
	}

	public override Behavior._BEHAVIORTYPE GetBehaviorType()
	{
		return Behavior._BEHAVIORTYPE.OBJECT;
	}

	public override bool IsVaildValue()
	{
		return !string.IsNullOrEmpty(m_ActorName) && !string.IsNullOrEmpty(m_TalkKey) && m_TalkSecond > 0f;
	}

	public void SetActorName(string ActorName)
	{
		m_ActorName = ActorName;
	}

	public void SetTextKey(string TextKey)
	{
		m_TalkKey = TextKey;
	}
}
