/*
 * Holds the trigger until the screen is touched. IsPopNext is true only when Input.touchCount is
 * above zero, and Excute returns its negation, so Excute reports true on every call with no touch
 * present.
 */
using UnityEngine;

/// <summary>
/// 한개의 행동 이벤트
/// </summary>
// EventTriggerItem_Behavior 상속
[AddComponentMenu("Event Trigger/Wait/AnyTouchWait")]
// EventTrigger에 행동 만들기 위해
public class Behavior_AnyTouchWait : EventTriggerItem_Behavior
{
	public override void Init()
	{

	}
	
	public override bool Excute()
	{
		return !IsPopNext();
	}
	
	public override bool IsPopNext()
	{
		if(Input.touchCount > 0)
		{
			return true;
		}

		return false;
	}
	
	// Inspector창에출력
	public override string GetComment()
	{
		return string.Format("터치나 클릭이 발생할 때 까지 정지합니다.");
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
		return true;
	}
}
