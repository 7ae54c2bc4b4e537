/*
 * Removes the season effect shown by the top menu and switches the world dialog to its tutorial
 * background, all in Init. Excute then returns false and IsPopNext true, so the segment ends at
 * once.
 */
using UnityEngine;

/// <summary>
/// 한개의 행동 이벤트
/// </summary>
// EventTriggerItem_Behavior 상속
[AddComponentMenu("Event Trigger/Segment/SeasonOff")]
// EventTrigger에 행동 만들기 위해
public class Behavior_SeasonEffectOff : EventTriggerItem_Behavior
{

	public override void Init()
	{
		World_Main_Dlg worldDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<World_Main_Dlg>(G_ID.WORLD_MAIN_DLG);
		// Nothing is done unless the world main dialog exists; the top menu is then looked up
		// separately through Hud_Dlg.
		if(worldDlg == null)
			return;

		MainTop_Dlg topUi = Hud_Dlg.GetMenu<MainTop_Dlg>(G_ID.MAINTOP_DLG);
		if(topUi != null)
		{
			BaseEffect _seasonEffect = topUi.SEASONEFFECT;
			if (_seasonEffect != null)
			{
				BaseEffectManager.GetInstance().RemoveInstantEffect( _seasonEffect);
				// This clears only the local variable; the SEASONEFFECT property on topUi is not
				// reassigned here.
				_seasonEffect = null;
				// The background changes only when an effect was present to remove.
				worldDlg.TutorialBackGruondChange();
			}
		}
	}
	
	public override bool Excute()
	{
		return false;
	}
	
	public override bool IsPopNext()
	{
		return true;
	}
	
	// Inspector창에출력
	public override string GetComment()
	{
		return string.Format("계절 이펙트를 강제로 종료한다.");
	}
	
	public override float ExcuteTiemSecond()
	{
		return 0;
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
