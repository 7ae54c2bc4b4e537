using UnityEngine;

/// <summary>
/// Makes the camera the scene's main camera: the other scene cameras (not the GUI or drama
/// background ones) are switched off.
/// </summary>
public class Behavior_CameraActive : EventTriggerItem_Behavior
{
	public Camera m_Camera = null;

	public override void Init()
	{
		if (m_Camera == null)
			return;

		foreach (Camera cam in Camera.allCameras)
		{
			if (cam == m_Camera || cam.GetComponent("GUICamera") != null || cam.GetComponent("GameDramaBGCamera") != null)
				continue;

			cam.enabled = false;
			cam.gameObject.tag = "Untagged";
		}

		m_Camera.gameObject.SetActive(true);
		m_Camera.enabled = true;
		m_Camera.gameObject.tag = "MainCamera";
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
		return ((m_Camera != null) ? m_Camera.name : string.Empty) + " 카메라를 활성화 한다.";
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
		return m_Camera != null;
	}
}
