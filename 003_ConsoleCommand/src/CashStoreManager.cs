using System;
using System.Collections.Generic;
using Protocol.Plugin.Define;

/// <summary>
/// The cash store: its products (CASHSTORE_ITEM_BASE_DATA) by index, by group, by the product id
/// of each store, and in their condition groups; the items each product gives
/// (ITEM_CASHVOUCHER_DATA); how many of a limited product the player may still buy and when that
/// count resets (CashStore); and the period products the player bought, which give their items
/// again at each refresh until they end (Trade_CashStore).
/// </summary>
public class CashStoreManager : NrTSingleton<CashStoreManager>
{
	/// <summary>
	/// How many of the limited products the player bought, and when each count resets.
	/// </summary>
	public class CashStoreBuyInfo
	{
		private Dictionary<long, int> m_BuyCount = new Dictionary<long, int>();
		private Dictionary<long, long> m_ResetTick = new Dictionary<long, long>();

		public void SetBuyCount(STOREBUYCOUNT_INFO info)
		{
			m_BuyCount[info.i64StoreID] = info.i32BuyCount;
		}

		/// <summary>
		/// When the product's bought count starts over (its voucher's refresh time, in ticks).
		/// </summary>
		public void SetResetTime(VOUCHER_DATA voucher)
		{
			m_ResetTick[voucher.i64StoreID] = voucher.i64RefreshTime;
		}

		/// <summary>
		/// -1 for a product without a limit, else what is left of its sale count (0: sold out).
		/// </summary>
		public int GetLeftBuyCount(long idx)
		{
			CASHSTORE_ITEM_BASE_DATA item = NrTSingleton<CashStoreManager>.Instance.GetItem(idx);
			if (item == null || item.SaleNum <= 0)
			{
				return -1;
			}
			int bought;
			m_BuyCount.TryGetValue(idx, out bought);
			return Math.Max(0, item.SaleNum - bought);
		}

		/// <summary>
		/// The tick the product's count resets at; 0 when it never resets.
		/// </summary>
		public long GetNextResetTick(long idx)
		{
			long tick;
			m_ResetTick.TryGetValue(idx, out tick);
			return tick;
		}

		/// <summary>
		/// Seconds until the product's count resets; -1 when it never resets.
		/// </summary>
		public long GetLeftResetTime(long idx)
		{
			long tick = GetNextResetTick(idx);
			if (tick <= 0L)
			{
				return -1L;
			}
			return Plugin_Common.Ticks_To_LossSecond(tick);
		}

		public string GetNextResetTime_Str(long idx)
		{
			long tick = GetNextResetTick(idx);
			if (tick <= 0L)
			{
				return string.Empty;
			}
			return Plugin_Common.CustomConvertTime_Ing(Plugin_Common.Ticks_To_LossSecond(tick));
		}

		/// <summary>
		/// True once a product's reset time has passed: its count starts over and the store's list
		/// has to be shown again.
		/// </summary>
		public bool NeedSetting()
		{
			List<long> passed = new List<long>();
			foreach (KeyValuePair<long, long> reset in m_ResetTick)
			{
				if (reset.Value > 0L && Plugin_Common.Is_End_Time(reset.Value))
				{
					passed.Add(reset.Key);
				}
			}
			foreach (long idx in passed)
			{
				m_ResetTick.Remove(idx);
				m_BuyCount.Remove(idx);
			}
			return passed.Count > 0;
		}
	}

	/// <summary>
	/// The period products the player bought (their vouchers: start, end and next refresh), in the
	/// order bought.
	/// </summary>
	public class PeriodStoreInfo
	{
		/// <summary>
		/// The period windows show two item slots.
		/// </summary>
		public const int PERIOD_ITEM_SLOT = 2;

		private List<VOUCHER_DATA> m_Vouchers = new List<VOUCHER_DATA>();

		public void SetPeriodItem(VOUCHER_DATA voucher)
		{
			int index = GetBuyIDXIndex(voucher.i64StoreID);
			if (index >= 0)
			{
				m_Vouchers[index] = voucher;
				return;
			}
			m_Vouchers.Add(voucher);
		}

		/// <summary>
		/// The product of the i-th bought voucher; 0 past the last one.
		/// </summary>
		public long GetIDX(int i)
		{
			return (i < 0 || i >= m_Vouchers.Count) ? 0L : m_Vouchers[i].i64StoreID;
		}

		/// <summary>
		/// The place of a product among the bought ones; -1 when it was not bought.
		/// </summary>
		public int GetBuyIDXIndex(long idx)
		{
			return m_Vouchers.FindIndex((VOUCHER_DATA v) => v.i64StoreID == idx);
		}

		/// <summary>
		/// The i-th bought product has ended, so it can be bought again.
		/// </summary>
		public bool CanBuyProduct(int i)
		{
			return i >= 0 && i < m_Vouchers.Count && Plugin_Common.Is_End_Time(m_Vouchers[i].i64EndTime);
		}

		public bool CanBuyProductByIDX(long idx)
		{
			int index = GetBuyIDXIndex(idx);
			return index < 0 || CanBuyProduct(index);
		}

		/// <summary>
		/// The i-th bought product still runs and its items can be taken again.
		/// </summary>
		public bool CanAddItem(int i)
		{
			return i >= 0 && i < m_Vouchers.Count && !CanBuyProduct(i) && Plugin_Common.Is_End_Time(m_Vouchers[i].i64RefreshTime);
		}

		public bool ExistReceiveItem()
		{
			for (int i = 0; i < m_Vouchers.Count; i++)
			{
				if (CanAddItem(i))
				{
					return true;
				}
			}
			return false;
		}

		public string GetNextResetTime_Str(int i)
		{
			if (i < 0 || i >= m_Vouchers.Count)
			{
				return string.Empty;
			}
			return Plugin_Common.CustomConvertTime_Ing(Plugin_Common.Ticks_To_LossSecond(m_Vouchers[i].i64RefreshTime));
		}

		/// <summary>
		/// Whole days left of a bought product; 0 when not bought or ended.
		/// </summary>
		public int GetLeftDate(long idx)
		{
			int index = GetBuyIDXIndex(idx);
			if (index < 0 || CanBuyProduct(index))
			{
				return 0;
			}
			return (int)(Plugin_Common.Ticks_To_LossSecond(m_Vouchers[index].i64EndTime) / 86400L);
		}

		/// <summary>
		/// The items a period product gives, at least PERIOD_ITEM_SLOT entries (0 for an empty slot).
		/// </summary>
		public int[] GetPeriodItemUniqueArr(List<ITEM_CASHVOUCHER_DATA> vouchers)
		{
			int[] uniques = new int[Math.Max(PERIOD_ITEM_SLOT, vouchers.Count)];
			for (int i = 0; i < vouchers.Count; i++)
			{
				uniques[i] = vouchers[i].i32ItemUnique;
			}
			return uniques;
		}

		public int[] GetPeriodItemCountArr(List<ITEM_CASHVOUCHER_DATA> vouchers)
		{
			int[] counts = new int[Math.Max(PERIOD_ITEM_SLOT, vouchers.Count)];
			for (int i = 0; i < vouchers.Count; i++)
			{
				counts[i] = vouchers[i].i32ItemNum;
			}
			return counts;
		}

		public int[] GetBuyPeriodItemUniqueArr(long idx)
		{
			return GetPeriodItemUniqueArr(NrTSingleton<CashStoreManager>.Instance.GetVoucherData(idx));
		}

		public int[] GetBuyPeriodItemCountArr(long idx)
		{
			return GetPeriodItemCountArr(NrTSingleton<CashStoreManager>.Instance.GetVoucherData(idx));
		}
	}

	private List<CASHSTORE_ITEM_BASE_DATA> m_Items = new List<CASHSTORE_ITEM_BASE_DATA>();
	private List<ITEM_CASHVOUCHER_DATA> m_Vouchers = new List<ITEM_CASHVOUCHER_DATA>();

	public CashStoreBuyInfo CashStore { get; private set; }

	public PeriodStoreInfo Trade_CashStore { get; private set; }

	private CashStoreManager()
	{
		CashStore = new CashStoreBuyInfo();
		Trade_CashStore = new PeriodStoreInfo();
	}

	/// <summary>
	/// A product; one already listed under its index is replaced.
	/// </summary>
	public void SetItem(CASHSTORE_ITEM_BASE_DATA item)
	{
		m_Items.RemoveAll((CASHSTORE_ITEM_BASE_DATA i) => i.IDX == item.IDX);
		m_Items.Add(item);
	}

	public void AddVoucherData(ITEM_CASHVOUCHER_DATA voucher)
	{
		m_Vouchers.Add(voucher);
	}

	public CASHSTORE_ITEM_BASE_DATA GetItem(long idx)
	{
		return m_Items.Find((CASHSTORE_ITEM_BASE_DATA i) => i.IDX == idx);
	}

	/// <summary>
	/// A product by the id a store sells it under: "android" (the Google id), "one", "mycard", or
	/// otherwise the Apple id.
	/// </summary>
	public CASHSTORE_ITEM_BASE_DATA GetItem(string productID, string storeName)
	{
		foreach (CASHSTORE_ITEM_BASE_DATA item in m_Items)
		{
			char[] pid;
			switch (storeName)
			{
			case "android":
				pid = item.GooglePID;
				break;
			case "one":
				pid = item.OnePID;
				break;
			case "mycard":
				pid = item.MyCardPID;
				break;
			default:
				pid = item.ApplePID;
				break;
			}
			if (pid != null && TKString.NEWString(pid) == productID)
			{
				return item;
			}
		}
		return null;
	}

	public List<CASHSTORE_ITEM_BASE_DATA> GetGroup(int group)
	{
		return m_Items.FindAll((CASHSTORE_ITEM_BASE_DATA i) => i.group == group);
	}

	/// <summary>
	/// The tiers of a condition group, in their sort order.
	/// </summary>
	private List<CASHSTORE_ITEM_BASE_DATA> GetConditionGroupList(int conditionGroup)
	{
		List<CASHSTORE_ITEM_BASE_DATA> tiers = m_Items.FindAll((CASHSTORE_ITEM_BASE_DATA i) => i.conditionGroup == conditionGroup);
		tiers.Sort((CASHSTORE_ITEM_BASE_DATA a, CASHSTORE_ITEM_BASE_DATA b) => a.conditionSort.CompareTo(b.conditionSort));
		return tiers;
	}

	/// <summary>
	/// The place of a product among its condition group's tiers; -1 when it is not in the group.
	/// </summary>
	public int GetConditionGroupIndex(short conditionGroup, long idx)
	{
		return GetConditionGroupList(conditionGroup).FindIndex((CASHSTORE_ITEM_BASE_DATA i) => i.IDX == idx);
	}

	public CASHSTORE_ITEM_BASE_DATA GetConditionGroup(int conditionGroup, int index)
	{
		List<CASHSTORE_ITEM_BASE_DATA> tiers = GetConditionGroupList(conditionGroup);
		return (index < 0 || index >= tiers.Count) ? null : tiers[index];
	}

	/// <summary>
	/// The items a product gives.
	/// </summary>
	public List<ITEM_CASHVOUCHER_DATA> GetVoucherData(long idx)
	{
		return m_Vouchers.FindAll((ITEM_CASHVOUCHER_DATA v) => v.i64IDX == idx);
	}
}
