/*
 * A tutorial behavior step that sets the shared DummyResouceCollect.IsActive flag in Init and then
 * completes at once with no wait time.
 */
using UnityEngine;
using UnityForms;


public class Behavior_TutorialDummyResourceCollect : EventTriggerItem_Behavior
{
	public override void	Init			()
	{
        DummyResouceCollect.IsActive = true;
	}
	
	public override bool	Excute			()
	{
		// IsPopNext always returns true, so this always returns false.
		return !IsPopNext();
	}

	public override bool	IsPopNext		()
	{
		return true;
	}

	public override string	GetComment		()	
    {
		return string.Format("월드맵에 더미 자원지를 생성하고, 완료되면 종료됩니다.");
	}

    public override float ExcuteTiemSecond()
    {
        return 0.0f;
    }

    public override Behavior._BEHAVIORTYPE GetBehaviorType()
    {
        return _BEHAVIORTYPE.ETC;
    }

	public override bool IsVaildValue()
	{
		return true;
	}
}
