/*
 * Loads the item_sell table. Each row is parsed into an Item_Sell and appended to
 * NrTable_Item_Sell_Manager in load order.
 */
using ValtaNix;

public class NrTable_Item_Sell : NrTableBase
{
    //! \brief	생성자
    public NrTable_Item_Sell(string a_strFilePath)
        : base(a_strFilePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
    {
        XMLTagName = "item_sell";
    }

    //! \brief	행 데이터를 파싱한다.
    public override void ParseRowData(NDataReader.Row tsRow)
    {
        Item_Sell citemSell = new Item_Sell();
        citemSell.SetData(tsRow);

        NrTSingleton<NrTable_Item_Sell_Manager>.Instance.Set_Value(citemSell);
    }
}
