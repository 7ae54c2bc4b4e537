/*
 * Stores weapon effect entries keyed by EFFECT_IDX and resolves an effect name from an item rank
 * and a weapon type. One lazily created instance is reached through Get_Instance and filled by
 * AddData. GetWeaponGeneralEffect adjusts the rank by character level, then delegates to
 * GetWeaponEffect.
 */
using System.Collections.Generic;

public class Weapon_EffectManager
{
    private Dictionary<int, Weapon_EffectData> m_maCollection;

    

    public Weapon_EffectManager()
    {
        m_maCollection = new Dictionary<int, Weapon_EffectData>();
    }
    private static Weapon_EffectManager s_cInstance = null;
    public static Weapon_EffectManager Get_Instance()
    {
        if (s_cInstance == null)
        {
            s_cInstance = new Weapon_EffectManager();
        }

        return s_cInstance;
    }

    public Dictionary<int, Weapon_EffectData> Get_Collection()
    {
        return m_maCollection;
    }

    public Weapon_EffectData Get_Value(int idx)
    {
        if (m_maCollection.ContainsKey(idx) == true)
        {
            return m_maCollection[idx];
        }

        return null;
    }

    public int Get_Count()
    {
        return m_maCollection.Count;
    }

    public void AddData(Weapon_EffectData data)
    {
        // The first entry for an EFFECT_IDX is kept, and later duplicates are dropped silently
        // instead of throwing.
        if(!m_maCollection.ContainsKey(data.EFFECT_IDX))
        {
            m_maCollection.Add(data.EFFECT_IDX, data);
        }        
    }

    public string GetWeaponEffect(byte rank, byte weapontype)
    {
        // Returns the first entry whose inclusive rank range covers rank and whose weapon type
        // matches. If several entries overlap, which one wins depends on dictionary enumeration
        // order. No match gives an empty string.
        foreach (Weapon_EffectData value in m_maCollection.Values)
        {
            if (value.ITEMRANK_MIN <= rank && value.ITEMRANK_MAX >= rank && value.WEAPONTYPE == weapontype)
            {
                return value.WEAPON_EFFECT;
            }
        }
        return string.Empty;
    }
    public string GetWeaponGeneralEffect(int level, byte rank, byte weapontype)
    {
        string result = string.Empty;
        if (level <= 10)
        {
            result = GetWeaponEffect(rank, weapontype);
        }
        else
        {
            // Above level 10, the rank used is 10 minus the gap between level and rank, floored at
            // 0. Level 15 with rank 8 gives 10 - 7 = 3, and level 30 with rank 5 gives -15,
            // clamped to 0. Because level is at least 11 here, the result is at most rank - 1, so
            // the byte cast cannot wrap.
            int level_diff = 10 - (level - rank);
            if (level_diff < 0)
            {
                level_diff = 0;
            }
            result = GetWeaponEffect((byte)level_diff, weapontype);
        }
        return result;
    }
}
