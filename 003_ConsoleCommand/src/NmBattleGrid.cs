using UnityEngine;

/// <summary>
/// One cell of the battle grid in the scene: which side's grid, which start position and which
/// cell it is, so a click on it (InputModule picks it by its collider) can be turned into an
/// order. NrGridManager makes the cells and lights them up.
/// </summary>
public class NmBattleGrid : MonoBehaviour
{
	public eBF_ALLY m_eAlly;
	public short m_nStartPosIndex;
	public short m_nGridIndex;

	private bool m_bActive;

	public void SetCell(eBF_ALLY a_eAlly, short a_nStartPosIndex, short a_nGridIndex)
	{
		m_eAlly = a_eAlly;
		m_nStartPosIndex = a_nStartPosIndex;
		m_nGridIndex = a_nGridIndex;
	}

	/// <summary>
	/// A lit cell can be chosen; a dark one is shown but does nothing.
	/// </summary>
	public void SetActive(bool a_bActive)
	{
		m_bActive = a_bActive;
		Collider collider = GetComponent<Collider>();
		if (collider != null)
			collider.enabled = a_bActive;
	}

	public bool IsActive()
	{
		return m_bActive;
	}

	/// <summary>
	/// The unit standing on the cell, or null.
	/// </summary>
	public CPlayer GetPlayer()
	{
		Battle client = Battle.GetClient();
		if (client == null)
			return null;
		BATTLE_POS_GRID grid = client.GetBattleGrid(m_eAlly, m_nStartPosIndex);
		if (grid == null || m_nGridIndex < 0 || m_nGridIndex >= grid.m_veBUID.Length || grid.m_veBUID[m_nGridIndex] < 0)
			return null;
		return client.GetPlayerByBUID(grid.m_veBUID[m_nGridIndex]);
	}
}
