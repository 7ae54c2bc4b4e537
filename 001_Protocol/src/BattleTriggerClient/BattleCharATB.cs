/*
 * Pairs a character state attribute value with its display name.
 */
using UnityEngine;

namespace BattleTriggerClient
{
	public class BattleCharATB
	{
		public eBATTLE_CHARSTATEATB	m_eCharATB;
		public string				m_szATBName = string.Empty;

		public BattleCharATB()
		{
		}
	}
}
