/*
 * Keeps the PvP point shop's state: the player's PvP points, the next refresh time and the
 * purchase count per item group, next to the shop table rows grouped by group id. The table loader
 * turns each row into a PVPSHOP_ITEM_INFO and appends it to its group's list. Finish then calls
 * SortData, which gives each group a display index 0..n-1 in ascending group order. Lookups take
 * that index, map it to a group, and compare each entry's count with the group's purchase count to
 * find the current entry, the cost and items of buying several steps, and how many steps the
 * points cover.
 */
using System.Collections.Generic;
using ValtaNix;
using static ValtaNix.NDataReader;

public class PVPShopManager : NrTSingleton<PVPShopManager>
{
    /// <summary>
    /// Set only by SetData; every affordability check compares sums of needPVPPoint against it.
    /// </summary>
    private long		m_PVPPoint;
    private long		m_checkEndTIme;

    /// <summary>
    /// Next display index SortData writes; Clear and SortData both reset it to 0.
    /// </summary>
    private int			insertIndex = 0;

    private PVPShopManager() { }

    public long GetPVPPoint()
    {
        return m_PVPPoint;
    }

    /// <summary>
    /// Absent groups read as 1 through GetShowItemBuyCount, not 0.
    /// </summary>
    Dictionary<int /*group*/, int /*count*/>	m_itemBuyInfo = new Dictionary<int, int>();

    /// <summary>
    /// Reads exactly the first 25 slots of both arrays, so each must hold at least 25 entries.
    /// Group 0 marks an empty slot and is skipped, and a group repeated in a later slot overwrites
    /// the earlier count.
    /// </summary>
    public void SetData(long PVPPoint, long checkEndTime, int[] showItemBuyCount, int[] showItemBuyGroup)
    {
        m_PVPPoint = PVPPoint;
        m_checkEndTIme = checkEndTime;

        m_itemBuyInfo.Clear();
        for (int i=0; i<25; ++i)
        {
            if (showItemBuyGroup[i] != 0)
            {
                if (!m_itemBuyInfo.ContainsKey(showItemBuyGroup[i]))
                {
                    m_itemBuyInfo.Add(showItemBuyGroup[i], showItemBuyCount[i]);
                }
                else
                {
                    m_itemBuyInfo[showItemBuyGroup[i]] = showItemBuyCount[i];
                }
            }
        }
    }

    public long GetNextRefreshTime()
    {
        return m_checkEndTIme;
    }

    public string GetNextRefreshTime_Str()
    {
        // The stored end time goes through Plugin_Common helpers, first to a local date, then to a
        // seconds value from its ticks, then to display text.
        System.DateTime endTime = Plugin_Common.GetLocalDate(m_checkEndTIme);

        long t = Plugin_Common.Ticks_To_LossSecond(endTime.Ticks);
        return Plugin_Common.TimeToText_Normal(t);
    }

    /// <summary>
    /// A group with no recorded purchases yields 1, so its first entry is the one whose count is 1.
    /// </summary>
    public int GetShowItemBuyCount(int group)
    {
        int buyCount = 0;
        if (!m_itemBuyInfo.TryGetValue(group, out buyCount))
        {
            buyCount = 1;
        }
        return buyCount;
    }

    /// <summary>
    /// Entries below the current purchase count are skipped, and the rest are added in list order
    /// until the next cost no longer fits. Example: 100 points, purchase count 2, entries with
    /// counts 1, 2 and 3 each costing 40: count 1 is skipped, counts 2 and 3 fit (80), and the
    /// result is 2.
    /// </summary>
    public int GetCanBuyCountMax(int index)
    {
        var showItemList = GetNowShowItemDataList(index);
        if (showItemList == null)
            return 0;

        if ( showItemList.Count == 1 )
        {
            return (showItemList[0].needPVPPoint <= m_PVPPoint)?1:0;
        }

        int     buyCountMax = 0;
        long    pvpPointSum = 0L;
        foreach ( var itemInfo in showItemList )
        {
            if ( itemInfo.count < GetShowItemBuyCount(showItemList[0].group) )
                continue;

            if ( pvpPointSum + itemInfo.needPVPPoint <= m_PVPPoint )
            {
                pvpPointSum += itemInfo.needPVPPoint;
                ++buyCountMax;
            }
            else
            {
                break;
            }
        }

        return buyCountMax;
    }

    /// <summary>
    /// A non-positive buyItemCount is raised to 1. Costs are summed while an entry's count is at
    /// most purchaseCount-1+buyItemCount. Example: purchase count 2, buying 2, threshold 3: entries
    /// with counts 2 and 3 are summed, and count 4 stops the walk.
    /// </summary>
    public long GetConsumePVPPoint(int index, int buyItemCount)
    {
        var showItemList = GetNowShowItemDataList(index);
        if (showItemList == null)
            return 0L;

        if (buyItemCount <= 0)
            buyItemCount = 1;

        long    sumPVPPoint = 0L;
        int     itemBuyCnt = 0;
        int itemPurchaseCount = GetShowItemBuyCount(showItemList[0].group) - 1;
        for (int i = 0; i < showItemList.Count; i++)
        {
            if (showItemList[i].count < GetShowItemBuyCount(showItemList[0].group))
                continue;

            if (itemPurchaseCount + buyItemCount >= showItemList[i].count)
            {
                sumPVPPoint += showItemList[i].needPVPPoint;
                ++itemBuyCnt;
            }
            else
            {
                break;
            }
        }

        return sumPVPPoint;
    }

    /// <summary>
    /// Same walk as GetConsumePVPPoint, but it sums itemCount, and buyItemCount is not raised to 1.
    /// </summary>
    public int GetAddItemCount(int index, int buyItemCount)
    {
        var showItemList = GetNowShowItemDataList(index);
        if (showItemList == null)
            return 0;

        int addItem = 0;
        int itemBuyCnt = 0;
        int itemPurchaseCount = GetShowItemBuyCount(showItemList[0].group) - 1;
        for (int i = 0; i < showItemList.Count; i++)
        {
            if (showItemList[i].count < GetShowItemBuyCount(showItemList[0].group))
                continue;

            if (itemPurchaseCount + buyItemCount >= showItemList[i].count)
            {
                addItem += showItemList[i].itemCount;
                ++itemBuyCnt;
            }
            else
            {
                break;
            }
        }

        return addItem;
    }



	public void Clear()
	{
		m_PVPShopData.Clear();
		m_PVPShopDataIndex.Clear();
		insertIndex = 0;
	}

	/// <summary>
	/// Rows are appended in parse order, and the per-group walks above follow that order.
	/// </summary>
	public void Set_Value(PVPSHOP_ITEM_INFO a_cValue)
	{
		// 만약 없다면 그룹을 추가해준다.
		if (m_PVPShopData.ContainsKey(a_cValue.group) == true)
		{
			m_PVPShopData[a_cValue.group].Add(a_cValue);
		}
		else
		{
			List<PVPSHOP_ITEM_INFO> tmpList = new List<PVPSHOP_ITEM_INFO>();
			tmpList.Add(a_cValue);

			m_PVPShopData[a_cValue.group] = tmpList;
		}
	}

	/// <summary>
	/// Reverse lookup scanning every index; -1 when the group has no index yet, for example before
	/// SortData.
	/// </summary>
	public int GetDataIndex(int group)
	{
		foreach (var data in m_PVPShopDataIndex)
		{
			if (data.Value == group)
			{
				return data.Key;
			}
		}

		return -1;
	}

	public PVPSHOP_ITEM_INFO GetNowShowItemData(int index)
	{
		if (m_PVPShopDataIndex.ContainsKey(index) == false)
			return null;
		int pvpPointBuyGroup = m_PVPShopDataIndex[index];

		if (m_PVPShopData.ContainsKey(pvpPointBuyGroup) == false)
		{
			return null;
		}

		// For a single-entry group, the purchase count is checked against ItemPurchaseLimit. For
		// larger groups, the entry whose count equals the purchase count is returned, or null when
		// none matches.
		if (m_PVPShopData[pvpPointBuyGroup].Count == 1)
		{
            if (GetShowItemBuyCount(pvpPointBuyGroup) <= m_PVPShopData[pvpPointBuyGroup][0].ItemPurchaseLimit)
				return m_PVPShopData[pvpPointBuyGroup][0];

            return null;
		}

		foreach(PVPSHOP_ITEM_INFO itemdata in m_PVPShopData[pvpPointBuyGroup])
		{
            if (itemdata.count == GetShowItemBuyCount(pvpPointBuyGroup))
				return itemdata;
		}

		return null;
	}

    // 그룹 아이템 객체 반환.
    public List<PVPSHOP_ITEM_INFO> GetNowShowItemDataList(int index)
    {
        if (!m_PVPShopDataIndex.ContainsKey(index))
            return null;

        int group = m_PVPShopDataIndex[index];
        if (!m_PVPShopData.ContainsKey(group))
        {
            return null;
        }

        // The stored list itself is returned, so a caller's edits change the manager's data.
        return m_PVPShopData[group];
    }

	public PVPSHOP_ITEM_INFO GetItemData(int index, int itemBuyCount)
	{
		int pvpPointBuyGroup = m_PVPShopDataIndex[index];
		if (m_PVPShopData.ContainsKey(pvpPointBuyGroup) == false)
		{
			return null;
		}

        // Shifts the requested step by the purchase count and caps it at the group's entry count.
        // Example: purchase count 3, request 2 gives 4, and with 3 entries this becomes 3, so the
        // entry with count 3 is returned.
        itemBuyCount += GetShowItemBuyCount(pvpPointBuyGroup) - 1;
		if (itemBuyCount > m_PVPShopData[pvpPointBuyGroup].Count)
			itemBuyCount = m_PVPShopData[pvpPointBuyGroup].Count;

		foreach(PVPSHOP_ITEM_INFO itemdata in m_PVPShopData[pvpPointBuyGroup])
		{
			if (itemdata.count == itemBuyCount)
				return itemdata;
		}	

		return null;
	}

	public void SortData()
	{
		// Groups are copied out and sorted by group id so indexes follow ascending group order.
		List<KeyValuePair<int, List<PVPSHOP_ITEM_INFO>>> list = new List<KeyValuePair<int, List<PVPSHOP_ITEM_INFO>>>(m_PVPShopData);
		list.Sort(delegate(KeyValuePair<int, List<PVPSHOP_ITEM_INFO>> first, KeyValuePair<int, List<PVPSHOP_ITEM_INFO>> next)
		{
			return first.Key.CompareTo(next.Key);
		});

		insertIndex = 0;

		foreach(KeyValuePair<int, List<PVPSHOP_ITEM_INFO>> data in list)
		{
			// Slots already present are kept, and insertIndex only advances on a write, so the
			// mapping is rebuilt only after Clear has emptied it.
			if (m_PVPShopDataIndex.ContainsKey(insertIndex) != true)
			{
				m_PVPShopDataIndex[insertIndex++] = data.Key;
			}
		}
	}

	Dictionary<int /* PVPSHOP_ITEM_INFO.group */, List<PVPSHOP_ITEM_INFO>>	m_PVPShopData = new Dictionary<int, List<PVPSHOP_ITEM_INFO>>();	// PVPSHOP_ITEM_INFO.group : List<PVPSHOP_ITEM_INFO>
	/// <summary>
	/// Filled by SortData with dense indexes starting at 0.
	/// </summary>
	Dictionary<int /* Index */, int /* PVPSHOP_ITEM_INFO.group */>		m_PVPShopDataIndex = new Dictionary<int, int>();	// Index : PVPSHOP_ITEM_INFO.group
}

public class PVPSHOP_ITEM_INFO : NrTableData
{
	public int		group;
	public int		count;
	public int		itemUnique;
	public int		itemCount;
	public long		needPVPPoint;
    public int		equipLevel;
	public int		ItemPurchaseLimit;

	public PVPSHOP_ITEM_INFO()
	{
		Init();
	}

	/// <summary>
	/// equipLevel and ItemPurchaseLimit are not reset here; SetData overwrites them from the row.
	/// </summary>
	public void	Init()
	{
		group = 0;
		count = 0;
		itemUnique = 0;
		itemCount = 0;
		needPVPPoint = 0;
	}

	public override void	SetData(Row tsRow)
    {
		int column = 0;
		
		Init();
		
		column = 0;
        tsRow.GetColumn(column++, out group);
		tsRow.GetColumn(column++, out count);
		tsRow.GetColumn(column++, out itemUnique);
		tsRow.GetColumn(column++, out itemCount);
		// Column 4 is skipped, so needPVPPoint comes from column 5; this order must match the
		// table's columns.
		column++;
		tsRow.GetColumn(column++, out needPVPPoint);
        tsRow.GetColumn(column++, out equipLevel);
		tsRow.GetColumn(column++, out ItemPurchaseLimit);
	}
}

public class NrTable_PVPShopManager : NrTableBase
{
	public NrTable_PVPShopManager(string a_strFilePath) : base(a_strFilePath, false, DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
		XMLTagName = "Enthrone/Enthrone_PvPPMarket";
	}

	//////////////////////////////////////////////////////////////////////////
	public override void	ParseRowData(Row tsRow)
	{
		PVPSHOP_ITEM_INFO cDummy = new PVPSHOP_ITEM_INFO();
		
		// @2. 변수 세팅
		cDummy.SetData(tsRow);
		
		// @3. 데이터 저장
		NrTSingleton<PVPShopManager>.Instance.Set_Value(cDummy);
	}

	public override void	Finish()
	{
		// SortData needs every group added first, so it belongs after the last ParseRowData.
		NrTSingleton<PVPShopManager>.Instance.SortData();
	}

}
