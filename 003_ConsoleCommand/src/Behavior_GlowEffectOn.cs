/*
 * One-shot item: it copies this object's GlowEffect onto the main camera when the quality level is
 * above LEV2 and the camera has none yet. RequireComponent makes sure a GlowEffect is present on
 * this object.
 */
using UnityEngine;

[RequireComponent(typeof(GlowEffect))]
public class Behavior_GlowEffectOn : EventTriggerItem_Behavior
{
	public Behavior_GlowEffectOn()
	{
	}

	public override bool Excute()
	{
		this.m_Excute = true;
		if (TsQualityManager.Instance.CurrLevel > TsQualityManager.LEVEL.LEV2)
		{
			Component component = base.gameObject.GetComponent("GlowEffect");
			// The check for an existing GlowEffect on the main camera keeps repeated runs from
			// adding a second copy.
			if (component != null && Camera.main.gameObject.GetComponent("GlowEffect") == null)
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
		return "메인 카메라에 GlowEffect 이펙트 적용";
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
