/*
 * Reads community constants from a table into a dictionary keyed by constant index and returns
 * them as floats. The manager is a lazily created singleton; ParseRowData fills the dictionary,
 * GetInfo returns the raw row, and GetValue parses its text value.
 */
using System.Collections.Generic;
using UnityForms;
using Protocol;
using System.Globalization;

public class COMMUNITY_CONSTANT : NrTableData
{
    public int CONSTANT_IDX;
    public string VALUE = string.Empty;

    public void Init()
    {
        CONSTANT_IDX = 0;
        VALUE = string.Empty;
    }

    public override void SetData(ValtaNix.NDataReader.Row tsRow)
    {
        // Clears the fields first so the object holds only what this row supplies.
        this.Init();

        tsRow.GetColumn(0, out CONSTANT_IDX);
        // Column 1 is skipped; the value text is in column 2.
        tsRow.GetColumn(2, out VALUE);
    }
}

public class COMMUNITY_CONSTANT_Manager : NrTableBase
{
    private Dictionary<int,COMMUNITY_CONSTANT> m_hashCommunityConst = new Dictionary<int, COMMUNITY_CONSTANT>();

    private COMMUNITY_CONSTANT_Manager(string strFilePath)
        : base(strFilePath, false, DEFAULT_USE_VALDATEC_FROM_DBTABLE)
    {
        XMLTagName = "COMMUNITY_CONSTANT";
    }

    private static COMMUNITY_CONSTANT_Manager Instance = null;
    public static COMMUNITY_CONSTANT_Manager GetInstance()
    {
        if (Instance == null)
        {
            Instance = new COMMUNITY_CONSTANT_Manager(CDefinePath.COMMUNITY_CONSTANT_URL);
        }
        return Instance;
    }

    public COMMUNITY_CONSTANT GetInfo(int CONSTID)
    {
        if (m_hashCommunityConst.ContainsKey(CONSTID))
        {
            return m_hashCommunityConst[CONSTID];
        }
        return null;
    }

    public float GetValue(int Const)
    {
        // Stays 0 when the constant is missing.
        float constValue = 0;
        COMMUNITY_CONSTANT cconstItem = GetInfo(Const);
        if( cconstItem != null )
        {
            // Invariant culture makes "1.5" parse the same on every device locale; text that does
            // not parse leaves constValue at 0.
            float.TryParse(cconstItem.VALUE, NumberStyles.Float, CultureInfo.InvariantCulture, out constValue);
        }
        return constValue;
    }
    public override void ParseRowData(ValtaNix.NDataReader.Row tsRow)
    {
        COMMUNITY_CONSTANT row = new COMMUNITY_CONSTANT();
        row.SetData(tsRow);

        // The first row for an index wins; repeats are ignored.
        if (!m_hashCommunityConst.ContainsKey(row.CONSTANT_IDX))
        {
            m_hashCommunityConst.Add(row.CONSTANT_IDX, row);
        }
    }
}
