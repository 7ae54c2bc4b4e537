/*
 * Loads battle constants as index and text pairs and serves them as floats. The loader itself is
 * the store: BATTLE_CONSTANT_Manager is created once through GetInstance with a fixed path and
 * keeps each row in its own dictionary. GetValue parses the text on every call.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;


public class BATTLE_CONSTANT : NrTableData
{
    public int CONSTANT_IDX;
    public string VALUE = string.Empty;

    public BATTLE_CONSTANT()
    {
    }

    public void Init()
    {
        CONSTANT_IDX = 0;
        VALUE = string.Empty;
    }

    public override void SetData(ValtaNix.NDataReader.Row tsRow)
    {
        Init();

        // Column 0 is the index and column 1 is the raw text value, which is stored unparsed.
        tsRow.GetColumn(0, out CONSTANT_IDX);
        tsRow.GetColumn(1, out VALUE);
    }
};

public class BATTLE_CONSTANT_Manager : NrTableBase
{
    Dictionary<int, BATTLE_CONSTANT> m_hashBattleConst = new Dictionary<int, BATTLE_CONSTANT>();

    BATTLE_CONSTANT_Manager(string strFilePath) : base(strFilePath, false, DEFAULT_USE_VALDATEC_FROM_DBTABLE)
    {
        XMLTagName = "BATTLE_CONSTANT";
    }


    private static BATTLE_CONSTANT_Manager Instance = null;

    public static BATTLE_CONSTANT_Manager GetInstance()
    {
        if (Instance == null)
        {
            Instance = new BATTLE_CONSTANT_Manager(CDefinePath.BATTLE_CONSTANT_URL);
        }

        return Instance;
    }

    public BATTLE_CONSTANT GetInfo(int CONSTID)
    {
        if (m_hashBattleConst.ContainsKey(CONSTID))
            return m_hashBattleConst[CONSTID];

        return null;
    }

    public float GetValue(int Const)
    {
        float fValue = 0.0f;

        BATTLE_CONSTANT TableData = GetInfo(Const);
        if (TableData != null)
        {
            // Parsing uses the invariant culture, so "1.5" gives 1.5 while "1,5" fails. A failed
            // parse or a missing constant leaves the result at 0.
            float.TryParse(TableData.VALUE, NumberStyles.Float, CultureInfo.InvariantCulture, out fValue);
        }

        return fValue;
    }

    public override void ParseRowData(ValtaNix.NDataReader.Row tsRow)
    {
        BATTLE_CONSTANT Constant = new BATTLE_CONSTANT();

        Constant.SetData(tsRow);


        // A repeated CONSTANT_IDX keeps the first row.
        if (!m_hashBattleConst.ContainsKey(Constant.CONSTANT_IDX))
        {
            m_hashBattleConst.Add(Constant.CONSTANT_IDX, Constant);
        }

    }
}
