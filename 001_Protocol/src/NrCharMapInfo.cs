/*
 * Holds a character's map index, map type, section, battle map index and occupying guild; the
 * constructor runs Init, which replaces the field initializer values with zeros and -1.
 */
using Protocol.Plugin.Define;

public class NrCharMapInfo
{
    public short m_siMapIndex;
    public byte m_siMapType = 100;
    public byte m_siSectionID;
    public long m_occupied_guild_id;
    public string m_occupied_guild_name = string.Empty;
    public short m_iBattleMapIdx = -1;

    public NrCharMapInfo()
    {
        Init();
    }

    public void Init()
    {
        m_siMapType = 0;
        m_siMapIndex = 0;
        m_siSectionID = 0;
        m_iBattleMapIdx = -1;
        m_occupied_guild_id = -1;
        m_occupied_guild_name = string.Empty;

    }
}
