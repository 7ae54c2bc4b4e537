/*
 * Loads the altar table. NrBaseAltar clears the NrTableAltar store when it is constructed, then
 * turns each data row into an NrDataAltar and appends it. Entries stay in row order and are
 * fetched by their 0-based position rather than by a key.
 */
using static ValtaNix.NDataReader;
using System.Collections.Generic;

/// <summary>
/// 제단 테이블 데이터
/// </summary>
public class NrDataAltar : NrTableData
{
    public int[] addResource = new int[5];
    public int NeedGold;
    public int[] viewResource = new int[5];
    public NrDataAltar()
    {
        Init();
    }

    public void Init()
    {
        // addResource and viewResource both hold 5 entries, so one loop over addResource.Length
        // resets both.
        for (int i = 0; i < addResource.Length; ++i)
        {
            addResource[i] = 0;
            viewResource[i] = 0;
        }
        NeedGold = 0;
    }

    public override void SetData(Row row)
    {
        // Column 0 is skipped; addResource fills from columns 1–5, NeedGold is column 6 and
        // viewResource takes columns 7–11.
        var iIndex = 0;
        ++iIndex;
        row.GetColumn(iIndex++, out addResource[0]);
        row.GetColumn(iIndex++, out addResource[1]);
        row.GetColumn(iIndex++, out addResource[2]);
        row.GetColumn(iIndex++, out addResource[3]);
        row.GetColumn(iIndex++, out addResource[4]);
        row.GetColumn(iIndex++, out NeedGold);
        row.GetColumn(iIndex++, out viewResource[0]);
        row.GetColumn(iIndex++, out viewResource[1]);
        row.GetColumn(iIndex++, out viewResource[2]);
        row.GetColumn(iIndex++, out viewResource[3]);
        row.GetColumn(iIndex++, out viewResource[4]);
    }
}

public class NrBaseAltar : NrTableBase
{
    public NrBaseAltar(string filePath) : base(filePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
    {
        NrTSingleton<NrTableAltar>.Instance.Clear();
    }

    public override void ParseRowData(Row row)
    {
        var baseData = new NrDataAltar();
        baseData.SetData(row);

        NrTSingleton<NrTableAltar>.Instance.AddBaseData(baseData);
    }
}

/// <summary>
/// 제단 테이블 데이터
/// </summary>
public class NrTableAltar : NrTSingleton<NrTableAltar>
{
    private List<NrDataAltar> tableData;
    private NrTableAltar()
    {
        tableData = new List<NrDataAltar>();
    }

    public void Clear()
    {
        tableData.Clear();
    }

    public void AddBaseData(NrDataAltar baseData)
    {
        if (baseData == null)
        {
            return;
        }

        tableData.Add(baseData);
    }

    /// <summary>
    /// num is the 0-based load order, so 0 gives the first row read; a negative num, or one at or
    /// past Count, returns null instead of throwing.
    /// </summary>
    public NrDataAltar GetData(int num)
    {
        if (0 > num || tableData.Count <= num)
        {
            return null;
        }

        return tableData[num];
    }
}
