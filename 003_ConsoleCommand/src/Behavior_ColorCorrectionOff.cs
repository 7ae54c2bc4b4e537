/*
 * One-shot item: it removes the ColorCorrectionCurves component from the main camera if one is
 * present. It finishes within the same call by returning false.
 */
using System;
using UnityEngine;

public class Behavior_ColorCorrectionOff : EventTriggerItem_Behavior
{
	public Behavior_ColorCorrectionOff()
	{
	}

	public override bool Excute()
	{
		this.m_Excute = true;
		// The component is looked up by type name, so a missing type or component gives null and
		// nothing is removed.
		Component component = Camera.main.gameObject.GetComponent("ColorCorrectionCurves");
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
		return "메인 카메라에 ColorCorrection 이펙트 해제";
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
