using UnityEngine;

/// <summary>
/// The turn mark under a battle unit: shown while the unit can still act this turn, and
/// highlighted while it is the one selected.
/// </summary>
public class NmTurnState : MonoBehaviour
{
	public const string SELECT_CHILD = "select";

	private bool m_bEnable;
	private bool m_bSelect;

	public void SetEnable(bool a_bEnable)
	{
		m_bEnable = a_bEnable;
		gameObject.SetActive(a_bEnable);
	}

	public void SetSelect(bool a_bSelect)
	{
		m_bSelect = a_bSelect;
		Transform select = transform.Find(SELECT_CHILD);
		if (select != null)
			select.gameObject.SetActive(a_bSelect);
	}

	public bool IsEnable() { return m_bEnable; }
	public bool IsSelect() { return m_bSelect; }
}
