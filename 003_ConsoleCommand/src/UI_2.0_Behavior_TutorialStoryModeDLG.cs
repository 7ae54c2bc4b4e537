/*
 * A tutorial behavior that, when executed, passes the configured story mode unique id and
 * difficulty to the story mode dialog through ChangeStoryModeDlg, then finishes.
 */
using UnityEngine;
using UnityForms;

public class Behavior_TutorialStoryModeDLG : EventTriggerItem_Behavior
{
	public int m_StoryMode_Unique = 0;
	public int m_Difficulty = 1;

	public override void	Init			()
	{
	}
	
	public override bool	Excute			()
	{
		// The default unique of 0, or any negative value, makes this step a no-op.
		if(m_StoryMode_Unique <= 0)
			return	false;

		var dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<StoryModeDlg>(G_ID.DLG_StoryMode_Main, string.Empty);
		// If the dialog isn't found, the step still ends without applying anything.
		if(dlg != null)
			dlg.ChangeStoryModeDlg(m_StoryMode_Unique, m_Difficulty);

		return false;
	}

	public override bool	IsPopNext		()
	{
		return true;
	}

	public override string	GetComment		()	
    {
		return string.Format("연의 dlg를 입력된 값으로 설정.");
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
