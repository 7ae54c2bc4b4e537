/*
 * Turns a hero's stat value into a rate from a table by finding the band the value falls in. Three
 * lists of rows are filled by the table loaders for the base-stat, combined-stat and forge tables.
 * Each loader clears only its own list in its constructor, then appends one row per table row
 * through the matching Set_ method. Rows stay in load order. Each lookup treats a row's stat
 * column as the inclusive lower bound of a band that ends where the next row's value begins, and
 * the last row covers everything above. The lookups therefore assume each table is loaded sorted
 * ascending by the column being queried.
 */
using System.Collections.Generic;
using static ValtaNix.NDataReader;
using Protocol.Plugin;
using Protocol.Plugin.Define;
using UnityEngine;

public class GeneralStatValueManger : NrTSingleton<GeneralStatValueManger>
{
    /// <summary>
    /// Base-stat bands: each row holds lower bounds for STR, CMD, INT and POL, and the rate for
    /// each in ResourceSale1 to ResourceSale4, in that column order.
    /// </summary>
    List<General_Stat_Value_Data> m_StatValueData = new List<General_Stat_Value_Data>();
    /// <summary>
    /// Bands for the combined stats CMD_STR, CMD_INT and INT_POL, paired with ResourceSale1 to
    /// ResourceSale3.
    /// </summary>
    List<General_AddStat_Value_Data> m_AddStatValueData = new List<General_AddStat_Value_Data>();
    /// <summary>
    /// Bands of POL values mapped to ForgeAddRate.
    /// </summary>
    List<Forge_General_Stat_Value_Data> m_ForgeStatValueData = new List<Forge_General_Stat_Value_Data>();

    private GeneralStatValueManger() { }

    /// <summary>
    /// Empties all three lists at once; each loader calls only its own Clear_ method, so reloading
    /// one table leaves the other two intact.
    /// </summary>
    public void Clear()
    {
        Clear_StatDataValue();
        Clear_AddStatDataValue();
        Clear_ForgeStatDataValue();
    }

    public void Clear_StatDataValue()
    {
        m_StatValueData.Clear();
    }

    public void Clear_AddStatDataValue()
    {
        m_AddStatValueData.Clear();
    }

    public void Clear_ForgeStatDataValue()
    {
        m_ForgeStatValueData.Clear();
    }

    /// <summary>
    /// Null rows are dropped; other rows are appended with no sorting or duplicate check, so file
    /// order decides the band order used by Get_StatResourceRate.
    /// </summary>
    public void Set_StatDataValue(General_Stat_Value_Data _pData)
    {
        if (_pData == null)
            return;

        m_StatValueData.Add(_pData);
    }

    public void Set_AddStatDataValue(General_AddStat_Value_Data _pData)
    {
        if (_pData == null)
            return;

        m_AddStatValueData.Add(_pData);
    }

    public void Set_AddForgeStatDataValue(Forge_General_Stat_Value_Data _pData)
    {
        if (_pData == null)
            return;

        m_ForgeStatValueData.Add(_pData);
    }

    /// <summary>
    /// Reads only row 0, so at least one row must be loaded first; indexing the empty list throws
    /// ArgumentOutOfRangeException. A stat outside the four cases returns 0.
    /// </summary>
    public int Get_FirstStatValue(eGeneralStatType stat)
    {
        int temp = 0;

        switch (stat)
        {
            case eGeneralStatType.CMD:
                temp = m_StatValueData[0].CMD;
                break;
            case eGeneralStatType.STR:
                temp = m_StatValueData[0].STR;
                break;
            case eGeneralStatType.INT:
                temp = m_StatValueData[0].INT;
                break;
            case eGeneralStatType.POL:
                temp = m_StatValueData[0].POL;
                break;
        }

        return temp;
    }

    /// <summary>
    /// Maps a stat value to the rate of its band. Example with CMD rows at 10, 20 and 30: 5 is
    /// below the first bound and returns 0. For 25, the test 10 &lt;= 25 &lt; 20 fails at i = 0,
    /// and 20 &lt;= 25 &lt; 30 matches at i = 1, so that row's ResourceSale2 is returned. 40
    /// reaches the last row and gets its rate.
    /// </summary>
    public int Get_StatResourceRate(eGeneralStatType Stat, int StatValue)
    {
        int temp = 0;

        // 해당 스탯값이 리스트에서 가장 처음 나오는 스탯값보다 작을 경우 0을 리턴한다.
        if (StatValue < Get_FirstStatValue(Stat))
        {
            return 0;
        }

        for (int i = 0; i < m_StatValueData.Count; i++)
        {
            // CMD pairs with ResourceSale2, STR with ResourceSale1, INT with ResourceSale3 and POL
            // with ResourceSale4, following the column order of General_Stat_Value_Data, where STR
            // comes first.
            if (Stat == eGeneralStatType.CMD)
            {
                // The last row is returned without an upper-bound test; this covers values above
                // the top bound and keeps the i + 1 read below from running past the end.
                if (i + 1 == m_StatValueData.Count)
                {
                    temp = m_StatValueData[i].ResourceSale2;
                    break;
                }
                // Half-open band: a value equal to the next row's bound belongs to the next row.
                if (m_StatValueData[i].CMD <= StatValue && StatValue < m_StatValueData[i + 1].CMD)
                {
                    temp = m_StatValueData[i].ResourceSale2;
                    break;
                }
            }
            else if (Stat == eGeneralStatType.STR)
            {
                if (i + 1 == m_StatValueData.Count)
                {
                    temp = m_StatValueData[i].ResourceSale1;
                    break;
                }
                if (m_StatValueData[i].STR <= StatValue && StatValue < m_StatValueData[i + 1].STR)
                {
                    temp = m_StatValueData[i].ResourceSale1;
                    break;
                }
            }
            else if (Stat == eGeneralStatType.INT)
            {
                if (i + 1 == m_StatValueData.Count)
                {
                    temp = m_StatValueData[i].ResourceSale3;
                    break;
                }
                if (m_StatValueData[i].INT <= StatValue && StatValue < m_StatValueData[i + 1].INT)
                {
                    temp = m_StatValueData[i].ResourceSale3;
                    break;
                }
            }
            else if (Stat == eGeneralStatType.POL)
            {
                if (i + 1 == m_StatValueData.Count)
                {
                    temp = m_StatValueData[i].ResourceSale4;
                    break;
                }
                if (m_StatValueData[i].POL <= StatValue && StatValue < m_StatValueData[i + 1].POL)
                {
                    temp = m_StatValueData[i].ResourceSale4;
                    break;
                }
            }
        }

        // Stays 0 when Stat matches none of the four branches.
        return temp;
    }

    public int Get_FirstAddStatValue(eGeneralAddStatType addStat)
    {
        int temp = 0;

        switch (addStat)
        {
            case eGeneralAddStatType.CMD_STR:
                temp = m_AddStatValueData[0].CMD_STR;
                break;
            case eGeneralAddStatType.CMD_INT:
                temp = m_AddStatValueData[0].CMD_INT;
                break;
            case eGeneralAddStatType.INT_POL:
                temp = m_AddStatValueData[0].INT_POL;
                break;
        }

        return temp;
    }

    /// <summary>
    /// Same band search as Get_StatResourceRate, over the combined-stat rows and with its own
    /// lower-bound guard. CMD_STR reads ResourceSale1, CMD_INT reads ResourceSale2 and INT_POL
    /// reads ResourceSale3. An empty list throws in Get_FirstAddStatValue.
    /// </summary>
    public int Get_AddStatResourceRate(eGeneralAddStatType addStat, int addStatValue)
    {
        int temp = 0;

        // 해당 스탯값이 리스트에서 가장 처음 나오는 스탯값보다 작을 경우 0을 리턴한다.
        if (addStatValue < Get_FirstAddStatValue(addStat))
        {
            return 0;
        }

        for (int i = 0; i < m_AddStatValueData.Count; i++)
        {
            if (addStat == eGeneralAddStatType.CMD_STR)
            {
                if (i + 1 == m_AddStatValueData.Count)
                {
                    temp = m_AddStatValueData[i].ResourceSale1;
                    break;
                }
                if (m_AddStatValueData[i].CMD_STR <= addStatValue && addStatValue < m_AddStatValueData[i + 1].CMD_STR)
                {
                    temp = m_AddStatValueData[i].ResourceSale1;
                    break;
                }
            }
            else if (addStat == eGeneralAddStatType.CMD_INT)
            {
                if (i + 1 == m_AddStatValueData.Count)
                {
                    temp = m_AddStatValueData[i].ResourceSale2;
                    break;
                }
                if (m_AddStatValueData[i].CMD_INT <= addStatValue && addStatValue < m_AddStatValueData[i + 1].CMD_INT)
                {
                    temp = m_AddStatValueData[i].ResourceSale2;
                    break;
                }
            }
            else if (addStat == eGeneralAddStatType.INT_POL)
            {
                if (i + 1 == m_AddStatValueData.Count)
                {
                    temp = m_AddStatValueData[i].ResourceSale3;
                    break;
                }
                if (m_AddStatValueData[i].INT_POL <= addStatValue && addStatValue < m_AddStatValueData[i + 1].INT_POL)
                {
                    temp = m_AddStatValueData[i].ResourceSale3;
                    break;
                }
            }
        }

        return temp;
    }

    /// <summary>
    /// POL of the first forge row; like the other first-value getters, it needs at least one row.
    /// </summary>
    public int Get_Forge_FirstStatValue()
    {
        return m_ForgeStatValueData[0].POL;
    }

    /// <summary>
    /// Band search over the forge rows by POL, with the same last-row fallback; an empty list
    /// returns 0. Example with bounds 0, 50 and 100: 70 matches the second row, and 150 falls to
    /// the last.
    /// </summary>
    public int Get_ForgeStatAddRate(int statValue)
    {
        int temp = 0;

        for (int i = 0; i < m_ForgeStatValueData.Count; i++)
        {
            if (i + 1 == m_ForgeStatValueData.Count)
            {
                temp = m_ForgeStatValueData[i].ForgeAddRate;
                break;
            }
            if (m_ForgeStatValueData[i].POL <= statValue && statValue < m_ForgeStatValueData[i + 1].POL)
            {
                temp = m_ForgeStatValueData[i].ForgeAddRate;
                break;
            }
        }

        return temp;
    }
}
