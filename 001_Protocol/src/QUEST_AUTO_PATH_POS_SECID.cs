using System;
using System.Collections.Generic;

/// <summary>
/// The auto-path points of one section, by character code; the first one added for a code wins.
/// </summary>
public class QUEST_AUTO_PATH_POS_SECID
{
    public Int16 i16SecUnique;
    private Dictionary<string, QUEST_AUTO_PATH_POS_CHARCODE> m_CharCodes = new Dictionary<string, QUEST_AUTO_PATH_POS_CHARCODE>();

    public void Add(QUEST_AUTO_PATH_POS_CHARCODE kData)
    {
        if (!m_CharCodes.ContainsKey(kData.strCharCode))
        {
            m_CharCodes.Add(kData.strCharCode, kData);
        }
    }

    public QUEST_AUTO_PATH_POS_CHARCODE GetData(string strCharCode)
    {
        QUEST_AUTO_PATH_POS_CHARCODE kData = null;
        if (strCharCode != null)
        {
            m_CharCodes.TryGetValue(strCharCode, out kData);
        }
        return kData;
    }
}
