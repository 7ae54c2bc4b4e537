/*
 * A tutorial behavior that, when executed, copies its configured tutorialModeOn value into the
 * global TUTORIAL_MODE.onTutorial flag and then finishes.
 */
using UnityEngine;

public class Behavior_TutorialModeOnOff : EventTriggerItem_Behavior 
{
	public	bool tutorialModeOn = true;
	public override void	Init			()
	{
	}
	
	public override bool	Excute()
	{
		TUTORIAL_MODE.onTutorial = tutorialModeOn;
        // Turning tutorial mode off also hides the focus UI, but only if one exists and is active.
        // Turning it on leaves that UI as it is.
        if (tutorialModeOn == false && UIManager.instance.FocusUIInfo != null && UIManager.instance.FocusUIInfo.IsActive())
        {
            UIManager.instance.FocusUIInfo.SetActive(false);
        }
        return	false;
	}

	public override bool	IsPopNext		()
	{
		return	true;
	}

	public override string	GetComment		()	{
		return	string.Format("튜토리얼 모드가 {0} 상태가 됩니다." ,tutorialModeOn);
	}

    public override float ExcuteTiemSecond()
    {
        return	0.0f;
    }

    public override Behavior._BEHAVIORTYPE GetBehaviorType()
    {
        return Behavior._BEHAVIORTYPE.ETC;
    }

	public override bool IsVaildValue()
	{
		return true;
	}
}
