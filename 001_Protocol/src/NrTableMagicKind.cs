/*
 * Loads magic-kind rows into NrTableGeneralMagicManager: NrTableMagicKind empties the kind
 * dictionary in its constructor and adds each parsed Magic_Data, keeping the first row per kind.
 */
using UnityEngine;

public class Magic_Data : NrTableData
{
    public int      MagicKind;
    public int      Lang_Type;
    public int      MagicType;    
    public int      Lang_Idx_MagicExplain;  
    public int      ICONINDEX;              
    public int      IsShow;
    public int      CharKind;
    public string   Lang_Idx = string.Empty;
    public string IconPath = string.Empty;

    public Magic_Data()
    {
        Init();
    }

    public void Init()
    {
        MagicKind = 0;
        Lang_Type = 0;
        Lang_Idx = string.Empty;
        MagicType = 0;
        IconPath = string.Empty;
        Lang_Idx_MagicExplain = 0;
        ICONINDEX = 0;
        IsShow = 0;
        CharKind = 0;
    }

    /// <summary>
    /// Reads only the first three columns: kind, text type and text index. MagicType, the icon
    /// fields, IsShow and CharKind keep their Init values.
    /// </summary>
    public override void SetData( ValtaNix.NDataReader.Row row )
    {
        Init();

        int index = 0;

        row.GetColumn(index++, out MagicKind);
        row.GetColumn(index++, out Lang_Type);
        row.GetColumn(index++, out Lang_Idx);
    }
}

public class NrTableMagicKind : NrTableBase
{
    public NrTableMagicKind(string a_strFilePath) : base(a_strFilePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
    {
        NrTSingleton<NrTableGeneralMagicManager>.Instance.Clear_MagicKindData();
    }

    public override void ParseRowData( ValtaNix.NDataReader.Row row )
    {
        Magic_Data a_Newbase = new Magic_Data();
        a_Newbase.SetData(row);

        NrTSingleton<NrTableGeneralMagicManager>.Instance.SetGeneralMagicKindBase(a_Newbase);
    }
}
