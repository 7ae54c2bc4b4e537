using UnityEngine;

/// <summary>
/// One party member the link effect points at: who it is, where it is heading (the effect turns
/// from the old position to the new over about a second), and the effect objects.
/// </summary>
public class CPartyPosition
{
	public string m_Name = string.Empty;
	public long m_CID;
	public bool m_bBattle;

	public Vector3 m_propVecPosition = Vector3.zero;
	public Vector3 m_VecOldPosition = Vector3.zero;
	public Vector3 m_CurrentVecPosition = Vector3.zero;
	public Vector3 m_OldEffectDummyPosition = Vector3.zero;
	public float Current_Fade_TickCount;
	public float m_sgRefreshTime;

	public GameObject m_gobjPartyLink;
	public GameObject m_effectDummy;
	public bool IsAssetDownloaded;

	/// <summary>
	/// A new target: the turn starts again from where the effect points now (the first target is
	/// taken at once).
	/// </summary>
	public void SetPosition(Vector3 a_vPosition)
	{
		if (m_propVecPosition == Vector3.zero)
		{
			m_VecOldPosition = a_vPosition;
			m_CurrentVecPosition = a_vPosition;
		}
		else
		{
			m_VecOldPosition = m_CurrentVecPosition;
		}
		m_propVecPosition = a_vPosition;
		Current_Fade_TickCount = 0f;
	}
}
