using System.Collections.Generic;

/// <summary>
/// The recruit pick-up list: the generals a pick-up shows, in table order.
/// </summary>
public class NrTablePickupRate : NrTSingleton<NrTablePickupRate>
{
	private List<NrDataPickupRate> m_kTable = new List<NrDataPickupRate>();

	private NrTablePickupRate()
	{
	}

	public void Clear()
	{
		m_kTable.Clear();
	}

	public void AddBaseData(NrDataPickupRate baseData)
	{
		if (baseData != null)
			m_kTable.Add(baseData);
	}

	public List<NrDataPickupRate> GetList()
	{
		return m_kTable;
	}
}
