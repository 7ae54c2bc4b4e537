/*
 * Keeps one BATTLE_POS_GRID per grid id for the whole program. The single instance is built on the
 * first GetInstance call, ParseRowData fills the dictionary one table row at a time, and GetInfo
 * looks grids up by id.
 */
using System.Collections.Generic;

/// <summary>
/// The battle position grid templates, one per grid id, loaded from CDefinePath.BattlePosURL_AT2.
/// </summary>
public class BASE_BATTLE_POS_Manager : NrTableBase
{
	private Dictionary<int, BATTLE_POS_GRID> m_kGrids = new Dictionary<int, BATTLE_POS_GRID>();

	private BASE_BATTLE_POS_Manager(string strFilePath)
		: base(strFilePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
	}

	private static BASE_BATTLE_POS_Manager Instance = null;

	public static BASE_BATTLE_POS_Manager GetInstance()
	{
		if (Instance == null)
			Instance = new BASE_BATTLE_POS_Manager(CDefinePath.BattlePosURL_AT2);
		return Instance;
	}

	public override void ParseRowData(ValtaNix.NDataReader.Row dr)
	{
		BATTLE_POS_GRID info = new BATTLE_POS_GRID();
		info.SetData(dr);
		// A later row with the same GRID_ID replaces the earlier one.
		m_kGrids[info.GRID_ID] = info;
	}

	public BATTLE_POS_GRID GetInfo(int a_nGridID)
	{
		BATTLE_POS_GRID info;
		return m_kGrids.TryGetValue(a_nGridID, out info) ? info : null;
	}
}
