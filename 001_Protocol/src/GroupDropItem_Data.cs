/*
 * Reads each row of the group drop table into a new GROUP_DROP_ITEMS record and passes it to the
 * shared drop-item manager. NrTableGroupDropItems.ParseRowData creates the record, SetData fills
 * it by column position, and the manager's SetValue files it under its GroupIDX.
 */
using System.Security.Cryptography;
using static ValtaNix.NDataReader;

public class GROUP_DROP_ITEMS : NrTableData
{
    public int GroupIDX;
    public long ItemUnique;
    public int ItemNum_Min;
    public int ItemNum_Max;
    public int IsShow;

    public GROUP_DROP_ITEMS()
    {
        Init();
    }

    public void Init()
    {
        GroupIDX = 0;
        ItemUnique = 0;
        IsShow = (int)ITEM_DROP_OPTION.NORMAL;
    }

    public override void SetData(Row tsRow)
    {
        Init();

        // Columns are read by position: 0 GroupIDX, 1 ItemUnique, 3 ItemNum_Min, 4 ItemNum_Max and
        // 6 IsShow. The bare icol++ steps skip columns 2 and 5, so adding or removing a table
        // column shifts every read after it.
        int icol = 0;
        tsRow.GetColumn(icol++, out GroupIDX);
        tsRow.GetColumn(icol++, out ItemUnique);
        icol++;
        tsRow.GetColumn(icol++, out ItemNum_Min);
        tsRow.GetColumn(icol++, out ItemNum_Max);
        icol++;
        tsRow.GetColumn(icol++, out IsShow);
    }
}

public class NrTableGroupDropItems : NrTableBase
{
    public NrTableGroupDropItems(string a_strFilePath)
        : base(a_strFilePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
    {
    }

    public override void ParseRowData(Row row)
    {
        GROUP_DROP_ITEMS data = new GROUP_DROP_ITEMS();
        data.SetData(row);

        NrTSingleton<NrTableGroupDropItems_Manager>.Instance.SetValue(data);
    }
}
