/*
 * Singleton lookup of battle-power rate rows keyed by Buff_function, filled by the table loader
 * through Add_Value and queried per function for its value and percent flag.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ItemBattlePowerRate_Manager : NrTSingleton<ItemBattlePowerRate_Manager>
{
    ItemBattlePowerRate_Manager() { }

    public void Clear() { m_ItemBattlePowerRate.Clear(); }
    public void Clear_Data() { m_ItemBattlePowerRate.Clear(); }

    public void Add_Value(Item_BattlePower_Rate _Data)
    {
        // The first row for a key wins, and later rows with the same Buff_function are ignored.
        if (false == m_ItemBattlePowerRate.ContainsKey(_Data.Buff_function))
        {
            m_ItemBattlePowerRate[_Data.Buff_function] = _Data;
        }
    }

    public bool Is_Percent(int _function)
    {
        // A Type of 1 means percent, and an unknown function counts as not percent.
        if (m_ItemBattlePowerRate.ContainsKey(_function))
            return m_ItemBattlePowerRate[_function].Type == 1 ? true : false;
        else
            return false;
    }

    public int GetBP_Value(int _function)
    {
        if (m_ItemBattlePowerRate.ContainsKey(_function))
            return m_ItemBattlePowerRate[_function].BP_Per_Value;
        else
            return 0;
    }

    Dictionary<int, Item_BattlePower_Rate> m_ItemBattlePowerRate = new Dictionary<int, Item_BattlePower_Rate>();
}
