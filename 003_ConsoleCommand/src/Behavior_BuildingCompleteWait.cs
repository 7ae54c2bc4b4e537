/*
 * Waits until a building with the configured unique number finishes construction. Init clears the
 * flag and subscribes IsVerify to the build-complete event. On the first matching event, IsVerify
 * sets the flag and unsubscribes; from then on IsPopNext is true and Excute false.
 */
using System;
using UnityEngine;

/// <summary>
/// 한개의 행동 이벤트
/// </summary>
// EventTriggerItem_Behavior 상속
[AddComponentMenu("Event Trigger/Wait/Building/BuildingCompleteWait")]
// EventTrigger에 행동 만들기 위해
public class Behavior_BuildingCompleteWait : EventTriggerItem_Behavior
{
	// Inspector창에 등록할 하나의 행동을 위한 파라메타
	public int BuildingUnique = 0;

	bool hasEvent;
	
	public override void Init()
	{
		hasEvent = false;
		NrTSingleton<EventConditionHandler>.Instance.BuildComplete.BuildComplete += new EventHandler(IsVerify);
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
		return string.Format("Unique: {0} 건물의 건설이 완료되면 만족합니다.",BuildingUnique);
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
		// A unique number of zero or below, including the default 0, marks the behavior invalid.
		if(BuildingUnique <= 0 )
			return false;
		
		return true;
	}

	public void IsVerify(object sender, System.EventArgs e)
	{
		// Events carrying other argument types are ignored, and the handler stays subscribed.
		EventArgs_BuildComplete EventArgs = e as EventArgs_BuildComplete;
		if( null == EventArgs )
		{
			return;
		}
		
		if (BuildingUnique == EventArgs.m_BuildingUnique)
		{
			hasEvent = true;
			// Removing a new delegate works because delegates built from the same method and
			// target compare equal, so this undoes the Init subscription.
			NrTSingleton<EventConditionHandler>.Instance.BuildComplete.BuildComplete -= new EventHandler(IsVerify);
		}
	}
}
