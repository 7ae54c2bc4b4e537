/*
 * One-shot item: it removes the GlowEffect component from the main camera if it has one, then
 * returns false. A camera without one is left unchanged.
 */
using System;
using UnityEngine;

public class Behavior_GlowEffectOff : EventTriggerItem_Behavior
{
	public Behavior_GlowEffectOff()
	{
	}

	public override bool Excute()
	{
		this.m_Excute = true;
		Component component = Camera.main.gameObject.GetComponent("GlowEffect");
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
		return "메인 카메라에 GlowEffect 이펙트 해제";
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
