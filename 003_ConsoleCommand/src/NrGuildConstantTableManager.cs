/*
 * Loads guild constants from a table into a dictionary keyed by index, each value kept as text.
 * GetInstance creates the single manager on first use. ParseRowData is called per row to fill the
 * dictionary, and GetValue reads an entry back as a float.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using ValtaNix;

public class NEWGUILD_CONSTANT : NrTableData
{
    public int CONSTANT_IDX;
    public string VALUE = string.Empty;

    public NEWGUILD_CONSTANT() { }

    public void Init()
    {
        CONSTANT_IDX = 0;
        VALUE = string.Empty;
    }

    /// <summary>
    /// Resets first so a row missing a column leaves the defaults 0 and empty rather than values
    /// from a previous use.
    /// </summary>
    public override void SetData(ValtaNix.NDataReader.Row tsRow)
    {
        Init();
        tsRow.GetColumn(0, out CONSTANT_IDX);
        tsRow.GetColumn(1, out VALUE);
    }
}

public class NEWGUILD_CONSTANT_Manager : NrTableBase
{
    Dictionary<int, NEWGUILD_CONSTANT> m_hashNewguildConst = new Dictionary<int, NEWGUILD_CONSTANT>();

    /// <summary>
    /// Created lazily by GetInstance with the fixed table path.
    /// </summary>
    static NEWGUILD_CONSTANT_Manager Instance = null;
    public static NEWGUILD_CONSTANT_Manager GetInstance()
    {
        if (Instance == null)
            Instance = new NEWGUILD_CONSTANT_Manager(CDefinePath.NEWGUILD_CONSTANT_PATH);
        return Instance;
    }

    private NEWGUILD_CONSTANT_Manager(String strFilePath)
        : base(strFilePath)
    {
        XMLTagName = "BATTLE_CONSTANT";
    }

    public NEWGUILD_CONSTANT GetInfo(int CONSTID)
    {
        if (m_hashNewguildConst.ContainsKey(CONSTID))
        {
            return m_hashNewguildConst[CONSTID];
        }

        return null;
    }

    public float GetValue(int Const)
    {
        float fRetVal = 0.0f;
        NEWGUILD_CONSTANT pInfo = GetInfo(Const);
        if (pInfo != null)
        {
            // Parses with the invariant culture, so "1.5" reads as 1.5 in any locale. Missing
            // indexes and unparsable text both give 0.
            float.TryParse(pInfo.VALUE, NumberStyles.Float, CultureInfo.InvariantCulture, out fRetVal);
        }
        return fRetVal;
    }

    public override void ParseRowData(ValtaNix.NDataReader.Row tsRow)
    {
        NEWGUILD_CONSTANT pConst = new NEWGUILD_CONSTANT();
        pConst.SetData(tsRow);

        // When indexes repeat, the first row is kept and later ones are dropped.
        if (false == m_hashNewguildConst.ContainsKey(pConst.CONSTANT_IDX))
        {
            m_hashNewguildConst.Add(pConst.CONSTANT_IDX, pConst);
        }
    }
}
