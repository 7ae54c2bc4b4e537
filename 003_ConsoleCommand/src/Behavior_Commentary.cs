/*
 * A behavior that does nothing but hold the note in m_Coment, which GetComment returns. Excute
 * marks itself executed and returns false on its first call.
 */
using UnityEngine;

public class Behavior_Commentary : EventTriggerItem_Behavior
{
	public string	m_Coment = string.Empty;

	#region OverrideMethod
	public override void Init()
	{}

	public override bool Excute()
	{
		m_Excute = true;
		return false;
	}

	public override bool IsPopNext()
	{
		return true;
	}

	public override string GetComment()
	{
		return m_Coment;
	}

	public override float ExcuteTiemSecond()
	{	
		return 0.0f;
	}

	public override _BEHAVIORTYPE GetBehaviorType()
	{
		return _BEHAVIORTYPE.ETC;
	}
	#endregion OverrideMethod
}
