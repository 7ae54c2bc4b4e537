/*
 * Describes one trigger kind by name, with fifteen parameter type slots and fifteen help strings;
 * NkBattleTutorialUI separately pairs a UI string with a G_ID value.
 */
using UnityEngine;

namespace BattleTriggerClient
{
	public class BattleTriggerParamType
	{
		public TRIGGERKIND	m_eKind;
		public PARAMTYPE[]	m_eParam;
		public string[]		m_szHelp;
		public string		m_szName = string.Empty;

		public BattleTriggerParamType()
		{
			m_eKind = TRIGGERKIND.TRIGGERKIND_NONE;
			m_eParam = new PARAMTYPE[15];
			m_szHelp = new string[15];
		}

		/// <summary>
		/// Fills the slots in order, Param1 into index 0 through Param15 into index 14; the help
		/// strings stay null until SetHelp is called.
		/// </summary>
		public BattleTriggerParamType(	string szName, TRIGGERKIND eKind,
										PARAMTYPE Param1, PARAMTYPE Param2, PARAMTYPE Param3, PARAMTYPE Param4,	PARAMTYPE Param5, 
									 	PARAMTYPE Param6, PARAMTYPE Param7, PARAMTYPE Param8, PARAMTYPE Param9, PARAMTYPE Param10, 
									 	PARAMTYPE Param11, PARAMTYPE Param12, PARAMTYPE Param13, PARAMTYPE Param14, PARAMTYPE Param15)
		{
			m_eKind = eKind;
			m_eParam = new PARAMTYPE[15];
			m_szHelp = new string[15];

			m_szName = szName;

			m_eParam[0] = Param1;
			m_eParam[1] = Param2;
			m_eParam[2] = Param3;
			m_eParam[3] = Param4;
			m_eParam[4] = Param5;
			m_eParam[5] = Param6;
			m_eParam[6] = Param7;
			m_eParam[7] = Param8;
			m_eParam[8] = Param9;
			m_eParam[9] = Param10;
			m_eParam[10] = Param11;
			m_eParam[11] = Param12;
			m_eParam[12] = Param13;
			m_eParam[13] = Param14;
            m_eParam[14] = Param15;
		}

		/// <summary>
		/// Copies exactly fifteen entries, so help must have at least fifteen elements or the
		/// indexing throws; any extra elements are ignored.
		/// </summary>
		public void SetHelp(string[] help)
		{
			for (int i = 0; i < 15; ++i)
			{
				m_szHelp[i] = help[i];
			}
		}

		/// <summary>
		/// Returns the internal array itself, so a caller's changes to it show up in this object.
		/// </summary>
		public string[] GetHelp()
		{
			return m_szHelp;
		}
	}

	public class NkBattleTutorialUI
	{
		public string	m_szUI;
		public G_ID		m_eUIID;

		public NkBattleTutorialUI()
		{
		}
	}
}
