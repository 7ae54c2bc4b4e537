/*
 * Serializable record pairing a cell attribute with a display name and a color that defaults to
 * white.
 */
using UnityEngine;
using Protocol.Plugin.Define;

namespace BattleTriggerClient
{
	[System.Serializable]
	public class CELLATBINFO
	{
		/// <summary>
		/// Kept private; only SetCellATBInfo writes it and only GetATB reads it.
		/// </summary>
		CELLATB			m_CellATB;
		public string	m_szCellName = string.Empty;
		public Color	m_CellColor = Color.white;

		public CELLATBINFO()
		{
		}

		public void SetCellATBInfo(CELLATB eATB, string szName, Color cellColor)
		{
			m_CellATB = eATB;
			m_szCellName = szName;
			m_CellColor = cellColor;
		}

		public string GetName()
		{
			return m_szCellName;
		}

		public Color GetCellColor()
		{
			return m_CellColor;
		}

		public CELLATB GetATB()
		{
			return m_CellATB;
		}
	}
}
