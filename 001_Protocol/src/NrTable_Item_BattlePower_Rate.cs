/*
 * Loads the battle-power rate table under the Item/item_battlepower_rate tag and turns each row
 * into an Item_BattlePower_Rate handed to the rate manager.
 */
using UnityEngine;
using Row = ValtaNix.NDataReader.Row;

public class NrTable_Item_BattlePower_Rate : NrTableBase
{
    public NrTable_Item_BattlePower_Rate(string a_strFilePath)
        : base(a_strFilePath, false, DEFAULT_USE_VALDATEC_FROM_DBTABLE)
    {
        XMLTagName = "Item/item_battlepower_rate";
        // Emptied first, since Add_Value never overwrites an existing key.
        NrTSingleton<ItemBattlePowerRate_Manager>.Instance.Clear_Data();
    }

    public override void ParseRowData(Row row)
    {        
        Item_BattlePower_Rate _Data = new Item_BattlePower_Rate();
        _Data.SetData(row);
        NrTSingleton<ItemBattlePowerRate_Manager>.Instance.Add_Value(_Data);
    }
}
