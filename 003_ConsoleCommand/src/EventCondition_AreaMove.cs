/*
 * Condition that sets Verify once an area-move event reports a point inside the configured
 * Left..Right by Top..Bottom rectangle; RegisterEvent and CleanEvent attach and detach IsVerify on
 * the shared handler.
 */
using UnityEngine;
using System;
using Protocol.Plugin.Define;

public class EventCondition_AreaMove : EventTriggerItem_EventCondition
{
	public	float 	Left;
	public	float	Top;
	public	float	Right;
	public	float	Bottom;
		
	public override bool IsVaildValue()
	{
		// An all-zero rectangle counts as unset.
		if(Left==0 && Top==0 && Right==0 && Bottom==0)
			return false;
		
		return true;		
	}
	
	public override void RegisterEvent()
	{
		NrTSingleton<EventConditionHandler>.Instance.AreaMove.AreaMove += IsVerify;		
	}
	
	public override void CleanEvent()
	{
		NrTSingleton<EventConditionHandler>.Instance.AreaMove.AreaMove -= IsVerify;		
	}
	
	public override void IsVerify(object sender, EventArgs e)
	{
		EventArgs_AreaMove AreaMove = e as EventArgs_AreaMove ;		
		
		if(AreaMove==null)
			return ;	
		
		// Edges are inclusive; Top must be at most Bottom for any point to match.
		if(Left<= AreaMove.x && Right >= AreaMove.x
		&& Top <= AreaMove.y && Bottom >= AreaMove.y)
		{
			Verify = true;
		}

	}
		
	public override POS3D GetAreaEvent()
	{
		POS3D ret = new POS3D();
		
		// This is the centre of the rectangle, e.g. Left 10, Right 30, Top 5 and Bottom 15 give x
		// 20, z 10.
		ret.x = Left + ((Right-Left)/2.0f);
		ret.z = Top + ((Bottom-Top)/2.0f);
		
		return ret;
	}
	
	public override string GetComment()
	{
		return "L: " + Left.ToString() + " T: " + Top.ToString() + " R: " + Right.ToString() + " B: " + Bottom.ToString() + "에 군주가 갔을 때";
	}
}
