using System.Collections.Generic;

namespace NNetCs
{
	/// <summary>
	/// The other servers of the same kind a connector may move to when its own is busy: hasNext
	/// steps to the next one, whose address GetIP and GetPORT then give.
	/// </summary>
	public class ParallelServer
	{
		private List<KeyValuePair<string, int>> m_Servers = new List<KeyValuePair<string, int>>();
		private int m_iCurrent = -1;

		public void Add(string ip, int port)
		{
			m_Servers.Add(new KeyValuePair<string, int>(ip, port));
		}

		public bool hasNext()
		{
			if (m_iCurrent + 1 >= m_Servers.Count)
				return false;
			m_iCurrent++;
			return true;
		}

		public string GetIP()
		{
			return m_iCurrent < 0 ? string.Empty : m_Servers[m_iCurrent].Key;
		}

		public int GetPORT()
		{
			return m_iCurrent < 0 ? 0 : m_Servers[m_iCurrent].Value;
		}
	}
}
