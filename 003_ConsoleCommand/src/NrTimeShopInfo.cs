using System.Collections.Generic;
using Protocol.Plugin.Define;

/// <summary>
/// The player's time shop: the generals on offer in the order the server listed them, which are
/// bought, how often the player refreshed the offer and when it refreshes next.
/// </summary>
public class NrTimeShopInfo
{
	private List<TIMESHOP_USER_ITEMINFO> m_ItemList = new List<TIMESHOP_USER_ITEMINFO>();
	private short m_i16RefreshCount;
	private long m_i64RefreshTime;
	private bool m_bDoNotRefresh;

	public short RefreshCount
	{
		get { return m_i16RefreshCount; }
	}

	public long RefreshTime
	{
		get { return m_i64RefreshTime; }
	}

	public bool DoNotRefresh
	{
		get { return m_bDoNotRefresh; }
	}

	public void Init()
	{
		m_ItemList.Clear();
		m_i16RefreshCount = 0;
		m_i64RefreshTime = 0L;
		m_bDoNotRefresh = false;
	}

	public void Add_UserTimeShopItemList(TIMESHOP_INFODATA info)
	{
		m_ItemList.Add(new TIMESHOP_USER_ITEMINFO(info));
	}

	public void Clear_UserTimeShopItemList()
	{
		m_ItemList.Clear();
	}

	public List<TIMESHOP_USER_ITEMINFO> Get_UserTimeShopItemList()
	{
		return m_ItemList;
	}

	public int Get_UserTimeShopItemListCount()
	{
		return m_ItemList.Count;
	}

	public void Set_UserTimeShopInfo(short i16RefreshCount, long i64RefreshTime, bool bDoNotRefresh)
	{
		m_i16RefreshCount = i16RefreshCount;
		m_i64RefreshTime = i64RefreshTime;
		m_bDoNotRefresh = bDoNotRefresh;
	}

	public bool Get_UserTimeShopItmeIsBuy(long i64IDX)
	{
		TIMESHOP_USER_ITEMINFO item = m_ItemList.Find((TIMESHOP_USER_ITEMINFO i) => i.i64IDX == i64IDX);
		return item != null && item.bIsBuy;
	}

	public void Set_UserTimeShopItemBuy(long i64IDX, sbyte i8IsBuy)
	{
		TIMESHOP_USER_ITEMINFO item = m_ItemList.Find((TIMESHOP_USER_ITEMINFO i) => i.i64IDX == i64IDX);
		if (item != null)
		{
			item.bIsBuy = i8IsBuy != 0;
			item.item_info.i8IsBuy = i8IsBuy;
		}
	}

	/// <summary>
	/// True when every general on offer is bought; an empty offer counts as not.
	/// </summary>
	public bool Get_UserTimeShopAllItemIsBuy()
	{
		return m_ItemList.Count > 0 && m_ItemList.TrueForAll((TIMESHOP_USER_ITEMINFO i) => i.bIsBuy);
	}
}
