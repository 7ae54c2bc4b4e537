/*
 * Loads classification rows into NrTableClassification, keyed by id, and answers whether a value
 * is listed for a given eClassification. NrBaseClassification clears the store when it is
 * constructed, then parses each row and adds it; the first row for an id is kept and later ones
 * are ignored. IsInValue reads the param list of the row whose id equals the enum's integer value.
 */
using System.Collections.Generic;
using static ValtaNix.NDataReader;
using Protocol.Plugin.Define;

/// <summary>
/// 차단 데이터
/// </summary>
public class NrDataClassification : NrTableData
{
    public int id;
    public List<int> param = new List<int>();
    public int type;
    public NrDataClassification()
    {
        Init();
    }

    public void Init()
    {
        id = 0;
        type = 0;
        param.Clear();
    }

    public override void SetData(Row row)
    {
        // Reads id from column 0, skips column 1, takes type from column 2 and a ';'-separated
        // list from column 3.
        var iIndex = 0;
        row.GetColumn(iIndex++, out id);
        ++iIndex;
        row.GetColumn(iIndex++, out type);
        string strTmp;
        row.GetColumn(iIndex++, out strTmp);
        SetParamData(strTmp);
    }

    private void SetParamData(string strTmp)
    {
        // Each part goes through int.Parse, so "1;5;9" gives [1, 5, 9], while a part that is not
        // an integer, such as an empty one, throws a FormatException.
        var filter = strTmp.Split(';');

        for (int i = 0; i < filter.Length; ++i)
        {
            param.Add(int.Parse(filter[i]));
        }
    }
}

public class NrBaseClassification : NrTableBase
{
    public NrBaseClassification(string filePath) : base(filePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
    {
        NrTSingleton<NrTableClassification>.Instance.Clear();
    }

    public override void ParseRowData(Row row)
    {
        var baseData = new NrDataClassification();
        baseData.SetData(row);

        NrTSingleton<NrTableClassification>.Instance.AddBaseData(baseData);
    }
}

/// <summary>
/// 차단 테이블 데이터
/// </summary>
public class NrTableClassification : NrTSingleton<NrTableClassification>
{
    private Dictionary<int, NrDataClassification> tableData;
    private NrTableClassification()
    {
        tableData = new Dictionary<int, NrDataClassification>();
    }

    public void Clear()
    {
        tableData.Clear();
    }

    public void AddBaseData(NrDataClassification baseData)
    {
        if (baseData == null)
        {
            return;
        }

        if (tableData.ContainsKey(baseData.id))
        {
            return;
        }
        tableData.Add(baseData.id, baseData);
    }

    public NrDataClassification GetData(int id)
    {
        if (tableData.ContainsKey(id))
        {
            return tableData[id];
        }

        return null;
    }

    public bool IsInValue(eClassification type, int value)
    {
        if (!tableData.ContainsKey((int)type))
        {
            return false;
        }

        var data = tableData[(int)type];
        for (int i = 0; i < data.param.Count; ++i)
        {
            // A 0 entry matches any value: with param [0] every value returns true, with [3, 7]
            // only 3 or 7 do, and an id with no row returns false.
            if (data.param[i] == 0 || data.param[i] == value)
            {
                return true;
            }
        }
        return false;
    }
}
