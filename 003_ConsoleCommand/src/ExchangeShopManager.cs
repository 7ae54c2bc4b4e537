using System.Collections.Generic;

/// <summary>
/// Keeps the exchange shop's goods by goods index.
/// </summary>
public class ExchangeShopManager : NrTSingleton<ExchangeShopManager>
{
	/// <summary>
	/// How a goods' stock is limited: not at all, per month, week or day, by a fixed amount or
	/// for an event.
	/// </summary>
	public enum LimitedType
	{
		None = 0,
		Month = 1,
		Week = 2,
		Day = 3,
		Amount = 4,
		Event = 5,
	}

	private Dictionary<long, DataExchangeShop> m_kGoods = new Dictionary<long, DataExchangeShop>();

	private ExchangeShopManager()
	{
	}

	public void Clear()
	{
		m_kGoods.Clear();
	}

	public void AddExchangeShop(DataExchangeShop kData)
	{
		if (kData != null)
			m_kGoods[kData.GoodsIndex] = kData;
	}

	public DataExchangeShop GetExchangeShop(long lGoodsIndex)
	{
		DataExchangeShop kData;
		return m_kGoods.TryGetValue(lGoodsIndex, out kData) ? kData : null;
	}
}
