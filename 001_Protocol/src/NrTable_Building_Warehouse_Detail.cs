/*
 * Holds warehouse storage amounts per building level. Each row fills a WAREHOUSE_DETAIL, and the
 * loader stores it in NrTableWareHouseDetail_Manager keyed by BD_LEVEL, so a later row for the
 * same level replaces the earlier one. GetData returns the row for an exact level, or null.
 */
using System.Collections.Generic;
using ValtaNix;

public class WAREHOUSE_DETAIL : NrTableData
{
    // 건물 레벨
    public int BD_LEVEL;
        
    public int SAVE_RICE_CNT;
                
    public int SAVE_WOOD_CNT;
            
	public int SAVE_COOPER_CNT;

	public int SAVE_IRON_CNT;

	public WAREHOUSE_DETAIL()
    {
		Init();
    }

	public void Init()
	{
		BD_LEVEL = 0;
		SAVE_RICE_CNT = 0;
		SAVE_WOOD_CNT = 0;
		SAVE_COOPER_CNT = 0;
		SAVE_IRON_CNT = 0;
	}

	public override void SetData(ValtaNix.NDataReader.Row tsRow)
	{
		Init();

		int i32Column = 0;
        // Column 0 is skipped, so BD_LEVEL comes from column 1 and the four amounts come from
        // columns 2 to 5.
        ++i32Column;

		tsRow.GetColumn(i32Column++, out BD_LEVEL);
		tsRow.GetColumn(i32Column++, out SAVE_RICE_CNT);
        tsRow.GetColumn(i32Column++, out SAVE_WOOD_CNT);
		tsRow.GetColumn(i32Column++, out SAVE_COOPER_CNT);
		tsRow.GetColumn(i32Column++, out SAVE_IRON_CNT);
	}
};

public class NrTableWareHouseDetail : NrTableBase
{
    public NrTableWareHouseDetail(string a_strFilePath) :
        base(a_strFilePath, false, DEFAULT_USE_VALDATEC_FROM_DBTABLE)
    {
    }

    public override void ParseRowData(ValtaNix.NDataReader.Row row)
    {
        WAREHOUSE_DETAIL info = new WAREHOUSE_DETAIL();
        info.SetData(row);

        NrTableWareHouseDetail_Manager.Instance.SetValue(info);
    }
};

public class NrTableWareHouseDetail_Manager : NrTSingleton<NrTableWareHouseDetail_Manager> 
{
    private Dictionary<int, WAREHOUSE_DETAIL> m_warehouse_detail_base = new Dictionary<int,WAREHOUSE_DETAIL>();

    private NrTableWareHouseDetail_Manager()
    {
    }

    public void Clear()
    {
        m_warehouse_detail_base.Clear();
    }

    public void SetValue(WAREHOUSE_DETAIL _value)
    {
        if (m_warehouse_detail_base.ContainsKey(_value.BD_LEVEL))
        {
            m_warehouse_detail_base[_value.BD_LEVEL] = _value;
        }
        else
        {
            m_warehouse_detail_base.Add(_value.BD_LEVEL, _value);
        }
    }

    /// <summary>
    /// Levels are not clamped. Any level without a row, including one above the highest level
    /// loaded, gives null.
    /// </summary>
    public WAREHOUSE_DETAIL GetData(int _building_lv)
    {
        if (m_warehouse_detail_base.ContainsKey(_building_lv))
        {		
            return m_warehouse_detail_base[_building_lv];
        }

        return null;
    }    
}
