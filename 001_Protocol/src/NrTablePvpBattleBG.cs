using System.Collections.Generic;

/// <summary>
/// The backgrounds an arena battle is fought on (column 0 of each row: the background's name).
/// </summary>
public class NrTablePvpBattleBG : NrTSingleton<NrTablePvpBattleBG>
{
	private List<string> m_kBGNames = new List<string>();

	private NrTablePvpBattleBG()
	{
	}

	public void Clear()
	{
		m_kBGNames.Clear();
	}

	public void AddBGName(string strBGName)
	{
		if (!string.IsNullOrEmpty(strBGName))
			m_kBGNames.Add(strBGName);
	}

	/// <summary>
	/// One of the backgrounds, picked at random; empty when the table gave none.
	/// </summary>
	public string GetRandomBattleBGName()
	{
		if (m_kBGNames.Count == 0)
			return string.Empty;
		return m_kBGNames[UnityEngine.Random.Range(0, m_kBGNames.Count)];
	}
}
