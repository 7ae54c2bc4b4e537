using UnityForms;
using PROTOCOL;
using PROTOCOL.GAME.ID;

/// <summary>
/// The box items' requests and looks: the open request of one box (with the slot the player
/// picked, for a box of choice), a box's slot as a display item, and the random box, which opens
/// through the box-use window.
/// </summary>
public static class Protocol_Item_Box
{
	/// <summary>
	/// Asks the server to open one of the box a_cItem, with the slot picked (0 when the box has no
	/// choice).
	/// </summary>
	public static void Send_Box(Plugin_Item.GameItem a_cItem, int a_nSelectIndex)
	{
		if (a_cItem == null || a_cItem.m_lUnique <= 0)
		{
			return;
		}
		GS_BOX_USE_REQ boxUseReq = new GS_BOX_USE_REQ();
		boxUseReq.boxUnique = a_cItem.m_lUnique;
		boxUseReq.selectIndex = a_nSelectIndex;
		boxUseReq.count = 1;
		SendPacket.GetInstance().SendObject(ePACKET_ID.GS_BOX_USE_REQ, boxUseReq);
	}

	/// <summary>
	/// The item in slot a_nIndex of the box a_lBoxUnique (its unique, count and the box's rank) as
	/// a display item, or null for an unknown box, a slot out of range or an empty slot.
	/// </summary>
	public static Plugin_Item.GameItem Get_Item_Temp(long a_lBoxUnique, int a_nIndex)
	{
		Item_Total_Info info = Item_Total_Manager.Get_Instance().Get_Value(a_lBoxUnique);
		if (info == null || info.m_laBoxItemUnique == null || a_nIndex < 0 || a_nIndex >= info.m_laBoxItemUnique.Length)
		{
			return null;
		}
		long itemUnique = info.m_laBoxItemUnique[a_nIndex];
		if (itemUnique <= 0L)
		{
			return null;
		}
		int itemNum = (info.m_naBoxItemNumber != null && a_nIndex < info.m_naBoxItemNumber.Length) ? info.m_naBoxItemNumber[a_nIndex] : 0;
		return Common_Item.Get_Item_Temp(itemUnique, itemNum, (short)info.m_nBoxRank);
	}

	/// <summary>
	/// A random box: opens the box-use window on it, which lists what the box may give and sends
	/// the open request with the count chosen.
	/// </summary>
	public static void Item_Box_Random_Show(Plugin_Item.GameItem a_cItem)
	{
		if (a_cItem == null)
		{
			return;
		}
		Use_BoxItem_Dlg dialog = NrTSingleton<FormsManager>.Instance.ShowForm(G_ID.USE_BOXITEM_DLG) as Use_BoxItem_Dlg;
		if (dialog != null)
		{
			dialog.SetBoxData(a_cItem.m_lUnique);
		}
	}
}
