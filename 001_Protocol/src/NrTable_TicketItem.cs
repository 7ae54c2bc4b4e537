/*
 * Loads the item/item_ticket_detail table. Each row is parsed into a TicketItem and appended to
 * NrTable_TicketItem_Manager in load order.
 */
using ValtaNix;

public class NrTable_TicketItem : NrTableBase
{
    //! \brief	생성자
    public NrTable_TicketItem(string a_strFilePath)
        : base(a_strFilePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
    {
        XMLTagName = "item/item_ticket_detail";
    }

    //! \brief	행 데이터를 파싱한다.
    public override void ParseRowData(NDataReader.Row tsRow)
    {
        TicketItem cItemMixGrade = new TicketItem();
        cItemMixGrade.SetData(tsRow);

        NrTSingleton<NrTable_TicketItem_Manager>.Instance.Set_Value(cItemMixGrade);
    }
}
