using UnityEngine;
using System;

/// <summary>
/// 한개의 행동 이벤트
/// 특정 폼이 열릴 때 까지 대기하며 다음 행동으로 넘어가지 않습니다.
/// </summary>
// EventTriggerItem_Behavior 상속
[AddComponentMenu("Event Trigger/Wait/Event/FormOpenWait")]
// EventTrigger에 행동 만들기 위해
public class Behavior_FormOpenWait : EventTriggerItem_Behavior
{
	// Inspector창에 등록할 하나의 행동을 위한 파라메타
    [HideInInspector]
    public string _m_FormName;
	bool hasEvent;
	
	public override void Init()
	{
		hasEvent = false;
		// The handler removes itself only after the named form opens; other forms do not end the
		// wait.
		NrTSingleton<EventConditionHandler>.Instance.FormOpen.FormOpen += new EventHandler(IsVerify);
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
		return string.Format("Name: {0} 창을 열었을 때, 다음 행동으로 넘어감",_m_FormName);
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
		if(string.IsNullOrEmpty(_m_FormName))
		{
			return false;
		}
		
		return true;
	}

	/// <summary>
	/// EventHandler 타입에 의해 실행되는 함수.
	/// 여기에 지정된 폼의 열림 정보를 보낼때까지 대기한다. 
	/// </summary>
	/// <param name="sender">Sender.</param>
	/// <param name="e">E.</param>
	public void IsVerify(object sender, System.EventArgs e)
	{
		EventArgs_FormOpen EventArgs = e as EventArgs_FormOpen;
		if( null == EventArgs )
		{
			return;
		}
		
		// The comparison is case-sensitive and uses the enum name of the form id.
		if( _m_FormName.Equals(EventArgs.m_FormID.ToString()) )
		{
			hasEvent = true;
			NrTSingleton<EventConditionHandler>.Instance.FormOpen.FormOpen -= new EventHandler(IsVerify);
		}
	}
}
