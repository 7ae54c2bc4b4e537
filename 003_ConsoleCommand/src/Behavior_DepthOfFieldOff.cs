/*
 * One-shot item: it removes the DepthOfField component from the main camera if one is present,
 * then returns false. The removal goes through Unity's Destroy, so the component disappears at the
 * end of the frame.
 */
using System;
using UnityEngine;

public class Behavior_DepthOfFieldOff : EventTriggerItem_Behavior
{
	public Behavior_DepthOfFieldOff()
	{
	}

	public override bool Excute()
	{
		this.m_Excute = true;
		Component component = Camera.main.gameObject.GetComponent("DepthOfField");
		if (component != null)
		{
			UnityEngine.Object.Destroy(component);
		}
		return false;
	}

	public override float ExcuteTiemSecond()
	{
		return 0f;
	}

	public override string GetComment()
	{
		return "메인 카메라에 Depth of Field 이펙트 해제";
	}

	public override Behavior._BEHAVIORTYPE GetBehaviorType()
	{
		return Behavior._BEHAVIORTYPE.CAMERA;
	}

	public override void Init()
	{
	}

	public override bool IsPopNext()
	{
		return true;
	}

	public override float PopTimeSecond()
	{
		return 0f;
	}
}
