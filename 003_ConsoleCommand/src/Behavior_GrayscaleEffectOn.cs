using UnityEngine;

/// <summary>
/// One-shot item: it copies this object's GrayscaleEffect onto the main camera when the quality
/// level is above LEV2, and does nothing more if the camera already has one. RequireComponent keeps
/// a source GrayscaleEffect on this object.
/// </summary>
[RequireComponent(typeof(GrayscaleEffect))]
public class Behavior_GrayscaleEffectOn : EventTriggerItem_Behavior
{
	public Behavior_GrayscaleEffectOn()
	{
	}

	public override bool Excute()
	{
		this.m_Excute = true;
		if (TsQualityManager.Instance.CurrLevel > TsQualityManager.LEVEL.LEV2)
		{
			Component component = base.gameObject.GetComponent("GrayscaleEffect");
			// The main camera is checked first so that repeated runs never stack two grayscale
			// components.
			if (component != null && Camera.main.gameObject.GetComponent("GrayscaleEffect") == null)
			{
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
		return "메인 카메라에 GrayscaleEffect 이펙트 적용";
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
