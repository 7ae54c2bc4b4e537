using UnityEngine;

/// <summary>
/// Moves a battle unit's object in a straight line to a point at a steady speed, turning it to
/// face the way it goes.
/// </summary>
public class CMove
{
	/// <summary>
	/// Units per second.
	/// </summary>
	public const float MOVE_SPEED = 10f;

	private GameObject m_kObject;
	private Vector3 m_vTarget;
	private bool m_bArrive = true;

	public E_MOVE_KIND MOVE_KIND = E_MOVE_KIND.eMk_None;

	public CMove(GameObject a_kObject)
	{
		m_kObject = a_kObject;
	}

	public void MoveToPoint(Vector3 a_vTarget)
	{
		m_vTarget = a_vTarget;
		m_bArrive = (m_kObject == null);
	}

	public bool IsArrive()
	{
		return m_bArrive;
	}

	/// <summary>
	/// True once a move to a grid direction has ended.
	/// </summary>
	public bool GetDirectionRunEnd()
	{
		return MOVE_KIND == E_MOVE_KIND.eMk_DirectionEnd;
	}

	/// <summary>
	/// One frame of the move. Returns true on the frame the unit arrives.
	/// </summary>
	public bool MoveUpdate()
	{
		if (m_bArrive || m_kObject == null)
			return false;
		Vector3 vPos = m_kObject.transform.position;
		Vector3 vDir = m_vTarget - vPos;
		float fStep = MOVE_SPEED * Time.deltaTime;
		if (vDir.magnitude <= fStep)
		{
			m_kObject.transform.position = m_vTarget;
			m_bArrive = true;
			return true;
		}
		vDir.y = 0f;
		if (vDir != Vector3.zero)
			m_kObject.transform.rotation = Quaternion.LookRotation(vDir);
		m_kObject.transform.position = vPos + (m_vTarget - vPos).normalized * fStep;
		return false;
	}
}
