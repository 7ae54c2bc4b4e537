/*
 * Looks up world building records by World_building_kind and derives display data from them:
 * seasonal bundle names, a battle-info bundle, a TK2D flag, a texture name and a unit type. Every
 * accessor goes through GetData and returns a neutral value (an empty string, false or 0) when the
 * kind is not loaded. The table loader fills the dictionary through SetValue, and Clear empties
 * it.
 */
using System;
using Shared.Regulation;
using System.Collections.Generic;

public class NrTableWorldEnthrone_Manager : NrTSingleton<NrTableWorldEnthrone_Manager>
{
    private NrTableWorldEnthrone_Manager()
    {
    }

    public void Clear()
    {        
        m_WorldEnthrone.Clear();
    }

    public void SetValue(WORLD_ENTHRONE _value)
    {         
        // Dictionary.Add throws on a repeated World_building_kind, so kinds must be unique within
        // one load.
        m_WorldEnthrone.Add(_value.World_building_kind, _value);
    }

    public WORLD_ENTHRONE GetData(int _World_building_kind)
    {
        if (m_WorldEnthrone.ContainsKey(_World_building_kind))
        {
            return m_WorldEnthrone[_World_building_kind];
        }
        return null;
    }

    public string GetBundlePath(int _World_building_kind, int _season)
    {
        WORLD_ENTHRONE enthrone = GetData(_World_building_kind);
        if (null == enthrone)
        {
            return string.Empty;
        }

        switch (_season)
        {
            case 1: return enthrone.bundle_Spring;
            case 2: return enthrone.bundle_Summer;
            case 3: return enthrone.bundle_Autumn;
            case 4: return enthrone.bundle_Winter;
            default: return string.Empty;
        }
    }
    
    /// <summary>
    /// Catapult-type buildings use their Catapult bundle whatever the season. All other types fall
    /// back to the seasonal bundle from GetBundlePath, which looks the kind up a second time.
    /// </summary>
    public string GetBattleInfoBundlePath(int _World_building_kind, int _season)
    {
        WORLD_ENTHRONE enthrone = GetData(_World_building_kind);
        if (null == enthrone)
        {
            return string.Empty;
        }

        if (enthrone.Type == (int)SHARED_BUILDING_KIND.SHBD_KIND_CATAPULT)
        {
            return enthrone.Catapult;
        }

        return GetBundlePath(_World_building_kind, _season);
    }

    public bool IsTK2D(int _World_building_kind)
    {
        WORLD_ENTHRONE enthrone = GetData(_World_building_kind);
        if (null == enthrone)
        {
            return false;
        }

        // Only a stored value of exactly 1 counts as true; 0 or any other number gives false.
        return enthrone.TK2D == 1;
    }

    public string GetTextureName(int _World_building_kind)
    {
        WORLD_ENTHRONE enthrone = GetData(_World_building_kind);
        if (null == enthrone)
        {
            return string.Empty;
        }

        // The table value "0" is treated as having no texture and is returned as an empty string,
        // so callers only need to test for empty.
        if (enthrone.Texture_name == "0")
        {
            return string.Empty;
        }

        return enthrone.Texture_name;
    }

    public int GetUnitType(int _World_building_kind)
    {
        WORLD_ENTHRONE enthrone = GetData(_World_building_kind);
        if (null == enthrone)
        {
            return 0;
        }

        return enthrone.Type;
    }

    private Dictionary<int, WORLD_ENTHRONE> m_WorldEnthrone = new Dictionary<int, WORLD_ENTHRONE>();
}
