using UnityEngine;

/// <summary>
/// The camera of the world and dungeons: follows the player's own character from behind at a
/// distance and height, turning with m_fWantRotation. The distance steps between fixed zoom
/// steps (SetDungeonCameraStep), and fog is drawn while m_bFogRender.
/// </summary>
public class WorldCameraController : MonoBehaviour
{
	/// <summary>
	/// Camera distances of the zoom steps, nearest first.
	/// </summary>
	public static readonly float[] CAMERA_STEP_DISTANCE = { 10f, 15f, 20f, 30f };

	/// <summary>
	/// Camera height per unit of distance.
	/// </summary>
	public const float HEIGHT_RATE = 0.6f;

	public float m_fDistance = 15f;
	public float m_fWantRotation;
	public bool m_bFogRender = true;

	private bool m_bCameraUpdate = true;
	private int m_nCameraStep = 1;

	public void SetIsCameraUpdate(bool a_bUpdate)
	{
		m_bCameraUpdate = a_bUpdate;
	}

	public bool IsCameraUpdate()
	{
		return m_bCameraUpdate;
	}

	/// <summary>
	/// Zooms by a number of steps (positive out, negative in), staying within the steps.
	/// </summary>
	public void SetDungeonCameraStep(int a_nStep)
	{
		m_nCameraStep = Mathf.Clamp(m_nCameraStep + a_nStep, 0, CAMERA_STEP_DISTANCE.Length - 1);
		m_fDistance = CAMERA_STEP_DISTANCE[m_nCameraStep];
	}

	public int GetDungeonCameraStep()
	{
		return m_nCameraStep;
	}

	private void LateUpdate()
	{
		RenderSettings.fog = m_bFogRender;
		if (!m_bCameraUpdate)
			return;
		GameObject target = NrTSingleton<NrCharacterManager>.Instance.GetMyCharObject();
		if (target == null)
			return;
		Vector3 vTarget = target.transform.position;
		Vector3 vOffset = Quaternion.Euler(0f, m_fWantRotation, 0f) * new Vector3(0f, m_fDistance * HEIGHT_RATE, -m_fDistance);
		transform.position = vTarget + vOffset;
		transform.LookAt(vTarget);
	}
}
