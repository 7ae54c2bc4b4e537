/*
 * Holds awakening records reachable three ways: by the awakened form's CharKind, by the base
 * hero's CharKind, and by position in load order. Set_Value fills all three together. A lookup by
 * awakened CharKind goes through the first map to the base CharKind and then to the record.
 * Grade-based lookups scan the list, so they return the first loaded record in a grade band.
 */
using UnityEngine;
using System.Collections.Generic;
using Protocol.Plugin;
using Protocol.Plugin.Define;

public class NrTableGeneral_AwakeningInfoManager : NrTSingleton<NrTableGeneral_AwakeningInfoManager>
{
    private Dictionary<int, int> GENERAL_AWAKENING_CHARKIND_DATA = new Dictionary<int, int>();           // key : 각성 참조 CharKind, data : 장수 참조 CharKind
    private Dictionary<int, GENERAL_AWAKENING_INFO> GENERAL_AWAKENING_DATA = new Dictionary<int, GENERAL_AWAKENING_INFO>();   // key : 장수 참조 CharKind
    private List<GENERAL_AWAKENING_INFO> GENERAL_AWAKENING_LIST = new List<GENERAL_AWAKENING_INFO>();

    // 생성자
    private NrTableGeneral_AwakeningInfoManager() { }

    public void Clear()
    {
        GENERAL_AWAKENING_CHARKIND_DATA.Clear();
        GENERAL_AWAKENING_DATA.Clear();
        GENERAL_AWAKENING_LIST.Clear();
    }

    public void Set_Value(GENERAL_AWAKENING_INFO a_cValue)
    {
        // A record whose awakening CharKind is already stored is ignored as a whole, so the first
        // one loaded wins.
        if (GENERAL_AWAKENING_CHARKIND_DATA.ContainsKey(a_cValue.awakening_CharKind) == false)
        {
            GENERAL_AWAKENING_CHARKIND_DATA.Add(a_cValue.awakening_CharKind, a_cValue.base_CharKind);
            GENERAL_AWAKENING_DATA.Add(a_cValue.base_CharKind, a_cValue);
            GENERAL_AWAKENING_LIST.Add(a_cValue);
        }
    }

    /// <summary>
    /// 원본 장수의 각성 데이터 조회 (장수 특성창)
    /// </summary>
    public GENERAL_AWAKENING_INFO GetDataByBase_CharKind(int base_charKind)
    {
        GENERAL_AWAKENING_INFO info = null;
        if (GENERAL_AWAKENING_DATA.ContainsKey(base_charKind) == true)
        {
            info = GENERAL_AWAKENING_DATA[base_charKind];
        }
        return info;
    }

    /// <summary>
    /// 각성 된 장수의 각성 데이터 조회
    /// </summary>
    public GENERAL_AWAKENING_INFO GetDataByAwakening_CharKind(int awakening_charKind)
    {
        // Two-step lookup: awakened CharKind to base CharKind, then base CharKind to the record;
        // returns null if either key is missing.
        GENERAL_AWAKENING_INFO info = null;
        if (GENERAL_AWAKENING_CHARKIND_DATA.ContainsKey(awakening_charKind) == true)
        {
            info = GetDataByBase_CharKind(GENERAL_AWAKENING_CHARKIND_DATA[awakening_charKind]);
        }
        return info;
    }

    public GENERAL_AWAKENING_INFO GetDataByIndex(int index)
    {
        // An index at or past the end gives null.
        if (GENERAL_AWAKENING_LIST.Count <= index)
            return null;

        return GENERAL_AWAKENING_LIST[index];
    }

    /// <summary>
    /// 어빌리티 키워드로 각성 데이터 조회 (장수 특성창)
    /// </summary>
    public GENERAL_AWAKENING_INFO GetMeterialInfo(eGeneralAbility ability)
    {
        // SILVER and GOLD select a record by grade band; NONE, BRONZE and any other value have no
        // record and give null.
        switch (ability)
        {
            case eGeneralAbility.SILVER:    return GetFirstSilverAwakeningInfo();
            case eGeneralAbility.GOLD:      return GetFirstGoldAwakeningInfo();
            case eGeneralAbility.NONE:
            case eGeneralAbility.BRONZE:
            default:                        return null;
        }
    }

    /// <summary>
    /// 전체 각성 데이터 갯수
    /// </summary>
    public int GetDataCount()
    {
        // Counts the base-CharKind map, which grows together with the list in Set_Value, so it
        // also matches the number of indices GetDataByIndex accepts.
        return GENERAL_AWAKENING_DATA.Count;
    }

    /// <summary>
    /// (장수 특성창)
    /// </summary>
    private GENERAL_AWAKENING_INFO GetFirstSilverAwakeningInfo()
    {
        for (int i = 0; i < GENERAL_AWAKENING_LIST.Count;i++ )
        {
            // Inclusive band from 11 to 20: a record with awakening_Grade 15 is returned here,
            // while 21 is left for the gold search.
            if (11 <= GENERAL_AWAKENING_LIST[i].awakening_Grade && GENERAL_AWAKENING_LIST[i].awakening_Grade <= 20)
            {
                return GENERAL_AWAKENING_LIST[i];
            }
        }
        return null;
    }

    /// <summary>
    /// (장수 특성창)
    /// </summary>
    private GENERAL_AWAKENING_INFO GetFirstGoldAwakeningInfo()
    {
        for (int i = 0; i < GENERAL_AWAKENING_LIST.Count; i++)
        {
            // Inclusive band from 21 to 30, scanned in load order like the silver search.
            if (21 <= GENERAL_AWAKENING_LIST[i].awakening_Grade && GENERAL_AWAKENING_LIST[i].awakening_Grade <= 30)
            {
                return GENERAL_AWAKENING_LIST[i];
            }
        }
        return null;
    }
}
