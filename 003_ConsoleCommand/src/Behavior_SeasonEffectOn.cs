/*
 * Rebuilds the season effect through the top menu and switches the world dialog background back,
 * all in Init. Excute returns false and IsPopNext true, so the segment ends at once.
 */
using UnityEngine;

/// <summary>
/// 한개의 행동 이벤트
/// </summary>
// EventTriggerItem_Behavior 상속
[AddComponentMenu("Event Trigger/Segment/SeasonOn")]
// EventTrigger에 행동 만들기 위해
public class Behavior_SeasonEffectOn : EventTriggerItem_Behavior
{

	public override void Init()
	{
		World_Main_Dlg worldDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<World_Main_Dlg>(G_ID.WORLD_MAIN_DLG);
		if(worldDlg == null)
			return;

		MainTop_Dlg topUi = Hud_Dlg.GetMenu<MainTop_Dlg>(G_ID.MAINTOP_DLG);
		// Both calls depend on the top menu being found; with no top menu the background is left
		// as it is.
		if(topUi != null)
		{
			topUi.SeasonEffectChange();
			worldDlg.BackGroundChange();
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
		return string.Format("계절 이펙트를 생성한다");
	}
	
	public override float ExcuteTiemSecond()
	{
		return 0;
	}

	public override Behavior._BEHAVIORTYPE GetBehaviorType()
	{
		return _BEHAVIORTYPE.ETC;
	}

	/// <summary>
	/// Valid only while the top menu exists and already holds a season effect; this is read from
	/// the live UI each time validation runs.
	/// </summary>
	public override bool IsVaildValue()
	{
		MainTop_Dlg topUi = Hud_Dlg.GetMenu<MainTop_Dlg>(G_ID.MAINTOP_DLG);
		if(topUi == null)
			return false;

		if(topUi.SEASONEFFECT == null)
			return false;
		
		return true;
	}
}
