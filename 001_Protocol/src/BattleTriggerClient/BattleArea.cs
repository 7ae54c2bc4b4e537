/*
 * Plain data holder for a named battle area: an id, start and end coordinates, and a delete flag.
 */
using UnityEngine;
using Protocol.Plugin;

namespace BattleTriggerClient
{
	public class BattleArea
	{
		public int		m_AreaUnique;
		public float	m_StartX;
		public float	m_StartY;
		public float	m_EndX;
		public float	m_EndY;
		public bool		m_bDelete;
		public string	m_szName = string.Empty;

		public BattleArea()
		{
			m_szName = string.Empty;
			m_bDelete = false;
		}
	}
}
