using System;
using System.Collections.Generic;

/// <summary>
/// The auto-path points of one dungeon (map), by section; the first one added for a section wins.
/// </summary>
public class QUEST_AUTO_PATH_POS
{
    public Int16 i16DunUnique;
    private Dictionary<short, QUEST_AUTO_PATH_POS_SECID> m_Sections = new Dictionary<short, QUEST_AUTO_PATH_POS_SECID>();

    public void Add(QUEST_AUTO_PATH_POS_SECID kData)
    {
        if (!m_Sections.ContainsKey(kData.i16SecUnique))
        {
            m_Sections.Add(kData.i16SecUnique, kData);
        }
    }

    public QUEST_AUTO_PATH_POS_SECID GetData(short i16SecUnique)
    {
        QUEST_AUTO_PATH_POS_SECID kData = null;
        m_Sections.TryGetValue(i16SecUnique, out kData);
        return kData;
    }
}
