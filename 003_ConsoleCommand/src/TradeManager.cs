/*
 * Static store for the trade shop list: per-slot item, count, cost item, cost count, cash, special
 * flag and slot color, plus refresh count, cost and timing. SetData and SetDataAfterBuy store the
 * same data but raise different one-shot flags, and SetRefreshData raises a third; each Need...
 * method returns true once and then clears its flag.
 */
using UnityEngine;

public class TradeManager : NrTSingleton<TradeManager>
{
	private static bool m_needSettingItem = false;

	private static bool m_needSettingItemAfterBuy = false;

	private static bool m_needSettingResetTime = false;

	private static long m_listSettingTime;

	private static short m_refreshCount;

	private static short m_refreshCost;

	/// <summary>
	/// Eight-slot defaults until SetDataCommon replaces the arrays with the caller's.
	/// </summary>
	private static int[] m_itemUnique = new int[8];

	private static int[] m_itemNum = new int[8];

	private static int[] m_needItem_Unique = new int[8];

	private static int[] m_needItem_Num = new int[8];

	private static int[] m_view_Cash = new int[8];

	private static bool[] m_isSpecial = new bool[8];

	private static short[] m_slotColor = new short[8];

	private static long m_AutoRefreshLeftTime = 0L;

	private static long m_AutoRefreshLeftTick = 0L;

	private static int m_selectItemIndex = 0;

	public static long GetListSettingTime()
	{
		return TradeManager.m_listSettingTime;
	}

	public static short GetRefreshCount()
	{
		return TradeManager.m_refreshCount;
	}

	public static short GetRefreshCost()
	{
		return TradeManager.m_refreshCost;
	}

	public static int[] GetItemUniqueArr()
	{
		return TradeManager.m_itemUnique;
	}

	/// <summary>
	/// Indexed getters do no range check; a bad index throws IndexOutOfRangeException.
	/// </summary>
	public static int GetItemUnique(int index)
	{
		return TradeManager.m_itemUnique[index];
	}

	public static int[] GetItemNumArr()
	{
		return TradeManager.m_itemNum;
	}

	public static int GetItemNum(int index)
	{
		return TradeManager.m_itemNum[index];
	}

	public static int[] GetNeedItemUniqueArr()
	{
		return TradeManager.m_needItem_Unique;
	}

	public static int GetNeedItemUnique(int index)
	{
		return TradeManager.m_needItem_Unique[index];
	}

	public static int[] GetNeedItemNumArr()
	{
		return TradeManager.m_needItem_Num;
	}

	public static int GetNeedItemNum(int index)
	{
		return TradeManager.m_needItem_Num[index];
	}

	public static int[] GetViewCashArr()
	{
		return TradeManager.m_view_Cash;
	}

	public static int GetViewCash(int index)
	{
		return TradeManager.m_view_Cash[index];
	}

	public static bool[] GetIsSpecialArr()
	{
		return TradeManager.m_isSpecial;
	}

	public static bool GetIsSpecial(int index)
	{
		return TradeManager.m_isSpecial[index];
	}

	/// <summary>
	/// Returns the value computed by SetAutoRefreshTick, not the raw left time stored by
	/// SetRefreshData.
	/// </summary>
	public static long GetAutoRefreshEndTick()
	{
		return TradeManager.m_AutoRefreshLeftTick;
	}

	public static int GetSelectItemIndex()
	{
		return TradeManager.m_selectItemIndex;
	}

	/// <summary>
	/// Uses m_selectItemIndex as stored, so it must lie within the current arrays.
	/// </summary>
	public static int GetSelectItemUnique()
	{
		return TradeManager.m_itemUnique[TradeManager.m_selectItemIndex];
	}

	public static int GetSelectItemNum()
	{
		return TradeManager.m_itemNum[TradeManager.m_selectItemIndex];
	}

	/// <summary>
	/// Indices outside 0 to 7 give an empty string; colors 1, 2 and 3 pick copper, silver and gold
	/// backgrounds, e.g. color 2 gives "T_SilverBG", and any other value the default slot.
	/// </summary>
	public static string GetSlotTexture(int index)
	{
		if (index < 0 || 8 <= index)
		{
			return string.Empty;
		}
		switch (TradeManager.m_slotColor[index])
		{
		case 1:
			return "T_CopperBG";
		case 2:
			return "T_SilverBG";
		case 3:
			return "T_GoldBG";
		default:
			return "T_ForgeSlot";
		}
	}

	/// <summary>
	/// Converts the left time from SetRefreshData through Plugin_Common.LossSecond_To_Ticks; call
	/// it after SetRefreshData for the tick to reflect the new time.
	/// </summary>
	public static void SetAutoRefreshTick()
	{
		TradeManager.m_AutoRefreshLeftTick = Plugin_Common.LossSecond_To_Ticks(TradeManager.m_AutoRefreshLeftTime);
	}

	public static void SetSelectItemIndex(int index)
	{
		TradeManager.m_selectItemIndex = index;
	}

	/// <summary>
	/// Clears the item flag without reading it, unlike NeedSettingItem.
	/// </summary>
	public static void SettingItemDone()
	{
		TradeManager.m_needSettingItem = false;
	}

	public static bool NeedSettingItem()
	{
		if (TradeManager.m_needSettingItem)
		{
			TradeManager.m_needSettingItem = false;
			return true;
		}
		return false;
	}

	public static bool NeedSettingItemAfterBuy()
	{
		if (TradeManager.m_needSettingItemAfterBuy)
		{
			TradeManager.m_needSettingItemAfterBuy = false;
			return true;
		}
		return false;
	}

	public static bool NeedSettingResetTime()
	{
		if (TradeManager.m_needSettingResetTime)
		{
			TradeManager.m_needSettingResetTime = false;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Stores the array references as passed, without copying, so later changes to the caller's
	/// arrays show through the getters.
	/// </summary>
	private static void SetDataCommon(long listSettingTime, short refreshCount, short refreshCost, int[] itemUnique, int[] itemNum, int[] needItem_Unique, int[] needItem_Num, int[] view_Cash, bool[] isSpecial, short[] slotColor)
	{
		TradeManager.m_listSettingTime = listSettingTime;
		TradeManager.m_refreshCount = refreshCount;
		TradeManager.m_refreshCost = refreshCost;
		TradeManager.m_itemUnique = itemUnique;
		TradeManager.m_itemNum = itemNum;
		TradeManager.m_needItem_Unique = needItem_Unique;
		TradeManager.m_needItem_Num = needItem_Num;
		TradeManager.m_view_Cash = view_Cash;
		TradeManager.m_isSpecial = isSpecial;
		TradeManager.m_slotColor = slotColor;
	}

	public static void SetDataAfterBuy(long listSettingTime, short refreshCount, short refreshCost, int[] itemUnique, int[] itemNum, int[] needItem_Unique, int[] needItem_Num, int[] view_Cash, bool[] isSpecial, short[] slotColor)
	{
		TradeManager.SetDataCommon(listSettingTime, refreshCount, refreshCost, itemUnique, itemNum, needItem_Unique, needItem_Num, view_Cash, isSpecial, slotColor);
		TradeManager.m_needSettingItemAfterBuy = true;
	}

	public static void SetData(long listSettingTime, short refreshCount, short refreshCost, int[] itemUnique, int[] itemNum, int[] needItem_Unique, int[] needItem_Num, int[] view_Cash, bool[] isSpecial, short[] slotColor)
	{
		TradeManager.SetDataCommon(listSettingTime, refreshCount, refreshCost, itemUnique, itemNum, needItem_Unique, needItem_Num, view_Cash, isSpecial, slotColor);
		TradeManager.m_needSettingItem = true;
	}

	public static void SetRefreshData(long refreshTime)
	{
		TradeManager.m_AutoRefreshLeftTime = refreshTime;
		TradeManager.m_needSettingResetTime = true;
	}
}
