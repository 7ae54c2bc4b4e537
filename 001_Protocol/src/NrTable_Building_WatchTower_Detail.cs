/*
 * Holds watch tower rows per building index and level. Each row carries a kill range, three buff
 * values, icon paths, and title and explanation text keys. Rows are appended to a list in
 * NrTableWatchTowerDetail_Manager, which also tracks the highest BD_LEVEL seen across all
 * buildings. GetData caps the requested level at that maximum, then scans for a row matching both
 * index and level; GetSolKillMax builds on it.
 */
using System.Collections.Generic;
using ValtaNix;

public class WATCHTOWER_DETAIL : NrTableData
{
    /// <summary>
    /// Sizes the buff, icon and text-key arrays; SetData fills indices 0 to 2 of each one
    /// explicitly.
    /// </summary>
    public const int BUFF_MAX = 3;
    public int BD_IDX;
    public int BD_LEVEL;
    public short SolKill_Min;
    public short SolKill_Max;
    public int[] buff = new int[BUFF_MAX];
    public string[] buffIcon = new string[BUFF_MAX];
    public int titleLangType;
    public string[] titleLangIdxBuff = new string[BUFF_MAX];
    public int explainLangType;
    public string[] explainLangIdxBuff = new string[BUFF_MAX];
	public WATCHTOWER_DETAIL()
    {
		Init();
    }

	/// <summary>
	/// Only the scalar fields are reset here. The arrays are created along with the object and
	/// overwritten by SetData.
	/// </summary>
	public void Init()
	{
        this.BD_IDX = 0;
        this.BD_LEVEL = 0;
        this.SolKill_Min = 0;
        this.SolKill_Max = 0;
	}

	public override void SetData(ValtaNix.NDataReader.Row tsRow)
	{
		Init();

		// Column layout: 0 is BD_IDX; 1 is skipped; 2 is BD_LEVEL; 3-4 are the kill range; 5-7 are
		// buffs; 8 is skipped; 9-11 are icons; 12 is the title text type; 13-15 are title keys; 16
		// is the explanation type; 17-19 are explanation keys.
		int i32Column = 0;

		tsRow.GetColumn(i32Column++, out BD_IDX);
        ++i32Column;
		tsRow.GetColumn(i32Column++, out BD_LEVEL);
        tsRow.GetColumn(i32Column++,out SolKill_Min);
        tsRow.GetColumn(i32Column++,out SolKill_Max);
        tsRow.GetColumn(i32Column++, out buff[0]);
        tsRow.GetColumn(i32Column++, out buff[1]);
        tsRow.GetColumn(i32Column++, out buff[2]);
        ++i32Column;
        tsRow.GetColumn(i32Column++, out buffIcon[0]);
        tsRow.GetColumn(i32Column++, out buffIcon[1]);
        tsRow.GetColumn(i32Column++, out buffIcon[2]);
        
        tsRow.GetColumn(i32Column++, out titleLangType);
        tsRow.GetColumn(i32Column++, out titleLangIdxBuff[0]);
        tsRow.GetColumn(i32Column++, out titleLangIdxBuff[1]);
        tsRow.GetColumn(i32Column++, out titleLangIdxBuff[2]);
        tsRow.GetColumn(i32Column++, out explainLangType);
        tsRow.GetColumn(i32Column++, out explainLangIdxBuff[0]);
        tsRow.GetColumn(i32Column++, out explainLangIdxBuff[1]);
        tsRow.GetColumn(i32Column++, out explainLangIdxBuff[2]);
	}
};

public class NrTableWatchTowerDetail : NrTableBase
{
    public NrTableWatchTowerDetail(string a_strFilePath) :
        base(a_strFilePath, false, DEFAULT_USE_VALDATEC_FROM_DBTABLE)
    {
    }

    public override void ParseRowData(ValtaNix.NDataReader.Row row)
    {
        WATCHTOWER_DETAIL info = new WATCHTOWER_DETAIL();
        info.SetData(row);

        NrTableWatchTowerDetail_Manager.Instance.SetValue(info);
    }
};

public class NrTableWatchTowerDetail_Manager : NrTSingleton<NrTableWatchTowerDetail_Manager>
{
    /// <summary>
    /// Holds the highest BD_LEVEL over every row and building index. It starts at 0 and is reset by
    /// Clear, so a reload recomputes it.
    /// </summary>
    int maxLevel;
    private List<WATCHTOWER_DETAIL> m_data = new List<WATCHTOWER_DETAIL>();

    private NrTableWatchTowerDetail_Manager()
    {
    }

    public void Clear()
    {
        maxLevel = 0;
        m_data.Clear();
    }

    public void SetValue(WATCHTOWER_DETAIL _value)
    {
        // Rows are appended without a duplicate check, so for a repeated index and level GetData
        // returns the one added first.
        m_data.Add(_value);

        if (_value.BD_LEVEL > maxLevel)
        {
            maxLevel = _value.BD_LEVEL;
        }
    }

    public WATCHTOWER_DETAIL GetData(int _building_idx, int _building_lv)
    {
        // The cap uses the maximum over all buildings. For example, with one building loaded to
        // level 5 and another to level 10, a request for level 12 becomes 10. A request for level
        // 7 of the first building stays 7, finds no row and returns null. Levels at or below 0 are
        // not raised.
        if (_building_lv > maxLevel)
        {
            _building_lv = maxLevel;
        }

        foreach (WATCHTOWER_DETAIL item in m_data)
        {
            if (item.BD_IDX == _building_idx && item.BD_LEVEL == _building_lv)
            {
                return item;
            }
        }

        return null;
    }

    /// <summary>
    /// 정찰탑 병력수
    /// </summary>
    /// <param name="_building_idx"></param>
    /// <param name="_Building_lv"></param>
    /// <returns></returns>
    public int GetSolKillMax(int _building_idx, int _Building_lv)
    {
        // Returns SolKill_Max of the matched row after the same level cap, or 0 when no row
        // matches.
        WATCHTOWER_DETAIL info = GetData(_building_idx, _Building_lv);
        if (info != null)
        {
            return info.SolKill_Max;
        }

        return 0;
    }
};
