using UnityEngine;

/// <summary>
/// Shows a full-screen fade image in m_FadeColor after the wait and never finishes by itself; a
/// FadeInOff step ends it.
/// </summary>
public class Behavior_CameraFadeInOn_TimeAfterActive : EventTriggerItem_Behavior, EventTriggerItem_TimeAfterActive
{
	//FadeIn 하는 시간
	public float Time_Second;
	//시작되기 시점
	public float WaitTime_Second;
	//FadeIn Image 클래스 등록
	protected bool bInit;
	private Texture2D tex;
	//FadeIn 색깔
	public Color m_FadeColor = Color.white;
	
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
			// Guards against building the texture and opening the image again on later frames.
			bInit = true;
		}
		// Always true, so the behavior is only stopped by Behavior_CameraFadeInOff_TimeAfterActive
		// or by the trigger.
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
		return WaitTime_Second + "초 후 " + Time_Second + " 동안 FadeIn을 하고 멈춘다.";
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
