using System.Collections.Generic;
using Protocol.Plugin.Define;
using PROTOCOL.GAME;

namespace PROTOCOL
{
	/// <summary>
	/// The game server's answers and notices of the store, the trader, the VIP state and the
	/// purchases: what the store sells goes to StoreManager, a purchase's items to Common_Item, and
	/// the windows that asked show what came back.
	/// </summary>
	internal partial class NrReceiveGame
	{
		/// <summary>
		/// The store's items and what each gives; the vouchers replace those kept.
		/// </summary>
		public static void GS_STORE_ITEM_NFY(NkDeserializePacket kDeserializePacket)
		{
			GS_STORE_ITEM_NFY packet = kDeserializePacket.GetPacket<GS_STORE_ITEM_NFY>();
			if (packet == null)
			{
				return;
			}
			for (int i = 0; i < packet.storeItemCount; i++)
			{
				STORE_ITEM_BASE_DATA data = kDeserializePacket.GetPacket<STORE_ITEM_BASE_DATA>();
				if (data == null)
				{
					return;
				}
				NrTSingleton<StoreManager>.Instance.SetStoreItemData(data);
			}
			List<ITEM_VOUCHER_DATA> vouchers = new List<ITEM_VOUCHER_DATA>();
			for (int i = 0; i < packet.voucherCount; i++)
			{
				ITEM_VOUCHER_DATA voucher = kDeserializePacket.GetPacket<ITEM_VOUCHER_DATA>();
				if (voucher == null)
				{
					break;
				}
				vouchers.Add(voucher);
			}
			NrTSingleton<StoreManager>.Instance.SetItemVoucherData(vouchers);
		}

		/// <summary>
		/// A store item bought: the items it changed follow (GameItem records to the end of the
		/// body); the store's buttons, held while the request was under way, are given back and
		/// the buy box closes.
		/// </summary>
		public static void GS_STORE_BUY_ITEM_ACK(NkDeserializePacket kDeserializePacket)
		{
			GS_STORE_BUY_ITEM_ACK packet = kDeserializePacket.GetPacket<GS_STORE_BUY_ITEM_ACK>();
			SetChangedItems(kDeserializePacket);
			Store_Dlg store = MonoBehaviour_Singleton<UIMgr>.Instance.Get<Store_Dlg>(G_ID.STORE_DLG);
			if (store != null)
			{
				store.SetEnableCloseButton(true);
				store.SetNewListBoxButtonEnable(true);
			}
			if (packet.m_Result != 0)
			{
				Main_UI_SystemMessage.ADDMessage("GS_STORE_BUY_ITEM_ACK::" + packet.m_Result, SYSTEM_MESSAGE_TYPE.IMPORTANT_MESSAGE);
				return;
			}
			MonoBehaviour_Singleton<UIMgr>.Instance.Close(G_ID.MSGBOX_BUYITEM_DLG);
			RefreshInventory();
		}

		/// <summary>
		/// The trader's offers, which TradeManager keeps; the trade window, which polls it, shows
		/// them again.
		/// </summary>
		public static void GS_CHAR_TRADE_SET_NFY(NkDeserializePacket kDeserializePacket)
		{
			GS_CHAR_TRADE_SET_NFY data = kDeserializePacket.GetPacket<GS_CHAR_TRADE_SET_NFY>();
			if (data == null)
			{
				return;
			}
			TradeManager.SetData(data.listSettingTime, data.refreshCount, data.refreshCost, data.itemUnique, data.itemNum, data.needItem_Unique, data.needItem_Num, data.view_Cash, data.isSpecial, data.slotColor);
		}

		/// <summary>
		/// The seconds until the trader's offers are drawn anew.
		/// </summary>
		public static void GS_CHAR_TRADE_AUTO_REFRESH_NFY(NkDeserializePacket kDeserializePacket)
		{
			GS_CHAR_TRADE_AUTO_REFRESH_NFY packet = kDeserializePacket.GetPacket<GS_CHAR_TRADE_AUTO_REFRESH_NFY>();
			if (packet == null)
			{
				return;
			}
			TradeManager.SetRefreshData(packet.leftRefreshTime);
		}

		/// <summary>
		/// The trader's offers refreshed (the new ones follow as GS_CHAR_TRADE_SET_NFY); a refresh
		/// refused is told.
		/// </summary>
		public static void GS_CHAR_TRADE_REFRESH_ACK(NkDeserializePacket kDeserializePacket)
		{
			GS_CHAR_TRADE_REFRESH_ACK packet = kDeserializePacket.GetPacket<GS_CHAR_TRADE_REFRESH_ACK>();
			if (packet != null && packet.result != 0)
			{
				Main_UI_SystemMessage.ADDMessage("GS_CHAR_TRADE_REFRESH_ACK::" + packet.result, SYSTEM_MESSAGE_TYPE.IMPORTANT_MESSAGE);
			}
		}

		/// <summary>
		/// The avatar's VIP state: its experience (the level follows from it), the end of its buff,
		/// the next daily check and the days in a row; an open VIP window shows it again.
		/// </summary>
		public static void GS_VIP_GET_NFY(NkDeserializePacket kDeserializePacket)
		{
			GS_VIP_GET_NFY packet = kDeserializePacket.GetPacket<GS_VIP_GET_NFY>();
			if (packet == null)
			{
				return;
			}
			NrTSingleton<UserData>.Instance.Vip.SetVipData(packet.vipExp, packet.buffTime, packet.nextCheckTime, packet.daily);
			DLG_Vip vip = MonoBehaviour_Singleton<UIMgr>.Instance.Get<DLG_Vip>(G_ID.DLG_VIP);
			if (vip != null)
			{
				vip.RefreshData();
			}
		}

		/// <summary>
		/// The cash store's products and the items each gives, which CashStoreManager keeps; what
		/// the avatar bought of the limited ones, and the bought products whose count resets or
		/// whose period runs (the period products group 1 holds).
		/// </summary>
		public static void GS_CASHSTORE_ITEM_NFY(NkDeserializePacket kDeserializePacket)
		{
			GS_CASHSTORE_ITEM_NFY packet = kDeserializePacket.GetPacket<GS_CASHSTORE_ITEM_NFY>();
			if (packet == null)
			{
				return;
			}
			CashStoreManager cashStore = NrTSingleton<CashStoreManager>.Instance;
			for (int i = 0; i < packet.itemCount; i++)
			{
				CASHSTORE_ITEM_BASE_DATA item = kDeserializePacket.GetPacket<CASHSTORE_ITEM_BASE_DATA>();
				if (item == null)
				{
					return;
				}
				cashStore.SetItem(item);
			}
			for (int i = 0; i < packet.voucherCount; i++)
			{
				ITEM_CASHVOUCHER_DATA voucher = kDeserializePacket.GetPacket<ITEM_CASHVOUCHER_DATA>();
				if (voucher == null)
				{
					return;
				}
				cashStore.AddVoucherData(voucher);
			}
			for (int i = 0; i < packet.buyCountCount; i++)
			{
				STOREBUYCOUNT_INFO info = kDeserializePacket.GetPacket<STOREBUYCOUNT_INFO>();
				if (info == null)
				{
					return;
				}
				cashStore.CashStore.SetBuyCount(info);
			}
			for (int i = 0; i < packet.boughtCount; i++)
			{
				VOUCHER_DATA bought = kDeserializePacket.GetPacket<VOUCHER_DATA>();
				if (bought == null)
				{
					return;
				}
				CASHSTORE_ITEM_BASE_DATA item = cashStore.GetItem(bought.i64StoreID);
				if (item != null && item.group == 1)
				{
					cashStore.Trade_CashStore.SetPeriodItem(bought);
				}
				else
				{
					cashStore.CashStore.SetResetTime(bought);
				}
			}
		}

		/// <summary>
		/// The game server's key for the billing server: the store backend is ready to buy.
		/// </summary>
		public static void GU_BILLING_SERVERNAME_ACK(NkDeserializePacket kDeserializePacket)
		{
			GS_BILLING_SERVERNAME_ACK packet = kDeserializePacket.GetPacket<GS_BILLING_SERVERNAME_ACK>();
			Billing_Base billing = BillingManager.Instance.getBillingBase();
			if (packet == null || billing == null)
			{
				return;
			}
			billing.GameServerID = TKString.NEWString(packet.ServerName);
			MyCard_Cydenia.Instance.Init();
		}

		/// <summary>
		/// The product may be bought: the store backend asks the billing server for it, for the
		/// avatar's own account; else the refusal is told.
		/// </summary>
		public static void GU_BILLING_CHECK_VALIDATE_ACK(NkDeserializePacket kDeserializePacket)
		{
			GS_BILLING_CHECK_VALIDATE_ACK packet = kDeserializePacket.GetPacket<GS_BILLING_CHECK_VALIDATE_ACK>();
			Billing_Base billing = BillingManager.Instance.getBillingBase();
			if (packet == null || billing == null)
			{
				return;
			}
			if (packet.Result != 0)
			{
				Main_UI_SystemMessage.ADDMessage("GU_BILLING_CHECK_VALIDATE_ACK::" + packet.Result, SYSTEM_MESSAGE_TYPE.IMPORTANT_MESSAGE);
				return;
			}
			NrCharAccountInfo account = NrTSingleton<NrCharacterManager>.Instance.CharAccountInfo;
			billing.PurchaseItem((int)BillingManager.Instance.GetBillingType(), account.m_szUserID, account.m_i64SN, billing.GameServerID, packet.IDX);
		}

		/// <summary>
		/// How much of each resource came from purchases paid with money: the charged items window
		/// shows it beside what is free.
		/// </summary>
		public static void GS_CHARGED_ITEM_COUNT_ACK(NkDeserializePacket kDeserializePacket)
		{
			GS_CHARGED_ITEM_COUNT_ACK packet = kDeserializePacket.GetPacket<GS_CHARGED_ITEM_COUNT_ACK>();
			Charged_Item_Dlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<Charged_Item_Dlg>(G_ID.CHARGED_ITEM_DLG);
			if (packet != null && dlg != null)
			{
				dlg.SetData(packet.goldCount, packet.silverCount, packet.riceCount, packet.woodCount, packet.copperCount, packet.ironCount, packet.dragonballCount);
			}
		}

		/// <summary>
		/// The month's gold purchase reward: the month, the gold bought in it and the rewards
		/// taken; an open store shows it again.
		/// </summary>
		public static void GS_GOLD_REWARD_NFY(NkDeserializePacket kDeserializePacket)
		{
			GS_GOLD_REWARD_NFY packet = kDeserializePacket.GetPacket<GS_GOLD_REWARD_NFY>();
			NrMyCharInfo myCharInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;
			if (packet == null || myCharInfo == null)
			{
				return;
			}
			GoldRewardInfo info = new GoldRewardInfo();
			info.m_Month = packet.month;
			info.m_GoldPoint = packet.goldPoint;
			info.m_GoldRewardNum = packet.goldRewardNum;
			myCharInfo.SetGoldRewardInfo(info);
			Store_Dlg store = MonoBehaviour_Singleton<UIMgr>.Instance.Get<Store_Dlg>(G_ID.STORE_DLG);
			if (store != null)
			{
				store.Set_UserItemInfo();
			}
		}

		/// <summary>
		/// A gold purchase reward taken: the rewards taken so far, the items it gave following
		/// (GameItem records to the end of the body); a refusal is told.
		/// </summary>
		public static void GS_GOLD_REWARD_GET_ACK(NkDeserializePacket kDeserializePacket)
		{
			GS_GOLD_REWARD_GET_ACK packet = kDeserializePacket.GetPacket<GS_GOLD_REWARD_GET_ACK>();
			NrMyCharInfo myCharInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;
			if (packet == null || myCharInfo == null)
			{
				return;
			}
			SetChangedItems(kDeserializePacket);
			if (packet.result != 0)
			{
				Main_UI_SystemMessage.ADDMessage("GS_GOLD_REWARD_GET_ACK::" + packet.result, SYSTEM_MESSAGE_TYPE.IMPORTANT_MESSAGE);
				return;
			}
			myCharInfo.SetGoldRewardNum(packet.rewardNum);
			Store_Dlg store = MonoBehaviour_Singleton<UIMgr>.Instance.Get<Store_Dlg>(G_ID.STORE_DLG);
			if (store != null)
			{
				store.Set_UserItemInfo();
			}
			RefreshInventory();
		}
	}
}
