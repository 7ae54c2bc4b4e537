/*
 * Shows a solid, full-alpha image of m_FadeColor: after WaitTime_Second from Init it builds a 1x1
 * texture and hands it to the drama image dialog with Time_Second as the duration, then keeps
 * returning true until Time_Second has passed since then. For example, with Init at 10 s,
 * WaitTime_Second 1 and Time_Second 2, the image appears on the first call at or after 11 s and
 * the step ends on the first call at or after 13 s.
 */
using UnityEngine;

public class Behavior_CameraFadeIn_TimeAfterActive : EventTriggerItem_Behavior, EventTriggerItem_TimeAfterActive
{
	//FadeIn 하는 시간
	public float Time_Second;
	//시작되기 시점
	public float WaitTime_Second;
	//시작시간
	private float fStartTime;
	//보간곡선
	private AnimationCurve linear;
	//FadeIn 색깔
	public Color m_FadeColor = Color.white;
	//FadeIn Image 클래스 등록
	protected bool bInit;
	private Texture2D tex;

	//실행 되는 시간
	private float m_fWaitStartTime;

	public override void Init ()
	{
		m_fWaitStartTime = Time.time;
	}
	//동작이 실행중 일때 호출된다.
	//이 메스드가 false 값을 리턴하면, 다음 동작을 실행하도록 한다.
	public override bool Excute ()
	{
		if(System.Math.Abs(m_fWaitStartTime - Time.time) >= WaitTime_Second && bInit == false)
		{
			// fStartTime marks when the image was shown, not Init, so the display time is counted
			// separately from the wait.
			fStartTime = Time.time;
			//텍스쳐 만들기
			tex = new Texture2D(1, 1, TextureFormat.ARGB32, false);
			tex.filterMode = FilterMode.Bilinear; tex.wrapMode = TextureWrapMode.Clamp;
			Color[] cols = tex.GetPixels();
			for (int i = 0; i < cols.Length; i++) {
				cols[i].a = 1.0f;
				cols[i].r = m_FadeColor.r;
				cols[i].g = m_FadeColor.g;
				cols[i].b = m_FadeColor.b;
			}
			tex.SetPixels(cols);
			tex.Apply();
			EventTriggerHelper.SetDramaImage(tex, 0, 0, UI_GameDramaImage.Layout_Width.LEFT, UI_GameDramaImage.Layout_Height.TOP, 0, 0, Time_Second, true, this);
			bInit = true;
		}
		if(bInit == true)
		{
			m_Excute = true;
			if(System.Math.Abs(fStartTime - Time.time) >= Time_Second)
			{
				return false;
			}
		}
		return true;
	}
	//실행되는 시간을 보낸다.
	public override float ExcuteTiemSecond ()
	{
		return Time_Second;
	}

	public override bool IsPopNext ()
	{
		return true;
	}

	public override float PopTimeSecond ()
	{
		return Time_Second;
	}

	public override string GetComment ()
	{
		return WaitTime_Second + "초 후 " + Time_Second + " 동안 FadeIn을 한다.";
	}

	public override _BEHAVIORTYPE GetBehaviorType()
	{
		return _BEHAVIORTYPE.CAMERA;
	}

	//실행되는 시간
	public float m_fWaitTime_Second
	{
		get
		{
			return WaitTime_Second;
		}
		set
		{
			WaitTime_Second = value;
		}
	}
}
