/*
 * Condition that sets Verify once a build-complete event carries the configured BuildingUnique;
 * RegisterEvent and CleanEvent add and remove IsVerify on the shared handler and should be paired.
 */
using UnityEngine;
using System;
using Protocol.Plugin.Define;

public class EventCondition_BuildComplete : EventTriggerItem_EventCondition
{
	public	int 		BuildingUnique;

	public override void RegisterEvent()
	{
		NrTSingleton<EventConditionHandler>.Instance.BuildComplete.BuildComplete += IsVerify;		
	}
	
	public override void CleanEvent()
	{
		NrTSingleton<EventConditionHandler>.Instance.BuildComplete.BuildComplete -= IsVerify;		
	}
	
	public override bool IsVaildValue()
	{
		// Zero or negative ids are rejected.
		if(BuildingUnique<=0)
			return false;
		
		return true;		
	}
	
	public override void IsVerify(object sender, EventArgs e)
	{
		EventArgs_BuildComplete AreaMove = e as EventArgs_BuildComplete ;		
		
		if(AreaMove==null)
			return ;	
		
		// Events for other buildings leave Verify unchanged.
		if(BuildingUnique==AreaMove.m_BuildingUnique)
		{
			Verify = true;
		}
	}

	public override string GetComment()
	{
		return string.Format("Unique: {0} 건물의 건설이 완료되면 만족합니다.",BuildingUnique);
	}
}
