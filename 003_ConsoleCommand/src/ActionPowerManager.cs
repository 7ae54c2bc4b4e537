using System.Collections.Generic;

/// <summary>
/// The most action power a player holds at each level of the action power building.
/// </summary>
public class ActionPowerManager : NrTSingleton<ActionPowerManager>
{
	private Dictionary<int, int> m_kMaxActionPower = new Dictionary<int, int>();

	private ActionPowerManager()
	{
	}

	public void Clear()
	{
		m_kMaxActionPower.Clear();
	}

	public void SetMaxActionPower(int iLevel, int iMaxActionPower)
	{
		m_kMaxActionPower[iLevel] = iMaxActionPower;
	}

	/// <summary>
	/// 0 for a level the table does not name.
	/// </summary>
	public int GetMaxActionPower(int iLevel)
	{
		int iMax;
		return m_kMaxActionPower.TryGetValue(iLevel, out iMax) ? iMax : 0;
	}
}
