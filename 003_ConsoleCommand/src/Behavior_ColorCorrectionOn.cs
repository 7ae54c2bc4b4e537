/*
 * One-shot item: it copies this object's ColorCorrectionCurves component onto the main camera when
 * the quality level is above LEV1. It then returns false.
 */
using UnityEngine;

public class Behavior_ColorCorrectionOn : EventTriggerItem_Behavior
{
	public Behavior_ColorCorrectionOn()
	{
	}

	public override bool Excute()
	{
		this.m_Excute = true;
		// The threshold here is LEV1; the depth-of-field, glow and grayscale items require above
		// LEV2.
		if (TsQualityManager.Instance.CurrLevel > TsQualityManager.LEVEL.LEV1)
		{
			Component component = base.gameObject.GetComponent("ColorCorrectionCurves");
			if (component != null)
			{
				// No check is made for a component already on the main camera, unlike the glow and
				// grayscale items.
				EventTriggerHelper.ComponentCopy(component, Camera.main.gameObject, true);
			}
		}
		return false;
	}

	public override float ExcuteTiemSecond()
	{
		return 0f;
	}

	public override string GetComment()
	{
		return "메인 카메라에 ColorCorrection 이펙트 적용";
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
