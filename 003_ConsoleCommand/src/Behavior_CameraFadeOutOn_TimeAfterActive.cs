/*
 * Init stamps the start time. On the first Excute after WaitTime_Second has passed, it builds a
 * one-pixel texture of m_FadeColor and hands it to EventTriggerHelper.SetDramaImage with
 * Time_Second. Excute returns true on every call, before and after the fade.
 */
using UnityEngine;

/// <summary>
/// After the wait, fades the screen to m_FadeColor over Time_Second and holds it there; it never
/// finishes by itself, a FadeOutOff step ends it.
/// </summary>
public class Behavior_CameraFadeOutOn_TimeAfterActive : EventTriggerItem_Behavior, EventTriggerItem_TimeAfterActive
{
	public float Time_Second;
	public float WaitTime_Second;
	public Color m_FadeColor = Color.black;

	/// <summary>
	/// Set once the texture has been handed over, so later Excute calls do not build another one;
	/// Init clears it.
	/// </summary>
	protected bool bInit;
	private float m_fWaitStartTime;

	public override void Init()
	{
		m_fWaitStartTime = Time.time;
		bInit = false;
	}

	public override bool Excute()
	{
		// Example: after Init at Time.time 10 with WaitTime_Second 2, a call at 11.5 does nothing
		// and the first call at 12 or later starts the fade.
		if (System.Math.Abs(m_fWaitStartTime - Time.time) >= WaitTime_Second && bInit == false)
		{
			Texture2D tex = new Texture2D(1, 1, TextureFormat.ARGB32, false);
			tex.filterMode = FilterMode.Bilinear;
			tex.wrapMode = TextureWrapMode.Clamp;
			Color[] cols = tex.GetPixels();
			for (int i = 0; i < cols.Length; i++)
			{
				// Alpha is always set to 1, whatever m_FadeColor.a holds.
				cols[i].a = 1.0f;
				cols[i].r = m_FadeColor.r;
				cols[i].g = m_FadeColor.g;
				cols[i].b = m_FadeColor.b;
			}
			tex.SetPixels(cols);
			tex.Apply();
			EventTriggerHelper.SetDramaImage(tex, 0, 0, UI_GameDramaImage.Layout_Width.LEFT, UI_GameDramaImage.Layout_Height.TOP, float.PositiveInfinity, Time_Second, 0, true, this);
			bInit = true;
		}
		return true;
	}

	public override float ExcuteTiemSecond()
	{
		return Time_Second;
	}

	public override bool IsPopNext()
	{
		return true;
	}

	public override float PopTimeSecond()
	{
		return Time_Second;
	}

	public override string GetComment()
	{
		return WaitTime_Second + "초 후 " + Time_Second + " 동안 FadeOut을 하고 멈춘다.";
	}

	public override Behavior._BEHAVIORTYPE GetBehaviorType()
	{
		return Behavior._BEHAVIORTYPE.CAMERA;
	}

	public float m_fWaitTime_Second
	{
		get { return WaitTime_Second; }
		set { WaitTime_Second = value; }
	}
}
