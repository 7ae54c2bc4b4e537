/*
 * Holds the numbers and flags that describe one trigger event: title and content text numbers,
 * trigger and action numbers, and action and show flags.
 */
using UnityEngine;

namespace BattleTriggerClient
{
	public class BattleTriggerEventBase
	{
		public int		m_EventUnique;
		public int		m_EventTitleTextNum;
		public int		m_iContentTextNum;

		public int		m_iTriggerNum;
		public int		m_iActionNum;
		public bool		m_bAction;
		public bool		m_bShow;

		public string	m_szName = string.Empty;

		public BattleTriggerEventBase()
		{
		}

		/// <summary>
		/// Resets every field to zero, false or empty so one instance can be reused.
		/// </summary>
		public void Init()
		{
			m_EventUnique = 0;
			m_EventTitleTextNum = 0;
			m_iContentTextNum = 0;
			
			m_iTriggerNum = 0;
			m_iActionNum = 0;
			m_bAction = false;
			m_bShow = false;

			m_szName = string.Empty;
		}
	}
}
