/*
 * One-shot item: it copies this object's DepthOfField component onto the main camera only when the
 * quality level is above LEV2. It returns false at once.
 */
using UnityEngine;

public class Behavior_DepthOfFieldOn : EventTriggerItem_Behavior
{
	public Behavior_DepthOfFieldOn()
	{
	}

	public override bool Excute()
	{
		this.m_Excute = true;
		// At LEV2 or lower nothing is copied, yet the item still completes normally.
		if (TsQualityManager.Instance.CurrLevel > TsQualityManager.LEVEL.LEV2)
		{
			Component component = base.gameObject.GetComponent("DepthOfField");
			// The source is the component on this behaviour's own GameObject, so it must be set up
			// there.
			if (component != null)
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
		return "메인 카메라에 Depth of Field 이펙트 적용";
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
