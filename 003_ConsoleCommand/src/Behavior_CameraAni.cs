/*
 * Init picks the camera (m_Camera, else EventTriggerHelper.ActiveCamera), makes sure it has an
 * Animation, adds the clip and plays it. Excute then reports whether that clip is still playing,
 * and ExcuteTiemSecond gives the clip's length.
 */
using UnityEngine;

/// <summary>
/// Plays an animation clip on the camera (the active one when none is set) and ends when the clip
/// has played.
/// </summary>
public class Behavior_CameraAni : EventTriggerItem_Behavior
{
	public Camera m_Camera = null;
	public AnimationClip m_CameraAni = null;

	private Animation _Animation = null;

	public override void Init()
	{
		// Cleared first so that a failed Init leaves Excute returning false rather than watching
		// an old Animation.
		_Animation = null;
		Camera cam = (m_Camera != null) ? m_Camera : EventTriggerHelper.ActiveCamera();
		if (cam == null || m_CameraAni == null)
			return;

		_Animation = cam.GetComponent<Animation>();
		if (_Animation == null)
			_Animation = cam.gameObject.AddComponent<Animation>();

		// Play runs only when AddAniClip reports success; otherwise Excute finds the clip not
		// playing and returns false.
		if (EventTriggerHelper.AddAniClip(cam.gameObject, m_CameraAni))
			_Animation.Play(m_CameraAni.name);
	}

	public override bool Excute()
	{
		m_Excute = true;
		// _Animation is set only after m_CameraAni was found non-null in Init, so the name lookup
		// here has a clip.
		return _Animation != null && _Animation.IsPlaying(m_CameraAni.name);
	}

	public override bool IsPopNext()
	{
		return true;
	}

	public override string GetComment()
	{
		return ((m_CameraAni != null) ? m_CameraAni.name : string.Empty) + " 카메라 애니메이션을 실행한다.";
	}

	public override float ExcuteTiemSecond()
	{
		return (m_CameraAni != null) ? m_CameraAni.length : 0f;
	}

	public override Behavior._BEHAVIORTYPE GetBehaviorType()
	{
		return Behavior._BEHAVIORTYPE.CAMERA;
	}

	public override bool IsVaildValue()
	{
		return m_CameraAni != null;
	}
}
