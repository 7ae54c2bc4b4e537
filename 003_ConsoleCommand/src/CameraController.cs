using UnityEngine;

/// <summary>
/// Base of the cameras a scene puts on the main camera (battle, soldier placement, the plain
/// default one). The camera eases each frame to the place it is moved to (SetMovePos), kept inside
/// a move rect around the place it started from (m_fCameraMoveAmount each way on x and z), or
/// goes there in a set time (a timed move, IsiTweenMoveSet). While EnableControll is off (an
/// event or a cut scene steers the camera) it stays where it is.
/// StepValue turns (fangleX about the up axis, fangleY downward) and shifts (pos_offset) the
/// camera from its Target.
/// </summary>
public class CameraController : MonoBehaviour
{
	public class CameraStepValue
	{
		public float fangleX;
		public float fangleY;
		public Vector3 pos_offset = Vector3.zero;
	}

	public static bool EnableControll = true;

	/// <summary>
	/// True while a timed move steers the camera.
	/// </summary>
	public static bool IsiTweenMoveSet;

	public GameObject Target;
	public CameraStepValue StepValue = new CameraStepValue();

	/// <summary>
	/// When set, the camera is placed from its target again each frame.
	/// </summary>
	public bool CUSTOM_MODE;

	protected float m_fCameraMoveAmount = 20f;
	protected float m_fMoveSpeed = 5f;

	protected Vector3 m_vMovePos;
	private Vector3 m_vRectCenter;
	private bool m_bUseMoveRect;
	private bool m_bStarted;

	private Vector3 m_vTweenFrom;
	private Vector3 m_vTweenTo;
	private float m_fTweenStart;
	private float m_fTweenTime;

	private void Start()
	{
		Init();
	}

	public virtual void Init()
	{
		StartCamera();
	}

	public void StartCamera()
	{
		m_bStarted = true;
		m_vMovePos = transform.position;
		StartCameraPos();
	}

	public void ReleaseCamera()
	{
		m_bStarted = false;
		m_fTweenTime = 0f;
		IsiTweenMoveSet = false;
		Target = null;
	}

	/// <summary>
	/// Places the camera from its target: turned by StepValue and shifted by its offset.
	/// </summary>
	public virtual void StartCameraPos()
	{
		if (Target == null)
			return;
		InitCameraMoveRect();
		transform.eulerAngles = new Vector3(StepValue.fangleY, Target.transform.eulerAngles.y + StepValue.fangleX, 0f);
		SetPosision(Target.transform.position + StepValue.pos_offset);
		SetCameraMoveRect();
	}

	/// <summary>
	/// The camera may go anywhere until SetCameraMoveRect.
	/// </summary>
	public void InitCameraMoveRect()
	{
		m_bUseMoveRect = false;
	}

	/// <summary>
	/// From now on the camera stays within m_fCameraMoveAmount (x and z) of where it is moved to.
	/// </summary>
	public void SetCameraMoveRect()
	{
		m_vRectCenter = m_vMovePos;
		m_bUseMoveRect = true;
	}

	/// <summary>
	/// Puts the camera there at once.
	/// </summary>
	public void SetPosision(Vector3 a_vPos)
	{
		m_fTweenTime = 0f;
		IsiTweenMoveSet = false;
		transform.position = a_vPos;
		m_vMovePos = a_vPos;
	}

	public void SetEulerAngle(Vector3 a_vAngle)
	{
		transform.eulerAngles = a_vAngle;
	}

	/// <summary>
	/// The place the camera eases to.
	/// </summary>
	public virtual void SetMovePos(Vector3 a_vPos)
	{
		m_vMovePos = ClampToMoveRect(a_vPos);
	}

	/// <summary>
	/// Goes to the place in a_fTime seconds (at once when the time is not above 0).
	/// </summary>
	protected void MoveInTime(Vector3 a_vPos, float a_fTime)
	{
		if (a_fTime <= 0f)
		{
			SetPosision(a_vPos);
			return;
		}
		m_vTweenFrom = transform.position;
		m_vTweenTo = a_vPos;
		m_fTweenStart = Time.time;
		m_fTweenTime = a_fTime;
		m_vMovePos = a_vPos;
		IsiTweenMoveSet = true;
	}

	public Vector3 GetPos()
	{
		return transform.position;
	}

	public Quaternion GetRotation()
	{
		return transform.rotation;
	}

	protected Vector3 ClampToMoveRect(Vector3 a_vPos)
	{
		if (!m_bUseMoveRect)
			return a_vPos;
		a_vPos.x = Mathf.Clamp(a_vPos.x, m_vRectCenter.x - m_fCameraMoveAmount, m_vRectCenter.x + m_fCameraMoveAmount);
		a_vPos.z = Mathf.Clamp(a_vPos.z, m_vRectCenter.z - m_fCameraMoveAmount, m_vRectCenter.z + m_fCameraMoveAmount);
		return a_vPos;
	}

	public virtual void Update()
	{
		if (!m_bStarted || !EnableControll)
			return;

		if (m_fTweenTime > 0f)
		{
			float fRate = (Time.time - m_fTweenStart) / m_fTweenTime;
			if (fRate >= 1f)
			{
				transform.position = m_vTweenTo;
				m_fTweenTime = 0f;
				IsiTweenMoveSet = false;
			}
			else
			{
				transform.position = Vector3.Lerp(m_vTweenFrom, m_vTweenTo, fRate);
			}
			return;
		}

		transform.position = Vector3.Lerp(transform.position, m_vMovePos, Time.deltaTime * m_fMoveSpeed);
	}
}
