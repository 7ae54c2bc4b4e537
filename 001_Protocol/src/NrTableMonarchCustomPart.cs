/*
 * Loads custom part rows into a dictionary and answers lookups by body style, part type and code.
 * Keys are formed by joining the body style code, the part type name and the code. GetData builds
 * its key the same way GetUniqueKey does, so stored strings must equal CharDefine.GetBodyStyleCode
 * output and the enum's ToString name.
 */
using System.Collections.Generic;
using static ValtaNix.NDataReader;
using Protocol.Plugin.Define;

public class NrTableMonarchCustomPart : NrTableBase
{
    Dictionary<string, MonarchCustomPartTable> m_mapData = new Dictionary<string, MonarchCustomPartTable>();

    public NrTableMonarchCustomPart(string strFilePath) :
        base(strFilePath, false, DEFAULT_USE_VALDATEC_FROM_DBTABLE)
    {
        XMLTagName = "MonarchCustomPartTable";
    }

    public MonarchCustomPartTable GetData(eCHAR_BODYSTYLE eBodyStyle, Nr3DCharDef.ePartType ePartType, short ui16Code)
    {
        string strKey = CharDefine.GetBodyStyleCode(eBodyStyle) + ePartType.ToString() + ui16Code;
        if (!m_mapData.ContainsKey(strKey))
        {
            // An unknown combination yields null, so callers must check before use.
            return null;
        }
        return m_mapData[strKey];
    }

    public short GetCount(eCHAR_BODYSTYLE eBodyStyle, Nr3DCharDef.ePartType ePartType)
    {
        short ui16Count = 0;

        // Linear scan over all entries, counting rows that match body style and part type,
        // whatever their code.
        foreach (MonarchCustomPartTable data in m_mapData.Values)
        {
            if (CharDefine.GetBodyStyleCode(eBodyStyle) == data.strBodyStyle && ePartType.ToString() == data.strPartType)
            {
                ui16Count++;
            }
        }

        return ui16Count;
    }

    public override void ParseRowData(Row tsRow)
    {
        MonarchCustomPartTable kData = new MonarchCustomPartTable();
        kData.SetData(tsRow);

        // Only the first row for a key is kept; a later row with the same key is dropped without
        // any log.
        if (!m_mapData.ContainsKey(kData.GetUniqueKey()))
        {
            m_mapData.Add(kData.GetUniqueKey(), kData);
        }
    }
}
