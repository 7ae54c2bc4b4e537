/*
 * The SubGeneral static flag records that the sub-general placement tutorial has begun. The
 * behavior raises it in Init and finishes at once, since IsPopNext is always true and Excute
 * returns its negation.
 */
using UnityEngine;

/// <summary>
/// 한개의 행동 이벤트
/// </summary>
// EventTriggerItem_Behavior 상속
// EventTrigger에 행동 만들기 위해
public class SubGeneral : MonoBehaviour
{
	/// <summary>
	/// Static, so one flag is shared by every instance and stays set until some code assigns false.
	/// </summary>
	static bool _isActive = false;
	public static bool IsActive
	{
		get{return _isActive;}
		set{_isActive = value;}
	}
}
[AddComponentMenu("Event Trigger/Segment/SubGeneral")]
public class Behavior_Tutorial_SubGeneral : EventTriggerItem_Behavior
{
	public override void Init()
	{
		SubGeneral.IsActive = true;
	}
	
	public override bool Excute()
	{
		return !IsPopNext();
	}
	
	public override bool IsPopNext()
	{
		return true;
	}
	
	// Inspector창에출력
	public override string GetComment()
	{
		return string.Format("부장 장수 배치 튜토리얼 시작");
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
