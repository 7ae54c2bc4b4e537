/*
 * Turns the camera depth-of-field effect on through EventTriggerMiniDirection on each Excute,
 * marks the behavior executed and returns false. Init and Draw do nothing, and the behavior
 * reports the CAMERA type.
 */
using UnityEngine;

/// <summary>
/// 한개의 행동 이벤트
/// </summary>
// EventTriggerItem_Behavior 상속
[AddComponentMenu("Event Trigger/Segment/Arena/CameraDOFOn")]
// EventTrigger에 행동 만들기 위해
public class Behavior_CameraDOFOn : EventTriggerItem_Behavior
{
	public override void Init()
	{

	}
	
	public override bool Excute()
	{
		m_Excute = true;

		NrTSingleton<EventTriggerMiniDirection>.Instance.CameraDOF(true);
		
		return false;
	}
	
	public override bool IsPopNext()
	{
		return true;
	}
	
	// Inspector창에출력
	public override string GetComment()
	{
		return string.Format("카메라 아웃포커싱을 켠다.");
	}
	
	public override float ExcuteTiemSecond()
	{
		return 0;
	}
	
	public override void Draw()
	{
	}
	
	public override Behavior._BEHAVIORTYPE GetBehaviorType()
	{
		return _BEHAVIORTYPE.CAMERA;
	}
}
