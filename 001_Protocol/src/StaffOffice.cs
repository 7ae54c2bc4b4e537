/// <summary>
/// Defines data shapes for staff office rows, with the same fields and column positions as the
/// soldier research ones. STAFF_OFFICE_KIND parses a kind row, and STAFF_OFFICE_DETAIL parses a
/// per-level row. StaffOfficeInfo is a plain display record holding text keys, an icon name, a
/// research index and a level. Each row class resets its fields in Init, which runs from the
/// constructor and again before SetData reads fixed column positions.
/// </summary>
public class StaffOfficeInfo
{    
    public int      LANG_TYPE = 0;
    public string   LANG_IDX = string.Empty;

    public int      LANG_TYPE_EXPLAIN = 0;
    public string   LANG_IDX_EXPLAIN = string.Empty;

    public string   ICON_NAME = string.Empty;

    public long     RESEARCH_IDX = 0;
    public int      RESEARCH_LEVEL = 0;

    public StaffOfficeInfo()
    {
    }
}

public class STAFF_OFFICE_KIND : NrTableData
{
    public long     RESEARCH_IDX = 0;

    public int      BUFF_FUNCTIONS = 0;

    public int      LANG_TYPE = 0;
    public string   LANG_IDX = string.Empty;

    public int      LANG_TYPE_EXPLAIN = 0;
    public string   LANG_IDX_EXPLAIN = string.Empty;

    public string   ICON_NAME = string.Empty;
    public int      ICON_INDEX = 0;

    public byte     TAB_IDX = 0;

    public int      SKILL_GRADE_DETAIL = 0;

    /// <summary>
    /// Up to eight numbers each, taken from one '+'-separated column; slots without a token keep 0.
    /// </summary>
    public int[]    RESEARCH_TREE_CONDITION1 = new int[8];
    public int[]    RESEARCH_TREE_CONDITION2 = new int[8];
    public int[]    RESEARCH_TREE_CONDITION3 = new int[8];

    public int      BUFF_FROM = 0;
    public string   TIER = string.Empty;

    public string   RESOURCE_ICON = string.Empty;

    public STAFF_OFFICE_KIND()
    {
        Init();
    }

    public void Init()
    {
        this.RESEARCH_IDX = 0;
        this.BUFF_FUNCTIONS = 0;
        this.LANG_TYPE = 0;
        this.LANG_IDX = string.Empty;
        this.LANG_TYPE_EXPLAIN = 0;
        this.LANG_IDX_EXPLAIN = string.Empty;
        this.ICON_NAME = string.Empty;
        this.ICON_INDEX = 0;
        this.TAB_IDX = 0;
        this.SKILL_GRADE_DETAIL = 0;

        this.BUFF_FROM = 0;

        this.TIER = string.Empty;

        this.RESOURCE_ICON = string.Empty;

        for (int i = 0; i < 8; ++i)
        {
            RESEARCH_TREE_CONDITION1[i] = 0;
            RESEARCH_TREE_CONDITION2[i] = 0;
            RESEARCH_TREE_CONDITION3[i] = 0;
        }
    }

    /// <summary>
    /// Columns 6, 16 and 17 are skipped; every other value comes from a fixed position.
    /// </summary>
    public override void SetData(ValtaNix.NDataReader.Row tsRow)
    {
        Init();

        int count = 0;
        string strValue = string.Empty;

        tsRow.GetColumn(0, out this.RESEARCH_IDX);
        tsRow.GetColumn(1, out this.BUFF_FUNCTIONS);

        tsRow.GetColumn(2, out this.LANG_TYPE);
        tsRow.GetColumn(3, out this.LANG_IDX);

        tsRow.GetColumn(4, out this.LANG_TYPE_EXPLAIN);
        tsRow.GetColumn(5, out this.LANG_IDX_EXPLAIN);

        tsRow.GetColumn(7, out this.ICON_NAME);
        tsRow.GetColumn(8, out this.ICON_INDEX);
        tsRow.GetColumn(9, out this.TAB_IDX);
        
        tsRow.GetColumn(10, out this.SKILL_GRADE_DETAIL);
        
        tsRow.GetColumn(11, out strValue);
		// At most eight tokens are parsed. Example: "7+2+9" fills the first three slots and the
		// other five stay 0.
		string[] split = strValue.Split('+');
        for (count = 0; count < 8; ++count)
        {
			// Ends the loop when fewer than eight tokens exist.
			if(split.Length == count)
				break;
			
			RESEARCH_TREE_CONDITION1[count] = int.Parse(split[count]);
        }
        
        tsRow.GetColumn(12, out strValue);
		split = strValue.Split('+');
        for (count = 0; count < 8; ++count)
        {
			if(split.Length == count)
				break;
			
			RESEARCH_TREE_CONDITION2[count] = int.Parse(split[count]);
        }
        
        tsRow.GetColumn(13, out strValue);
		split = strValue.Split('+');
        for (count = 0; count < 8; ++count)
        {
			if(split.Length == count)
				break;
			
			RESEARCH_TREE_CONDITION3[count] = int.Parse(split[count]);
        }

        tsRow.GetColumn(14, out this.BUFF_FROM);

        tsRow.GetColumn(15, out strValue);
        // Keeps the empty TIER from Init when the column is empty or "0".
        if (string.IsNullOrEmpty(strValue) == false && "0" != strValue)
        {
            this.TIER = strValue;
        }

        // Column 18, with the same empty-or-"0" rule.
        tsRow.GetColumn(18, out strValue);
        if (string.IsNullOrEmpty(strValue) == false && "0" != strValue)
        {
            this.RESOURCE_ICON = strValue;
        }
    }
}

public class STAFF_OFFICE_DETAIL : NrTableData
{
    public long     RESEARCH_IDX = 0;

    public long     BUFF_KIND = 0;

    public int      LEVEL = 0;
    public long     TIME = 0;

    /// <summary>
    /// Five item requirement slots; the unique and the count share an index.
    /// </summary>
    public long[]   NEED_ITEM_UNIQUE = new long[5];
    public int[]    NEED_ITEM_CNT = new int[5];

    public long     NEED_BUILDING_IDX = 0;
    public int      NEED_BUILDING_LEVEL = 0;

    /// <summary>
    /// Three prerequisite research slots, index and level paired by position.
    /// </summary>
    public long[]   NEED_RESEARCH_IDX = new long[3];
    public int[]    NEED_RESEARCH_LEVEL = new int[3];

    public int      POWER = 0;

    public STAFF_OFFICE_DETAIL()
    {
        Init();
    }

    public void Init()
    {
        int count = 0;

        this.RESEARCH_IDX = 0;
        this.BUFF_KIND = 0;
        this.LEVEL = 0;
        this.TIME = 0;

        for (count = 0; count < 5; ++count)
        {
            NEED_ITEM_UNIQUE[count] = 0;
            NEED_ITEM_CNT[count] = 0;
        }

        this.NEED_BUILDING_IDX = 0;
        this.NEED_BUILDING_LEVEL = 0;

        for (count = 0; count < 3; ++count)
        {
            NEED_RESEARCH_IDX[count] = 0;
            NEED_RESEARCH_LEVEL[count] = 0;
        }
    }

    /// <summary>
    /// Column 2 is never read.
    /// </summary>
    public override void SetData(ValtaNix.NDataReader.Row tsRow)
    {
        Init();

        int count = 0;

        tsRow.GetColumn(0, out this.RESEARCH_IDX);

        tsRow.GetColumn(1, out this.BUFF_KIND);

        tsRow.GetColumn(3, out this.LEVEL);
        tsRow.GetColumn(4, out this.TIME);

        for (count = 0; count < 5; ++count)
        {
            // Slot count reads the item unique from column 5+2*count and its count from the next
            // column, so slot 4 uses columns 13 and 14.
            tsRow.GetColumn(5 + 2 * count, out this.NEED_ITEM_UNIQUE[count]);
            tsRow.GetColumn(6 + 2 * count, out this.NEED_ITEM_CNT[count]);
        }

        tsRow.GetColumn(15, out this.NEED_BUILDING_IDX);
        tsRow.GetColumn(16, out this.NEED_BUILDING_LEVEL);

        for (count = 0; count < 3; ++count)
        {
            // Prerequisite pairs start at column 17, so slot 2 reads columns 21 and 22.
            tsRow.GetColumn(17 + 2 * count, out this.NEED_RESEARCH_IDX[count]);
            tsRow.GetColumn(18 + 2 * count, out this.NEED_RESEARCH_LEVEL[count]);
        }

        tsRow.GetColumn(23, out this.POWER);
    }
}
