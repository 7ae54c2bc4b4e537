/*
 * Pairs a static DummyItemUpgrade.IsActive flag with a tutorial behavior that sets the flag in
 * Init and then ends at once, doing no other work.
 */
using UnityEngine;
using UnityForms;


public class DummyItemUpgrade : MonoBehaviour
{
    static bool isActive = false;
    public static bool IsActive { get { return isActive; } set { isActive = value; } }
}

public class Behavior_TutorialItemUpgrade : EventTriggerItem_Behavior
{
	public override void	Init			()
	{
        DummyItemUpgrade.IsActive = true;
	}
	
	public override bool	Excute		()
	{
        // This is always false, because IsPopNext always returns true.
        return  !IsPopNext();
	}

	public override bool	IsPopNext		()
	{
		return true;
	}

	public override string	GetComment		()	
    {
		return string.Format("아이템 제련 튜토리얼 시작");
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
