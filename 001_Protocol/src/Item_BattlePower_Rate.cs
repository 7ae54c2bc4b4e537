/*
 * Holds one battle-power rate row: buff function, battle-power value and a type byte, which the
 * manager treats as percent when it is 1.
 */
using UnityEngine;
using System;
using Row = ValtaNix.NDataReader.Row;

public class Item_BattlePower_Rate : NrTableData
{
    public Item_BattlePower_Rate() { Init(); }
    public void Init() { Buff_function = 0; BP_Per_Value = 0; }
    public override void SetData(Row tsRow)
    {
        Init();
        int ncol = 0;
        tsRow.GetColumn(ncol++, out Buff_function);
        // Column 1 is skipped.
        ncol++;
        tsRow.GetColumn(ncol++, out BP_Per_Value);
        tsRow.GetColumn(ncol++, out Type);
    }
    public int Buff_function;
    public int BP_Per_Value;
    public byte Type;
}
