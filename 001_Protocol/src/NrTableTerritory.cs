
/*
 * Loads the territory cell and building-kind tables row by row. Each loader sets the tag name for
 * its table, builds a new record for every row, lets the record fill itself from the row's columns
 * in a fixed order, and passes it to the Territory_Total_Manager singleton. Building_Kind also
 * looks up its display name and description text through TableText while the row is parsed, so
 * those strings reflect whatever the text table holds at load time.
 */
using ValtaNix;

public class NrTable_Territory_Cell : NrTableBase
{
    public NrTable_Territory_Cell(string a_strFilePath) :
        base(a_strFilePath, false, DEFAULT_USE_VALDATEC_FROM_DBTABLE)
    {
        XMLTagName = "Territory/territory_cell";
    }

    /// <summary>
    /// Called once per row. Because each call creates a new Territory_Cell, every stored entry is
    /// its own object.
    /// </summary>
    public override void ParseRowData(ValtaNix.NDataReader.Row a_cDateReader)
    {
        Territory_Cell cInfo = new Territory_Cell();
        cInfo.SetData(a_cDateReader);

        Territory_Total_Manager.Get_Instance().Add_Territory_Cell_Value(cInfo);
    }
}

public class Territory_Cell : NrTableData
{
    public int m_i32Cell_Index;
    public int m_i32Cell_X;
    public int m_i32Cell_Y;
    public short m_i16Cell_Type;

    public int m_i32Size_X;
	public int m_i32Size_Y;

    public int m_i32Limint_LV;

	public Territory_Cell() {

	}

	public override void SetData(ValtaNix.NDataReader.Row tsRow)
	{
		// Each read uses the current index and then advances it, so the fields map to columns 0
		// through 6 in the order written here. Adding, removing or moving a read shifts every
		// later field onto the wrong column.
		int i32Column = 0;

		tsRow.GetColumn(i32Column++, out m_i32Cell_Index);
        tsRow.GetColumn(i32Column++, out m_i32Cell_X);
        tsRow.GetColumn(i32Column++, out m_i32Cell_Y);
        tsRow.GetColumn(i32Column++, out m_i16Cell_Type);


        tsRow.GetColumn(i32Column++, out m_i32Size_X);
        tsRow.GetColumn(i32Column++, out m_i32Size_Y);

        tsRow.GetColumn(i32Column++, out m_i32Limint_LV);
	}
};

public class NrTable_Building_Kind : NrTableBase
{
    public NrTable_Building_Kind(string a_strFilePath) :
        base(a_strFilePath, false, DEFAULT_USE_VALDATEC_FROM_DBTABLE)
    {
        XMLTagName = "Territory/building_kind";
    }

    public override void ParseRowData(ValtaNix.NDataReader.Row a_cDateReader)
    {
        Building_Kind cInfo = new Building_Kind();
        cInfo.SetData(a_cDateReader);

        Territory_Total_Manager.Get_Instance().Add_Building_Kind_Value(cInfo);
    }
}

public class Building_Kind : NrTableData
{
    public int m_i32Index;

    public int m_nLangType;

    public string m_strLangIndex = string.Empty;

    /// <summary>
    /// 건물이름
    /// </summary>
    public string m_strBuilding_Name = string.Empty;
    public short m_i16Func_Type;

    public int m_nCell_Type;

    public int m_nExplain_LangType;
    public string m_strExplain_LangIndex = string.Empty;
    public string m_strExplain_Text = string.Empty;

    /// <summary>
    /// SetData fills these slots out of order. Slots 0 and 1 come from columns 9 and 10, and slots
    /// 2 and 3 come from columns 13 and 14, after the IsGeneralSet and IsDelete columns.
    /// </summary>
    public short[] m_i16NeedState = new short[4] { 0, 0, 0, 0 };

    public short m_i16IsGeneralSet;
    public short m_i16IsDelete;

	public Building_Kind() {

	}

	public override void SetData(ValtaNix.NDataReader.Row tsRow)
	{
		int i32Column = 0;

		tsRow.GetColumn(i32Column++, out m_i32Index);

		tsRow.GetColumn(i32Column++, out m_nLangType);

		tsRow.GetColumn(i32Column++, out m_strLangIndex);


		// The name is resolved from the text table right away, using the type and key just read
		// from columns 1 and 2.
		m_strBuilding_Name = NrTSingleton<TableText>.Instance.GetText(m_nLangType, m_strLangIndex);

        // Columns 3 and 4 are skipped unread, so Func_Type comes from column 5.
        i32Column++;
        i32Column++;

        tsRow.GetColumn(i32Column++, out m_i16Func_Type);

        tsRow.GetColumn(i32Column++, out m_nCell_Type);

        tsRow.GetColumn(i32Column++, out m_nExplain_LangType);
        tsRow.GetColumn(i32Column++, out m_strExplain_LangIndex);

        m_strExplain_Text = NrTSingleton<TableText>.Instance.GetText(m_nExplain_LangType, m_strExplain_LangIndex);

        tsRow.GetColumn(i32Column++, out m_i16NeedState[0]);
        tsRow.GetColumn(i32Column++, out m_i16NeedState[1]);

        tsRow.GetColumn(i32Column++, out m_i16IsGeneralSet);
        tsRow.GetColumn(i32Column++, out m_i16IsDelete);
        tsRow.GetColumn(i32Column++, out m_i16NeedState[2]);
        tsRow.GetColumn(i32Column++, out m_i16NeedState[3]);

    }
};

public class NrTable_Building_Detail : NrTableBase
{
    public NrTable_Building_Detail(string a_strFilePath) :
        base(a_strFilePath, false, DEFAULT_USE_VALDATEC_FROM_DBTABLE)
    {
        XMLTagName = "Territory/building_detail";
    }

    /// <summary>
    /// Follows the same per-row pattern as the other loaders and hands the finished record to
    /// Add_Building_Detail_Value.
    /// </summary>
    public override void ParseRowData(ValtaNix.NDataReader.Row a_cDateReader)
    {
        Building_Detail cInfo = new Building_Detail();
        cInfo.SetData(a_cDateReader);

        Territory_Total_Manager.Get_Instance().Add_Building_Detail_Value(cInfo);
    }
}
