/*
 * Waits for a named button in a named form to be clicked, optionally with a specific data value.
 * Init clears the flag and subscribes IsVerify to the form-button-click event. A matching click
 * sets the flag and unsubscribes, so IsPopNext turns true and Excute false. Both names are
 * required for the behavior to be valid.
 */
using System;
using UnityEngine;

/// <summary>
/// 한개의 행동 이벤트
/// </summary>
// EventTriggerItem_Behavior 상속
[AddComponentMenu("Event Trigger/Wait/Event/FormButtonClickWait")]
// EventTrigger에 행동 만들기 위해
public class Behavior_FormButtonClickWait : EventTriggerItem_Behavior
{
	// Inspector창에 등록할 하나의 행동을 위한 파라메타
	public string FormName;
	public string EventName; // IEventDelegateBinder 에 등록되어있는 형식으로 불러올 것
	/// <summary>
	/// Any negative value, such as the default -1, means the click data is not checked; zero or
	/// more must equal the parsed event data.
	/// </summary>
	public int Data = -1;
	bool hasEvent;
	
	public override void Init()
	{
		hasEvent = false;
		NrTSingleton<EventConditionHandler>.Instance.FormButtonClick.FormButtonClick += new EventHandler(IsVerify);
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
		return string.Format("Name: {0} 창의 {1} 버튼이 눌리면, 다음 행동으로 넘어감. 옵션 값: {2}",FormName, EventName, Data);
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
		if (string.IsNullOrEmpty(FormName) || string.IsNullOrEmpty(EventName))
		{
			return false;
		}
		
		return true;
	}

	public void IsVerify(object sender, System.EventArgs e)
	{
		EventArgs_FormButtonClick EventArgs = e as EventArgs_FormButtonClick;
		if( null == EventArgs )
		{
			return;
		}

		// The form is matched by the text of its ID, so FormName must equal that ID's ToString
		// output; EventName must match exactly, including case.
		if (FormName.Equals( EventArgs.m_FormID.ToString()) &&  EventName.Equals(EventArgs.m_EventName))
		{
			// The event data is turned to text and parsed as an int, and a non-numeric value makes
			// int.Parse throw. For example, Data 3 accepts only a click carrying 3, while Data -1
			// accepts any click.
			if (Data < 0 || Data == int.Parse(EventArgs.m_Data.ToString()))
			{
				hasEvent = true;
				NrTSingleton<EventConditionHandler>.Instance.FormButtonClick.FormButtonClick -= new EventHandler(IsVerify);
			}
		}
	}
}
