/*
 * Loads the box-contents table under the item/item_box_detail tag and turns each row into a
 * BoxItem appended to the box manager.
 */
using UnityEngine;
using Row = ValtaNix.NDataReader.Row;

public class NrTable_BoxItem : NrTableBase
{
    public NrTable_BoxItem(string a_strFilePath)
        : base(a_strFilePath, false, DEFAULT_USE_VALDATEC_FROM_DBTABLE) { XMLTagName = "item/item_box_detail"; }

    public override void ParseRowData(Row tsRow)
    {        
        BoxItem table = new BoxItem();
        table.SetData(tsRow);

        NrTSingleton<NrTable_BoxItem_Manager>.Instance.Set_Value(table);
    }
}
