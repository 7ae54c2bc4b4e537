using System.Collections.Generic;
using ValtaNix;

/// <summary>
/// The battle maps by id, loaded from CDefinePath.BattleMapInfoURL_AT2.
/// </summary>
public class BASE_BATTLE_MAP_Manager : NrTableBase
{
	private static BASE_BATTLE_MAP_Manager Instance = null;

	private Dictionary<int, BATTLE_MAP> m_kMaps = new Dictionary<int, BATTLE_MAP>();

	private BASE_BATTLE_MAP_Manager(string strFilePath)
		: base(strFilePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
		XMLTagName = "BATTLEMAPINFO";
	}

	public static BASE_BATTLE_MAP_Manager GetInstance()
	{
		if (Instance == null)
			Instance = new BASE_BATTLE_MAP_Manager(CDefinePath.BattleMapInfoURL_AT2);
		return Instance;
	}

	public override void ParseRowData(NDataReader.Row tsRow)
	{
		BATTLE_MAP kMap = new BATTLE_MAP();
		kMap.SetData(tsRow);
		m_kMaps[kMap.MAP_ID] = kMap;
	}

	/// <summary>
	/// The map of the id; null for one the table lacks.
	/// </summary>
	public BATTLE_MAP GetInfo(int nMapID)
	{
		BATTLE_MAP kMap;
		return m_kMaps.TryGetValue(nMapID, out kMap) ? kMap : null;
	}
}
