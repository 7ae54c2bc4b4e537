using PROTOCOL.GAME;

namespace PROTOCOL
{
	/// <summary>
	/// The game server's answers to the item requests. Each brings its result and then the items
	/// it changed, GameItem records to the end of the body (a place an item left is a record of
	/// count 0), which go to Common_Item; then the inventory and its tooltip are drawn again: at
	/// once for the requests that hold the inventory's redraw (InvenRefreshLock) until their answer
	/// comes, else unless one is held. The windows that asked show what came back: the box window
	/// closes, the upgrade window shows the item's new experience and level, the merge window the
	/// merged item.
	/// </summary>
	internal partial class NrReceiveGame
	{
		/// <summary>
		/// The item records after the answer's head, each into its bag or onto its general; how
		/// many there were.
		/// </summary>
		private static int SetChangedItems(NkDeserializePacket kDeserializePacket)
		{
			int count = 0;
			while (kDeserializePacket.RemainSize > 0)
			{
				Plugin_Item.GameItem item = kDeserializePacket.GetPacket<Plugin_Item.GameItem>();
				if (item == null)
				{
					break;
				}
				Common_Item.SetItem(item);
				count++;
			}
			return count;
		}

		/// <summary>
		/// The inventory drawn again, unless a request still holds its redraw.
		/// </summary>
		private static void RefreshInventory()
		{
			if (!InvenRefreshLock.IsLocking())
			{
				InvenRefreshLock.Refresh();
			}
		}

		public static void GS_ITEM_USE_ACK(NkDeserializePacket kDeserializePacket)
		{
			GS_ITEM_USE_ACK packet = kDeserializePacket.GetPacket<GS_ITEM_USE_ACK>();
			if (packet == null)
			{
				return;
			}
			SetChangedItems(kDeserializePacket);
			RefreshInventory();
		}

		public static void GS_ITEM_MOVE_ACK(NkDeserializePacket kDeserializePacket)
		{
			GS_ITEM_MOVE_ACK packet = kDeserializePacket.GetPacket<GS_ITEM_MOVE_ACK>();
			if (packet == null)
			{
				return;
			}
			SetChangedItems(kDeserializePacket);
			RefreshInventory();
		}

		public static void GS_ITEM_SELL_ACK(NkDeserializePacket kDeserializePacket)
		{
			GS_ITEM_SELL_ACK packet = kDeserializePacket.GetPacket<GS_ITEM_SELL_ACK>();
			if (packet == null)
			{
				return;
			}
			SetChangedItems(kDeserializePacket);
			RefreshInventory();
		}

		public static void GS_ITEM_DELETE_ACK(NkDeserializePacket kDeserializePacket)
		{
			GS_ITEM_DELETE_ACK packet = kDeserializePacket.GetPacket<GS_ITEM_DELETE_ACK>();
			if (packet == null)
			{
				return;
			}
			SetChangedItems(kDeserializePacket);
			RefreshInventory();
		}

		/// <summary>
		/// The boxes opened (Use_BoxItem_Dlg held the inventory's redraw): what they held is in the
		/// inventory and the box window closes.
		/// </summary>
		public static void GS_BOX_USE_ACK(NkDeserializePacket kDeserializePacket)
		{
			GS_BOX_USE_ACK packet = kDeserializePacket.GetPacket<GS_BOX_USE_ACK>();
			if (packet == null)
			{
				return;
			}
			SetChangedItems(kDeserializePacket);
			if (packet.m_nResult == 0)
			{
				NrTSingleton<UnityForms.FormsManager>.Instance.CloseForm(G_ID.USE_BOXITEM_DLG);
			}
			InvenRefreshLock.Unlock();
		}

		/// <summary>
		/// The item upgraded with its materials: the upgrade window takes the item as it is now
		/// (the one before for its gauge, which runs up to the new experience) and lists the
		/// materials left.
		/// </summary>
		public static void GS_ITEM_LEVELUP_ACK(NkDeserializePacket kDeserializePacket)
		{
			GS_ITEM_LEVELUP_ACK packet = kDeserializePacket.GetPacket<GS_ITEM_LEVELUP_ACK>();
			if (packet == null)
			{
				return;
			}
			SetChangedItems(kDeserializePacket);
			Item_Upgrade_Dlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<Item_Upgrade_Dlg>(G_ID.ITEM_UPGRADE_DLG);
			if (dlg != null && packet.m_nResult == 0)
			{
				dlg.InfoReNew();
				dlg.SetProgressbar();
				dlg.SetInfo();
			}
			InvenRefreshLock.Unlock();
		}

		/// <summary>
		/// The item's level set to what its experience gives.
		/// </summary>
		public static void GS_ITEM_LEVELMODIFY_ACK(NkDeserializePacket kDeserializePacket)
		{
			GS_ITEM_LEVELMODIFY_ACK packet = kDeserializePacket.GetPacket<GS_ITEM_LEVELMODIFY_ACK>();
			if (packet == null)
			{
				return;
			}
			SetChangedItems(kDeserializePacket);
			Item_Upgrade_Dlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<Item_Upgrade_Dlg>(G_ID.ITEM_UPGRADE_DLG);
			if (dlg != null && packet.m_nResult == 0)
			{
				dlg.InfoReNew();
				dlg.SetInfo();
			}
			InvenRefreshLock.Unlock();
		}

		/// <summary>
		/// The two items merged into the one of a rank higher, which the merge window's result
		/// shows.
		/// </summary>
		public static void GS_ITEM_MERGE_ACK(NkDeserializePacket kDeserializePacket)
		{
			GS_ITEM_MERGE_ACK packet = kDeserializePacket.GetPacket<GS_ITEM_MERGE_ACK>();
			if (packet == null)
			{
				return;
			}
			SetChangedItems(kDeserializePacket);
			Item_Merge_Dlg merge = MonoBehaviour_Singleton<UIMgr>.Instance.Get<Item_Merge_Dlg>(G_ID.ITEM_MERGE_DLG);
			if (merge != null && packet.m_nResult == 0)
			{
				Item_Merge_Result_Dlg result = merge.container.Open_SubForm<Item_Merge_Result_Dlg>(G_ID.ITEM_MERGE_RESULT_DLG);
				if (result != null)
				{
					result.SetItem(packet.m_NewItem);
				}
			}
			InvenRefreshLock.Unlock();
		}

		/// <summary>
		/// The pieces merged all at once into the items they make: the merge-all window closes and
		/// the inventory shows what is left and what was made.
		/// </summary>
		public static void GS_ITEM_PIECE_USE_ALL_ACK(NkDeserializePacket kDeserializePacket)
		{
			GS_ITEM_PIECE_USE_ALL_ACK packet = kDeserializePacket.GetPacket<GS_ITEM_PIECE_USE_ALL_ACK>();
			if (packet == null)
			{
				return;
			}
			SetChangedItems(kDeserializePacket);
			if (packet.m_nResult == 0)
			{
				MonoBehaviour_Singleton<UIMgr>.Instance.Close(G_ID.DLG_AutoPieceMerge_Result);
			}
			RefreshInventory();
		}
	}
}
