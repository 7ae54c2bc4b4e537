/*
 * Holds the gold cost for each soldier activation count, filled row by row from
 * NrTableSoldier_Activate_Info. Set_DataValue ignores null and keeps only the first entry for each
 * count, and Clear empties the list.
 */
using System.Collections.Generic;
using TsLibs;

public class NrTableSoldierActiVateManager : NrTSingleton<NrTableSoldierActiVateManager>
{
    private List<Soldier_Activate_Info_Data> ListSoldierActivate = new List<Soldier_Activate_Info_Data>();

    private NrTableSoldierActiVateManager()
    {
    }

    /// <summary>
    /// An exact count match wins. Otherwise a count above the last entry's count costs the same as
    /// that last entry, and anything else costs 0. For example, with entries 1→100 and 2→200 in
    /// that order, 2 gives 200, 5 gives 200 and 0 gives 0; the cap follows list order, not the
    /// largest count.
    /// </summary>
    public int GetGeneralActiveNeedGold(int activateCount)
    {
        for (int i = 0; i < this.ListSoldierActivate.Count; i++)
        {
            if (this.ListSoldierActivate[i].ACTIVATE_COUNT == activateCount)
            {
                return this.ListSoldierActivate[i].NEED_GOLD;
            }
        }
        if ((this.ListSoldierActivate.Count > 0) && (this.ListSoldierActivate[this.ListSoldierActivate.Count - 1].ACTIVATE_COUNT < activateCount))
        {
            return this.ListSoldierActivate[this.ListSoldierActivate.Count - 1].NEED_GOLD;
        }
        return 0;
    }

    public void Clear()
    {
        this.Clear_DataValue();
    }

    public void Clear_DataValue()
    {
        this.ListSoldierActivate.Clear();
    }

    public void Set_DataValue(Soldier_Activate_Info_Data _pData)
    {
        if (_pData != null)
        {
            for (int i = 0; i < this.ListSoldierActivate.Count; i++)
            {
                if (this.ListSoldierActivate[i].ACTIVATE_COUNT == _pData.ACTIVATE_COUNT)
                {
                    return;
                }
            }
            this.ListSoldierActivate.Add(_pData);
        }
    }
}
