using System.Collections.Generic;
using Protocol.Plugin.Define;

/// <summary>
/// The item store: the store table's items (STORE_ITEM, by index and by group) and what the
/// server gives of its store (the items' store data and the item vouchers).
/// </summary>
public class StoreManager : NrTSingleton<StoreManager>
{
	private Dictionary<long, STORE_ITEM> m_Items = new Dictionary<long, STORE_ITEM>();
	private Dictionary<int, List<STORE_ITEM>> m_Groups = new Dictionary<int, List<STORE_ITEM>>();
	private Dictionary<long, STORE_ITEM_BASE_DATA> m_StoreItemData = new Dictionary<long, STORE_ITEM_BASE_DATA>();
	private List<ITEM_VOUCHER_DATA> m_ItemVoucherData = new List<ITEM_VOUCHER_DATA>();

	private StoreManager()
	{
	}

	/// <summary>
	/// A table row; index is its place in its group, -1 puts it last.
	/// </summary>
	public void Set_Value(STORE_ITEM item, int index)
	{
		m_Items[item.m_Idx] = item;
		List<STORE_ITEM> group;
		if (!m_Groups.TryGetValue(item.m_nGroup, out group))
		{
			group = new List<STORE_ITEM>();
			m_Groups.Add(item.m_nGroup, group);
		}
		group.RemoveAll((STORE_ITEM s) => s.m_Idx == item.m_Idx);
		if (index < 0 || index >= group.Count)
		{
			group.Add(item);
		}
		else
		{
			group.Insert(index, item);
		}
	}

	/// <summary>
	/// The items of a group; empty for a group with none.
	/// </summary>
	public List<STORE_ITEM> GetGroup(int group)
	{
		List<STORE_ITEM> items;
		if (!m_Groups.TryGetValue(group, out items))
		{
			return new List<STORE_ITEM>();
		}
		return items;
	}

	public STORE_ITEM GetStore(int idx)
	{
		STORE_ITEM item;
		m_Items.TryGetValue(idx, out item);
		return item;
	}

	/// <summary>
	/// The first store item that sells this item kind: the one whose voucher gives it (its own
	/// item is what it costs).
	/// </summary>
	public STORE_ITEM GetItemByKind(int itemKind)
	{
		ITEM_VOUCHER_DATA voucher = (m_ItemVoucherData == null) ? null : m_ItemVoucherData.Find((ITEM_VOUCHER_DATA v) => v.i32ItemUnique == itemKind && m_Items.ContainsKey(v.i64StoreID));
		return (voucher == null) ? null : m_Items[voucher.i64StoreID];
	}

	public void SetStoreItemData(STORE_ITEM_BASE_DATA data)
	{
		m_StoreItemData[data.i64Idx] = data;
	}

	public STORE_ITEM_BASE_DATA GetStoreItemData(long storeID)
	{
		STORE_ITEM_BASE_DATA data;
		m_StoreItemData.TryGetValue(storeID, out data);
		return data;
	}

	/// <summary>
	/// The vouchers as the server lists them; null until it has.
	/// </summary>
	public void SetItemVoucherData(List<ITEM_VOUCHER_DATA> vouchers)
	{
		m_ItemVoucherData = vouchers;
	}

	public List<ITEM_VOUCHER_DATA> GetItemVoucherData()
	{
		return m_ItemVoucherData;
	}

	/// <summary>
	/// The voucher of a store item.
	/// </summary>
	public ITEM_VOUCHER_DATA GetItemVoucherDataFromItemID(long storeID)
	{
		if (m_ItemVoucherData == null)
		{
			return null;
		}
		return m_ItemVoucherData.Find((ITEM_VOUCHER_DATA v) => v.i64StoreID == storeID);
	}
}
