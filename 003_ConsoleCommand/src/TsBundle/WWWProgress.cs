using System.Collections;
using System.Collections.Generic;

namespace TsBundle
{
	/// <summary>A list download: its items load side by side, and the list callback runs once all have ended.</summary>
	public class WWWProgress
	{
		private readonly List<WWWItem> m_Items;
		private readonly PostProcPerList m_Callback;
		private readonly object m_CallbackParam;

		internal WWWProgress(List<WWWItem> items, PostProcPerList callback, object obj)
		{
			m_Items = items;
			m_Callback = callback;
			m_CallbackParam = obj;
		}

		internal IEnumerator WaitAll()
		{
			foreach (WWWItem item in m_Items)
			{
				while (!item.isCompleteAsyncOp)
					yield return null;
			}

			if (m_Callback != null)
				m_Callback(m_Items, m_CallbackParam);
		}
	}
}
