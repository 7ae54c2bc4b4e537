/*
 * After the wait, stops any fade-in run by Behavior_CameraFadeInOn_TimeAfterActive: it disables
 * those items in the parent trigger's behavior list and closes the drama image dialog if its
 * action item is of that type. The step then ends in the same call.
 */
using UnityEngine;

public class Behavior_CameraFadeInOff_TimeAfterActive : EventTriggerItem_Behavior, EventTriggerItem_TimeAfterActive
{
	//시간이 지나면 사용할 수 있다.
	public float m_WaitTime_Second;
	//실행 여부
	protected bool m_bExcute;
	protected float m_fWaitStartTime;

	public override void Init ()
	{
		m_fWaitStartTime = Time.time;
		m_bExcute = false;
	}
	
	public override bool Excute ()
	{
		// The flag makes the shutdown run once; until the wait elapses Excute returns true to keep
		// the step active.
		if(m_bExcute == false && System.Math.Abs(m_fWaitStartTime - Time.time) >= m_WaitTime_Second)
		{
			m_bExcute = true;
			//FadeInOn_TimeAfterActive가 작동중이라면 중지시킨다.
			Behavior goBeh = gameObject.GetComponent<Behavior>();
			// Without a Behavior component on this GameObject there is no parent trigger to
			// search, so the step just ends.
			if(goBeh == null)
			{
				return false;
			}
			EventTriggerHelper.DisableEventTriggerItem(goBeh.ParentTrigger, EventTrigger._EVENTTRIGGER.Behavior, this, typeof(Behavior_CameraFadeInOn_TimeAfterActive));
			UI_GameDramaImage frm = NrTSingleton<UnityForms.FormsManager>.Instance.GetForm(G_ID.GAME_DRAMAIMAGE_DLG) as UI_GameDramaImage;
			if(frm != null && frm.m_ActionItem.GetType () == typeof(Behavior_CameraFadeInOn_TimeAfterActive))
			{
				NrTSingleton<UnityForms.FormsManager>.Instance.CloseForm(G_ID.GAME_DRAMAIMAGE_DLG);
			}
			return false;
		}
		return true;
	}
	
	public override bool IsPopNext ()
	{
		return true;
	}
	
	public override string GetComment ()
	{
		return m_WaitTime_Second + "초 후 FadeIn를 끊다.";
	}
	//실행되는 시간을 보낸다.
	public override float ExcuteTiemSecond ()
	{
		return 0;
	}

	public override _BEHAVIORTYPE GetBehaviorType()
	{
		return _BEHAVIORTYPE.CAMERA;
	}
	//시간이 지나면 중지시킬 수 있다.
	public float m_fWaitTime_Second
	{
		get
		{
			return m_WaitTime_Second;
		}
		set
		{
			m_WaitTime_Second = value;
		}
	}
}
