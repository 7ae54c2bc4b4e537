using UnityEngine;

/// <summary>
/// The battle camera: looks down at a point of the battle field from behind and above (turned by
/// StepValue, steeper in top view) at a set distance. It is moved by the point it looks at, goes
/// nearer to a unit using a skill (m_bUseSkillZoom) and back to its first place, and shakes when
/// a unit is hit or a battle trigger asks for it.
/// </summary>
public class CameraTBS : CameraController
{
	public enum eACTIONTYPE
	{
		eACTIONTYPE_CAMERASHAKE = 1,
		eACTIONTYPE_ZOOMIN = 2,
		eACTIONTYPE_CAMERAMOVE = 3,
	}

	/// <summary>
	/// The strength of a shake.
	/// </summary>
	public enum eQUAKE
	{
		eQUAKE_1 = 1,
	}

	private const float LOOK_DISTANCE = 40f;
	private const float LOOK_ANGLE = 45f;
	private const float TOPVIEW_ANGLE = 80f;
	private const float ZOOMIN_RATE = 0.5f;
	private const float RETURN_TIME = 0.5f;
	private const float SHAKE_SIZE = 0.3f;
	private const float HIT_SHAKE_TIME = 0.2f;

	private static CameraTBS s_kCamera;

	public bool m_bUseSkillZoom;

	private Vector3 m_vSrcPos;
	private Vector3 m_vLookOffset;
	private Vector3 m_vFirstPos;
	private bool m_bTopView;

	private Vector3 m_vShakeSize;
	private Vector3 m_vShakeOffset;
	private float m_fShakeEnd;

	public CameraTBS()
	{
		StepValue.fangleX = -45f;
	}

	public static CameraTBS GetCamera()
	{
		return s_kCamera;
	}

	/// <summary>
	/// A unit was hit: the camera shakes, harder for a harder attack style.
	/// </summary>
	public static void ActionCamera(int a_nAttackStyle)
	{
		if (s_kCamera == null || a_nAttackStyle <= 0)
			return;
		s_kCamera.SetAction(eACTIONTYPE.eACTIONTYPE_CAMERASHAKE, Vector3.one * (SHAKE_SIZE * a_nAttackStyle), HIT_SHAKE_TIME, eQUAKE.eQUAKE_1);
	}

	public override void Init()
	{
		s_kCamera = this;
		base.Init();
	}

	/// <summary>
	/// The battle field's centre: the camera starts looking at it.
	/// </summary>
	public void InitSrcPos(Vector3 a_vPos)
	{
		s_kCamera = this;
		m_vSrcPos = a_vPos;
		StartCameraPos();
	}

	/// <summary>
	/// Looks at the target (the field's centre without one) from the start angle; this becomes
	/// the first place, and the camera may move m_fCameraMoveAmount from it.
	/// </summary>
	public override void StartCameraPos()
	{
		Vector3 vLookAt = (Target != null) ? Target.transform.position : m_vSrcPos;
		InitCameraMoveRect();
		Aim();
		SetPosision(vLookAt + m_vLookOffset + StepValue.pos_offset);
		m_vFirstPos = transform.position;
		m_bUseSkillZoom = false;
		SetCameraMoveRect();
	}

	/// <summary>
	/// Turns the camera to the start angle and works out where it stands from the point it looks
	/// at.
	/// </summary>
	private void Aim()
	{
		float fDown = (m_bTopView ? TOPVIEW_ANGLE : LOOK_ANGLE) + StepValue.fangleY;
		transform.eulerAngles = new Vector3(fDown, StepValue.fangleX, 0f);
		m_vLookOffset = -(transform.forward * LOOK_DISTANCE);
	}

	/// <summary>
	/// The point the camera is to look at.
	/// </summary>
	public override void SetMovePos(Vector3 a_vLookAt)
	{
		base.SetMovePos(a_vLookAt + m_vLookOffset);
	}

	public void SetMovePosUsingiTween(Vector3 a_vLookAt)
	{
		MoveInTime(ClampToMoveRect(a_vLookAt + m_vLookOffset), RETURN_TIME);
	}

	/// <summary>
	/// Goes nearer to the unit using a skill, in the time its skill takes.
	/// </summary>
	public void SetTargetPositionWithITween(int a_nBUID, float a_fTime)
	{
		Battle kBattle = Battle.GetClient();
		CPlayer kPlayer = (kBattle != null) ? kBattle.GetPlayerByBUID(a_nBUID) : null;
		if (kPlayer == null)
			return;
		m_bUseSkillZoom = true;
		MoveInTime(kPlayer.GetPosition() + m_vLookOffset * ZOOMIN_RATE, a_fTime);
	}

	/// <summary>
	/// Back to the first place, at once or in a short move.
	/// </summary>
	public void ReturnFirstPosWithITween(bool a_bAtOnce)
	{
		m_bUseSkillZoom = false;
		MoveInTime(m_vFirstPos, a_bAtOnce ? 0f : RETURN_TIME);
	}

	/// <summary>
	/// Switches between the top view and the slanted view, looking at the same point.
	/// </summary>
	public void SetCameraAngleView(bool a_bTopView)
	{
		Vector3 vLookAt = m_vMovePos - m_vLookOffset;
		m_bTopView = a_bTopView;
		Aim();
		SetPosision(vLookAt + m_vLookOffset);
	}

	/// <summary>
	/// Shakes the camera for a_fTime seconds by up to a_vSize (times the quake's strength).
	/// </summary>
	public void SetAction(eACTIONTYPE a_eType, Vector3 a_vSize, float a_fTime, eQUAKE a_eQuake)
	{
		if (a_eType != eACTIONTYPE.eACTIONTYPE_CAMERASHAKE)
			return;
		m_vShakeSize = a_vSize * (float)a_eQuake;
		m_fShakeEnd = Time.time + a_fTime;
	}

	/// <summary>
	/// Zooms in on or moves to the point in a_fTime seconds, turning to a_vAngle when one is given.
	/// Unless a_bKeepFirstPos, the new place is the one the camera comes back to.
	/// </summary>
	public void SetAction(eACTIONTYPE a_eType, Vector3 a_vLookAt, Vector3 a_vAngle, float a_fTime, bool a_bKeepFirstPos)
	{
		if (a_vAngle != Vector3.zero)
		{
			transform.eulerAngles = a_vAngle;
			m_vLookOffset = -(transform.forward * LOOK_DISTANCE);
		}

		Vector3 vPos;
		if (a_eType == eACTIONTYPE.eACTIONTYPE_ZOOMIN)
			vPos = a_vLookAt + m_vLookOffset * ZOOMIN_RATE;
		else if (a_eType == eACTIONTYPE.eACTIONTYPE_CAMERAMOVE)
			vPos = a_vLookAt + m_vLookOffset;
		else
			return;

		MoveInTime(vPos, a_fTime);
		if (!a_bKeepFirstPos)
		{
			m_vFirstPos = vPos;
			InitCameraMoveRect();
			SetCameraMoveRect();
		}
	}

	public override void Update()
	{
		transform.position -= m_vShakeOffset;
		base.Update();
		if (Time.time < m_fShakeEnd)
		{
			m_vShakeOffset = new Vector3(Random.Range(-m_vShakeSize.x, m_vShakeSize.x), Random.Range(-m_vShakeSize.y, m_vShakeSize.y), Random.Range(-m_vShakeSize.z, m_vShakeSize.z));
		}
		else
		{
			m_vShakeOffset = Vector3.zero;
		}
		transform.position += m_vShakeOffset;
	}

	private void OnDestroy()
	{
		if (s_kCamera == this)
			s_kCamera = null;
	}
}
