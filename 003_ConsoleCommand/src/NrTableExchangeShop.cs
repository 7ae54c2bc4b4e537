/*
 * Turns each row of the exchange shop table into a DataExchangeShop and adds it to the
 * ExchangeShopManager singleton, which the constructor also clears.
 */
using ValtaNix;

/// <summary>
/// Loads the exchange shop's goods into ExchangeShopManager.
/// </summary>
public class NrTableExchangeShop : NrTableBase
{
	public NrTableExchangeShop(string a_strFilePath)
		: base(a_strFilePath, false, DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
		NrTSingleton<ExchangeShopManager>.Instance.Clear();
	}

	public override void ParseRowData(NDataReader.Row row)
	{
		DataExchangeShop data = new DataExchangeShop();
		data.SetData(row);
		NrTSingleton<ExchangeShopManager>.Instance.AddExchangeShop(data);
	}
}
