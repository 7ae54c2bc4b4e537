/*
 * Loads magic detail rows into the detail list of NrTableGeneralMagicManager. NrTableMagicDetail
 * empties that list in its constructor, and each row then becomes a Magic_Detail_Data. Its five
 * parameter types are text codes, turned into bytes through the manager's code table, which
 * SetParaDataCode fills when the manager is built. The manager also keeps Magic_Data rows per kind
 * for NrTableMagicKind.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class Magic_Detail_Data : NrTableData
{
    public int MagicKind;
    public int MagicLevel;
    public int ParamType0;
    public int ParamValue0;
    public int ParamType1;
    public int ParamValue1;
    public int ParamType2;
    public int ParamValue2;
    public int ParamType3;
    public int ParamValue3;
    public int ParamType4;
    public int ParamValue4;
    /// <summary>
    /// SetData does not read the Need fields, NeedMagicCnt or GeneralGrade, so they stay 0 from
    /// Init.
    /// </summary>
    public int NeedType0;
    public int NeedValue0;
    public int NeedType1;
    public int NeedValue1;
    public int NeedType2;
    public int NeedValue2;
    public int NeedMagicCnt;
    public int GeneralGrade;

    public Magic_Detail_Data()
    {
        Init();
    }

    public void Init()
    {
        MagicKind = 0;
        MagicLevel = 0;
        ParamType0 = 0;
        ParamValue0 = 0;
        ParamType1 = 0;
        ParamValue1 = 0;
        ParamType2 = 0;
        ParamValue2 = 0;
        ParamType3 = 0;
        ParamValue3 = 0;
        ParamType4 = 0;
        ParamValue4 = 0;
        NeedType0 = 0;
        NeedValue0 = 0;
        NeedType1 = 0;
        NeedValue1 = 0;
        NeedType2 = 0;
        NeedValue2 = 0;
        NeedMagicCnt = 0;
        GeneralGrade = 0;
    }

    /// <summary>
    /// Reads 12 columns: kind, level, then five pairs of type code and value.
    /// </summary>
    public override void SetData(ValtaNix.NDataReader.Row row)
    {
        Init();

        string paratype = string.Empty;
        int index = 0;

        row.GetColumn(index++, out MagicKind);
        row.GetColumn(index++, out MagicLevel);

        row.GetColumn(index++, out paratype);
        // Looks the code text up in the manager's table; for example, "HOME_GIJOO" gives 2.
        ParamType0 = NrTSingleton<NrTableGeneralMagicManager>.Instance.GetGeneralMagicType(paratype);
        row.GetColumn(index++, out ParamValue0);
        row.GetColumn(index++, out paratype);
        ParamType1 = NrTSingleton<NrTableGeneralMagicManager>.Instance.GetGeneralMagicType(paratype);
        row.GetColumn(index++, out ParamValue1);
        row.GetColumn(index++, out paratype);
        ParamType2 = NrTSingleton<NrTableGeneralMagicManager>.Instance.GetGeneralMagicType(paratype);
        row.GetColumn(index++, out ParamValue2);
        row.GetColumn(index++, out paratype);
        ParamType3 = NrTSingleton<NrTableGeneralMagicManager>.Instance.GetGeneralMagicType(paratype);
        row.GetColumn(index++, out ParamValue3);
        row.GetColumn(index++, out paratype);
        ParamType4 = NrTSingleton<NrTableGeneralMagicManager>.Instance.GetGeneralMagicType(paratype);
        row.GetColumn(index++, out ParamValue4);

    }
}

public class NrTableMagicDetail : NrTableBase
{
    public NrTableMagicDetail(string a_strFilePath) : base(a_strFilePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
    {
        // Runs after the NrTableBase constructor, because C# runs constructor bodies base first,
        // and empties the shared detail list.
        NrTSingleton<NrTableGeneralMagicManager>.Instance.Clear_MagicDetailData();
    }

    public override void ParseRowData(ValtaNix.NDataReader.Row row)
    {
        Magic_Detail_Data a_Newbase = new Magic_Detail_Data();
        a_Newbase.SetData(row);

        NrTSingleton<NrTableGeneralMagicManager>.Instance.SetGeneralMagicDetailBase(a_Newbase);
    }
}



public class NrTableGeneralMagicManager : NrTSingleton<NrTableGeneralMagicManager>
{
    /// <summary>
    /// One Magic_Data per MagicKind; SetGeneralMagicKindBase keeps the first row seen for a kind.
    /// </summary>
    Dictionary <int, Magic_Data>	m_MagicKindList;
    /// <summary>
    /// Detail rows in the order they were added, with no key, so several rows of one kind sit side
    /// by side.
    /// </summary>
    List<Magic_Detail_Data>	        m_MagicDetailList;
    /// <summary>
    /// Maps parameter code text to a byte value; SetParaDataCode fills it.
    /// </summary>
    NkValueParse<byte> m_MagicType;

    private NrTableGeneralMagicManager()
    {
        m_MagicKindList = new Dictionary<int, Magic_Data>();
        m_MagicDetailList = new List<Magic_Detail_Data>();
        m_MagicType = new NkValueParse<byte>();

        // Filled in the constructor so the codes are in place before any detail row calls
        // GetGeneralMagicType.
        SetParaDataCode();
    }

    public void SetParaDataCode()
    {
        // Thirteen codes map to the values 1 through 13.
        m_MagicType.InsertCodeValue("HOME_YOOJOO", 1);
        m_MagicType.InsertCodeValue("HOME_GIJOO", 2);
        m_MagicType.InsertCodeValue("HOME_BYUNGJOO", 3);
        m_MagicType.InsertCodeValue("HOME_CHUNGJOO", 4);
        m_MagicType.InsertCodeValue("HOME_YEONJOO", 5);
        m_MagicType.InsertCodeValue("HOME_SEOJOO", 6);
        m_MagicType.InsertCodeValue("HOME_YEJOO", 7);
        m_MagicType.InsertCodeValue("HOME_ONGJOO", 8);   
        m_MagicType.InsertCodeValue("HOME_RYANGJOO", 9);         
        m_MagicType.InsertCodeValue("HOME_YANGJOO", 10);         
        m_MagicType.InsertCodeValue("HOME_HYUNGJOO", 11);         
        m_MagicType.InsertCodeValue("HOME_GYOJOO", 12);         
        m_MagicType.InsertCodeValue("HOME_IKJOO", 13);
    }	

    public byte	GetGeneralMagicType( string dataCode )
    {
        return m_MagicType.GetValue( dataCode );
    }	

    public void Clear_MagicKindData()
	{
        m_MagicKindList.Clear();
    }

    public void Clear_MagicDetailData()
    {
        m_MagicDetailList.Clear();
    }	  

    public void SetGeneralMagicKindBase( Magic_Data baseData )
    { 		
	    // A later row with a MagicKind already present is dropped without notice.
	    if(m_MagicKindList.ContainsKey(baseData.MagicKind) == false)
            m_MagicKindList.Add( baseData.MagicKind, baseData);
    }

    public void SetGeneralMagicDetailBase( Magic_Detail_Data baseData )
    {
        // Null rows are ignored, and Contains keeps the same object from being listed twice.
        if (baseData == null)
            return;

        if (!m_MagicDetailList.Contains(baseData))
            m_MagicDetailList.Add(baseData);
    }
}
