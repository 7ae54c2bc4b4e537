using System;
using System.Collections.Generic;
using ValtaNix;

/// <summary>
/// The common constant table: each row a constant's name (a member of GAME.eCOMMON_CONSTANT, in
/// any case) and its value. A row with a name the enum lacks is left out; a later row with the
/// same name takes the place of the earlier one.
/// </summary>
public class COMMON_CONSTANT_Manager : NrTableBase
{
	private static COMMON_CONSTANT_Manager Instance = null;

	private Dictionary<GAME.eCOMMON_CONSTANT, int> m_kValues = new Dictionary<GAME.eCOMMON_CONSTANT, int>();

	private COMMON_CONSTANT_Manager(string strFilePath)
		: base(strFilePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
		XMLTagName = "common_constant";
	}

	public static COMMON_CONSTANT_Manager GetInstance()
	{
		if (Instance == null)
			Instance = new COMMON_CONSTANT_Manager(CDefinePath.COMMON_CONSTANT_URL);
		return Instance;
	}

	public override void ParseRowData(NDataReader.Row tsRow)
	{
		COMMON_CONSTANT kData = new COMMON_CONSTANT();
		kData.SetData(tsRow);

		GAME.eCOMMON_CONSTANT eConstant;
		if (!Enum.TryParse(kData.strConstant.Trim(), true, out eConstant) || eConstant == GAME.eCOMMON_CONSTANT.eCOMMON_CONSTANT_MAX)
		{
			TsLog.LogWarning("COMMON_CONSTANT: unknown constant {0} - {1}", kData.strConstant, m_strFilePath);
			return;
		}

		kData.m_eConstant = eConstant;
		m_kValues[eConstant] = kData.m_nConstant;
	}

	/// <summary>
	/// The constant's value; 0 for one the table did not give.
	/// </summary>
	public int GetValue(GAME.eCOMMON_CONSTANT eConstant)
	{
		int nValue;
		return m_kValues.TryGetValue(eConstant, out nValue) ? nValue : 0;
	}
}
