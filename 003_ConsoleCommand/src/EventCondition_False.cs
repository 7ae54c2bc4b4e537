/*
 * Test condition that never becomes true: Verify is cleared on registration and by Update, and
 * IsVerify ignores every event.
 */
using UnityEngine;
using System;
using Protocol.Plugin.Define;

public class EventCondition_False : EventTriggerItem_EventCondition
{
	void Update()
	{
		Verify = false;	
	}
	
	public override bool IsVaildValue()
	{
		return true;		
	}
	
	public override void RegisterEvent()
	{
		Verify = false;
	}
	
	public override void CleanEvent()
	{
	}
	
	public override void IsVerify(object sender, EventArgs e)
	{
		
	}

	public override string GetComment()
	{
		return "테스트용 컨디션!(무조건 false)";
	}
}
