using UnityEngine;

/// <summary>
/// The camera of a mini direction, put on the main camera while the scene plays. It looks at a
/// point of the map from an angle (degrees about Y, from +Z toward +X) and a distance, at the
/// pitch it had when it came; its moves run as tweens of the camera object, so that the camera
/// is in action while one runs. Cut puts the camera back where it was before the scene.
/// </summary>
public class MiniDirectionCameraController : EventTriggerCameraController
{
	private Vector3 _OrgPosition;
	private Quaternion _OrgRotation;
	private float _OrgFieldOfView;

	private Vector3 _Point = Vector3.zero;
	private float _Angle = 0f;
	private float _Distance = 10f;
	private float _Pitch = 30f;

	private GameObject _FollowTarget = null;
	private float _FollowStart = 0f;
	private float _FollowTime = 0f;

	void Awake()
	{
		_OrgPosition = transform.position;
		_OrgRotation = transform.rotation;
		Camera cam = GetComponent<Camera>();
		_OrgFieldOfView = (cam != null) ? cam.fieldOfView : 60f;

		// The first look point is the one in front of the camera, at the ground's height.
		Vector3 forward = transform.forward;
		float pitch = -Mathf.Asin(Mathf.Clamp(forward.y, -1f, 1f)) * Mathf.Rad2Deg;
		if (pitch > 1f)
			_Pitch = pitch;
		_Angle = transform.eulerAngles.y;
		float height = transform.position.y - EventTriggerGameHelper.GetGroundPosition(transform.position.x, transform.position.z);
		if (height > 0f)
			_Distance = height / Mathf.Sin(_Pitch * Mathf.Deg2Rad);
		_Point = transform.position + Quaternion.Euler(_Pitch, _Angle, 0f) * Vector3.forward * _Distance;
	}

	Vector3 CameraPosition(Vector3 point, float angle, float distance)
	{
		return point - Quaternion.Euler(_Pitch, angle, 0f) * Vector3.forward * distance;
	}

	/// <summary>
	/// Tweens the camera to look at the point from the angle and distance.
	/// </summary>
	void MoveCamera(Vector3 point, float angle, float distance, float ActionTime)
	{
		_Point = point;
		_Angle = angle;
		_Distance = distance;

		iTween.Stop(gameObject);
		iTween.MoveTo(gameObject, iTween.Hash("position", CameraPosition(point, angle, distance), "time", ActionTime));
		iTween.RotateTo(gameObject, new Vector3(_Pitch, angle, 0f), ActionTime);
	}

	Vector3 GroundPoint(float x, float y)
	{
		return new Vector3(x, EventTriggerGameHelper.GetGroundPosition(x, y), y);
	}

	public void MovePoint(float x, float y, float ActionTime)
	{
		_FollowTarget = null;
		MoveCamera(GroundPoint(x, y), _Angle, _Distance, ActionTime);
	}

	public void MoveTo(float x, float y, float Angle, float Distance, float ActionTime)
	{
		_FollowTarget = null;
		MoveCamera(GroundPoint(x, y), Angle, Distance, ActionTime);
	}

	public void Rotate(float Angle, float ActionTime)
	{
		MoveCamera(_Point, Angle, _Distance, ActionTime);
	}

	/// <summary>
	/// Moves the camera along its line of sight to the distance from the look point.
	/// </summary>
	public void ZoomInOut(float Distance, float ActionTime)
	{
		MoveCamera(_Point, _Angle, Distance, ActionTime);
	}

	/// <summary>
	/// Zooms by the lens: the field of view is narrowed or widened by the distance given.
	/// </summary>
	public void ZoomInOut2(float Distance, float ActionTime)
	{
		Camera cam = GetComponent<Camera>();
		if (cam != null)
			FOVTo(Mathf.Clamp(cam.fieldOfView - Distance, 1f, 179f), ActionTime);
	}

	/// <summary>
	/// Turns the camera where it stands about Y by the angle.
	/// </summary>
	public void Panning(float Angle, float ActionTime)
	{
		Vector3 euler = transform.eulerAngles;
		iTween.RotateTo(gameObject, new Vector3(euler.x, euler.y + Angle, euler.z), ActionTime);
	}

	/// <summary>
	/// Keeps the target at the look point: the camera goes there over the time and follows it
	/// after.
	/// </summary>
	public void Follow(GameObject Target, float ActionTime)
	{
		if (Target == null)
			return;

		MoveCamera(Target.transform.position, _Angle, _Distance, ActionTime);
		_FollowTarget = Target;
		_FollowStart = Time.time;
		_FollowTime = ActionTime;
	}

	/// <summary>
	/// Tweens the camera to the position, turn and field of view.
	/// </summary>
	public void MiniMove(Vector3 Position, Vector3 Angle, float FieldOfView, float ActionTime)
	{
		_FollowTarget = null;
		iTween.Stop(gameObject);
		iTween.MoveTo(gameObject, iTween.Hash("position", Position, "time", ActionTime));
		iTween.RotateTo(gameObject, Angle, ActionTime);
		if (FieldOfView > 0f)
			FOVTo(FieldOfView, ActionTime);
	}

	void LateUpdate()
	{
		if (_FollowTarget == null || Time.time - _FollowStart < _FollowTime)
			return;

		_Point = _FollowTarget.transform.position;
		transform.position = CameraPosition(_Point, _Angle, _Distance);
	}

	/// <summary>
	/// Puts the camera back as it was before the scene at once, then calls Func.
	/// </summary>
	public override void Cut(System.Action Func)
	{
		CutEnd();

		transform.position = _OrgPosition;
		transform.rotation = _OrgRotation;
		Camera cam = GetComponent<Camera>();
		if (cam != null)
			cam.fieldOfView = _OrgFieldOfView;

		if (Func != null)
			Func();
	}

	/// <summary>
	/// Stops the camera where it is.
	/// </summary>
	public override void CutEnd()
	{
		_FollowTarget = null;
		iTween.Stop(gameObject);
	}
}
