/*
 * Keeps a shared table of money amounts keyed by type and answers purchase questions about
 * characters and items. Set_Buy_Money fills the table, and Get_Buy_Money reads it after mapping a
 * character kind to a type through Get_Buy_Type, returning 0 when nothing matches. Other methods
 * show the buy menu only from a certain player level, check whether an item can be bought, and
 * look up a money cap by level.
 */
using System.Collections.Generic;
using Protocol;

public static class Protocol_Buy_Item
{
	/// <summary>
	/// Pairs a type key with an amount; as a value type, an entry in the list can only be changed
	/// by copying it out and writing it back.
	/// </summary>
	private struct Buy_Money
	{
		public int m_nType;
		public long m_lMoney;
	}

	/// <summary>
	/// Static and shared by all callers; holds at most one entry per type as long as entries are
	/// added only through Set_Buy_Money.
	/// </summary>
	private static List<Protocol_Buy_Item.Buy_Money> s_lsMoney = new List<Protocol_Buy_Item.Buy_Money>();

	public static void Set_Buy_Money(int a_nType, long a_lMoney)
	{
		bool flag = false;
		for (int i = 0; i < Protocol_Buy_Item.s_lsMoney.Count; i++)
		{
			if (Protocol_Buy_Item.s_lsMoney[i].m_nType == a_nType)
			{
				// The list indexer returns a copy of the struct, so the changed copy must be
				// stored back at index i or the update is lost.
				Protocol_Buy_Item.Buy_Money value = Protocol_Buy_Item.s_lsMoney[i];
				value.m_lMoney = a_lMoney;
				Protocol_Buy_Item.s_lsMoney[i] = value;
				flag = true;
				break;
			}
		}
		// Example: Set_Buy_Money(2, 500) followed by Set_Buy_Money(2, 800) leaves a single entry
		// for type 2 holding 800.
		if (!flag)
		{
			Protocol_Buy_Item.Buy_Money buy_Money;
			buy_Money.m_nType = a_nType;
			buy_Money.m_lMoney = a_lMoney;
			Protocol_Buy_Item.s_lsMoney.Add(buy_Money);
		}
	}

	public static long Get_Buy_Money(int a_nCharKind)
	{
		int num = Protocol_Buy_Item.Get_Buy_Type(a_nCharKind);
		for (int i = 0; i < Protocol_Buy_Item.s_lsMoney.Count; i++)
		{
			if (Protocol_Buy_Item.s_lsMoney[i].m_nType == num)
			{
				return Protocol_Buy_Item.s_lsMoney[i].m_lMoney;
			}
		}
		return 0L;
	}

	public static int Get_Buy_Type(int a_nCharKind)
	{
		CHARKIND_INFO cHARKIND_INFO = NrTSingleton<NrCharKindInfoManager>.Instance.GetCHARKIND_INFO(a_nCharKind);
		if (cHARKIND_INFO == null)
		{
			return 0;
		}
		return 0;
	}

	public static long Get_Price(long a_lUnique)
	{
		Item_Total_Info item_Total_Info = Item_Total_Manager.Get_Instance().Get_Value(a_lUnique);
		if (item_Total_Info == null)
		{
			return 0L;
		}
		return 0L;
	}

	public static long Get_Price(long a_lUnique, int a_nCharKind)
	{
		long num = 0L;
		return num;
	}

	public static bool Is_Menu_Show()
	{
		int level = NrTSingleton<NrCharacterManager>.Instance.GetLevel();
		// The menu shows from level 3 upward, so levels 1 and 2 hide it.
		return level >= 3;
	}

	public static bool Is_Buy_Item(Plugin_Item.GameItem a_cItem)
	{
		if (a_cItem == null)
		{
			return false;
		}
		// Any failed check returns false, so the item is rejected if it is dated, is not
		// equipment, goes in an ear, neck or ring slot, or is sealed.
		if (Item_Total_Manager.Get_Instance().Is_Use_Date(a_cItem.m_lUnique))
		{
			return false;
		}
		if (!Plugin_Item.Is_EquipItem(a_cItem.m_lUnique))
		{
			return false;
		}
		Plugin_Item.E_ITEM_AREA e_ITEM_AREA = Plugin_Item.Get_Item_Area(a_cItem.m_lUnique);
		switch (e_ITEM_AREA)
		{
		case Plugin_Item.E_ITEM_AREA.EQUIP_EAR:
		case Plugin_Item.E_ITEM_AREA.EQUIP_NECK:
		case Plugin_Item.E_ITEM_AREA.EQUIP_RING:
			return false;
		default:
			// Any nonzero seal value rejects the item.
			if (a_cItem.m_bySealInfo > 0)
			{
				return false;
			}
			return true;
		}
	}

	public static long Get_Buy_Money_Max(int a_nCharKind)
	{
		int level = NrTSingleton<NrCharacterManager>.Instance.GetLevel();
		// The cap comes from the level manager's value for the player's current level.
		long num = NrTSingleton<NrLevelMgr>.Instance.Get_Buy_Money(level);
		return num;
	}
}
