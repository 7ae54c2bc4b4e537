using System;
using System.Collections.Generic;

/// <summary>
/// Calls every registered update function once per MainUpdate, in the order they were added.
/// Functions may be added or removed while the list runs; the change is seen from the next call.
/// </summary>
public class NrUpdaeProcessor : NrTSingleton<NrUpdaeProcessor>
{
	private List<Action> m_Updates = new List<Action>();
	private List<Action> m_Running = new List<Action>();

	private NrUpdaeProcessor()
	{
	}

	public void AddUpdate(Action update)
	{
		if (update != null && !m_Updates.Contains(update))
			m_Updates.Add(update);
	}

	public void DellUpdate(Action update)
	{
		m_Updates.Remove(update);
	}

	public void MainUpdate()
	{
		m_Running.Clear();
		m_Running.AddRange(m_Updates);
		for (int i = 0; i < m_Running.Count; ++i)
		{
			if (m_Updates.Contains(m_Running[i]))
				m_Running[i]();
		}
	}
}
