/*
 * One-shot item: it removes the GrayscaleEffect component from the main camera if present and
 * returns false. Unity's Destroy removes it at the end of the frame.
 */
using System;
using UnityEngine;

public class Behavior_GrayscaleEffectOff : EventTriggerItem_Behavior
{
	public Behavior_GrayscaleEffectOff()
	{
	}

	public override bool Excute()
	{
		this.m_Excute = true;
		Component component = Camera.main.gameObject.GetComponent("GrayscaleEffect");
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
		return "메인 카메라에 GrayscaleEffect 이펙트 해제";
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
