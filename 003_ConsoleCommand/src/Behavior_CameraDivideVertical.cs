/*
 * Gives two cameras the two halves of the screen when the step starts, and ends the step on its
 * first run; other cameras are left as they are.
 */
using UnityEngine;

/// <summary>
/// Splits the screen in two side by side: the left camera draws the left half, the right camera
/// the right half.
/// </summary>
public class Behavior_CameraDivideVertical : EventTriggerItem_Behavior
{
	public Camera m_LeftCamera = null;
	public Camera m_RightCamera = null;

	public override void Init()
	{
		if (m_LeftCamera != null)
		{
			// Viewport rects are fractions of the screen: x 0 with width 0.5 is the left half, and
			// x 0.5 with width 0.5 is the right.
			m_LeftCamera.rect = new Rect(0f, 0f, 0.5f, 1f);
			m_LeftCamera.gameObject.SetActive(true);
			m_LeftCamera.enabled = true;
		}

		// Each camera is set on its own, so if one is missing the other still takes its half.
		if (m_RightCamera != null)
		{
			m_RightCamera.rect = new Rect(0.5f, 0f, 0.5f, 1f);
			m_RightCamera.gameObject.SetActive(true);
			m_RightCamera.enabled = true;
		}
	}

	public override bool Excute()
	{
		m_Excute = true;
		return false;
	}

	public override bool IsPopNext()
	{
		return true;
	}

	public override string GetComment()
	{
		return string.Format("{0} 카메라와 {1} 카메라로 화면을 좌우로 나눈다.", (m_LeftCamera != null) ? m_LeftCamera.name : string.Empty, (m_RightCamera != null) ? m_RightCamera.name : string.Empty);
	}

	public override float ExcuteTiemSecond()
	{
		return 0f;
	}

	public override Behavior._BEHAVIORTYPE GetBehaviorType()
	{
		return Behavior._BEHAVIORTYPE.CAMERA;
	}

	public override bool IsVaildValue()
	{
		return m_LeftCamera != null && m_RightCamera != null;
	}
}
