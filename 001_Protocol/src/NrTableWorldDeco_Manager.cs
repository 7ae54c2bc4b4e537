/*
 * Indexes world decoration records by DecoUnique and maps a season number to that decoration's
 * asset bundle name.
 */
using System.Collections.Generic;

public class NrTableWorldDeco_Manager : NrTSingleton<NrTableWorldDeco_Manager>
{
    private Dictionary<long, WORLD_DECO> m_WorldDeco = new Dictionary<long, WORLD_DECO>();

    private NrTableWorldDeco_Manager()
    {
    }

    public void Clear()
    {
        m_WorldDeco.Clear();
    }

    public void SetValue(WORLD_DECO _value)
    {
        // Dictionary.Add throws on a repeated DecoUnique, so reloading the table without calling
        // Clear first would throw on the first row. The int unique widens to the long key.
        m_WorldDeco.Add(_value.DecoUnique, _value);
    }

    public WORLD_DECO GetData(long _deco_unique)
    {
        if (m_WorldDeco.ContainsKey(_deco_unique))
        {
            return m_WorldDeco[_deco_unique];
        }
        return null;
    }

    public string GetBundlePath(long _deco_unique, int _season)
    {
        WORLD_DECO deco = GetData(_deco_unique);
        if (null == deco)
        {
            return string.Empty;
        }

        // Seasons 1 to 4 select spring, summer, autumn and winter; for example, season 3 returns
        // bundle_Autumn. Any other season, or an unknown unique, gives an empty string.
        switch (_season)
        {
            case 1: return deco.bundle_Spring;
            case 2: return deco.bundle_Summer;
            case 3: return deco.bundle_Autumn;
            case 4: return deco.bundle_Winter;
            default: return string.Empty;
        }
    }
}
