/*
 * Handles server packets for ally-battle gather limits, world-map hideouts, hideout contribution
 * rankings, the item exchange shop, occupation rankings, pickup gacha, game guides and generals.
 * Each static handler reads its packet header from the NkDeserializePacket with GetPacket. It then
 * writes the data into singleton managers (WorldCellManager, MyHideoutManager,
 * NrCharacterManager), passes it to a dialog found through UIMgr or FormsManager, or does both.
 * Some headers carry a count followed by that many records. Those records are read with further
 * GetPacket calls on the same deserializer, so the header must be read first and the records in
 * order. Non-zero result codes map to notify texts, or to the packet name plus the code, and are
 * shown as important system messages.
 */
using System;
using PROTOCOL;
using PROTOCOL.GAME;
using UnityEngine;
using UnityForms;
using Protocol.Plugin.Define;
using static GAME_Type;
namespace PROTOCOL
{
	internal partial class NrReceiveGame
	{
		/// <summary>
		/// Writes the server's gather-minute bounds into static members of
		/// NewGuild_Battle_Call_DLG, so the values apply through the class itself and need no
		/// dialog instance.
		/// </summary>
		public static void GS_ALLYBATTLE_GATHER_MINUTE_VALUE_NFY(NkDeserializePacket kDeserializePacket)
		{
			PROTOCOL.GAME.GS_ALLYBATTLE_GATHER_MINUTE_VALUE_NFY packet = kDeserializePacket.GetPacket<PROTOCOL.GAME.GS_ALLYBATTLE_GATHER_MINUTE_VALUE_NFY>();
			NewGuild_Battle_Call_DLG.GATHER_MINUTE_MIN = packet.minute_min;
			NewGuild_Battle_Call_DLG.GATHER_MINUTE_MAX = packet.minute_max;
		}
		/// <summary>
		/// On a zero result, applies one hideout change by State. Remove drops the hideout from
		/// both the world map and the local hideout list. Create adds a map unit and a MY_HIDEOUT
		/// entry and posts a notice. Update patches shield and HP on the existing map unit. Error
		/// codes 9950 to 9953 have their own texts, and any other code is shown as a number.
		/// </summary>
		public static void CS2C_WORLD_HIDEOUT_INFO_NFY(NkDeserializePacket kDeserializePacket)
		{
			PROTOCOL.GAME.CS2C_WORLD_HIDEOUT_INFO_NFY packet = kDeserializePacket.GetPacket<PROTOCOL.GAME.CS2C_WORLD_HIDEOUT_INFO_NFY>();
			if (packet.ResultCode == 0)
			{
				// State arrives as a raw integer and is cast to the enum; a value matching none of
				// the enum's names still casts and goes to the non-remove branch.
				eHIDEOUT_INFO_STATE eState = (eHIDEOUT_INFO_STATE)packet.State;
				if (eState == eHIDEOUT_INFO_STATE.HIDEOUT_INFO_STATE_REMOVE)
				{
					// Removal needs only HideoutId, so the table lookup by HideoutUnique below is
					// not done on this path.
					NrTSingleton<WorldCellManager>.Instance.RemoveUnit(packet.HideoutId, eWORLDMAP_UNIT_TYPE.HIDE);
					MyHideoutManager.I.Remove(packet.HideoutId);
				}
				else
				{
					// HideoutUnique keys the hideout table; the row gives the name used in the
					// notice and the ExposureTime passed to MyHideoutManager.Add.
					DataWorldHideout dataWorldHideout = NrTSingleton<TableWorldHideout>.Instance.GetWorldHideout(packet.HideoutUnique);
					if (dataWorldHideout != null)
					{
						string guildName = dataWorldHideout.GetName();
						// Starts empty and is filled by ReplaceParam, which takes it by ref.
						string TextFormat = string.Empty;
						WORLDMAP_UNIT_INFO hideoutUnit = null;
						// Any state other than Create or Update leaves hideoutUnit null, so
						// the redraw below is skipped.
						if (eState == eHIDEOUT_INFO_STATE.HIDEOUT_INFO_STATE_CREATE)
						{
							hideoutUnit = new WORLDMAP_UNIT_INFO();
							hideoutUnit.unit_id = packet.HideoutId;
							// Unit type 16 is the same value the Update branch passes to
							// GetUnitByUnitID, so a unit created here is the one later updates
							// look up.
							hideoutUnit.unit_type = 16;
							hideoutUnit.unique = packet.HideoutUnique;
							hideoutUnit.world_hideout.IsProtectShield = packet.IsProtectShield;
							hideoutUnit.world_hideout.ExpireTime = packet.ExpireTime;
							hideoutUnit.world_hideout.RemainedHp = packet.RemainedHp;
							hideoutUnit.pos.m_iPosX = packet.PosX;
							hideoutUnit.pos.m_iPosY = packet.PosY;
							NrTSingleton<WorldCellManager>.Instance.AddUnitList(hideoutUnit, true);
							// A separate MY_HIDEOUT record keeps id, unique, expiry and position
							// for the player's hideout list; shield state and HP go only into the
							// map unit.
							MY_HIDEOUT info = new MY_HIDEOUT();
							info.HIdeoutId = packet.HideoutId;
							info.HideoutUnique = packet.HideoutUnique;
							info.ExpireTime = packet.ExpireTime;
							info.PosX = packet.PosX;
							info.PosY = packet.PosY;
							MyHideoutManager.I.Add(info, dataWorldHideout.ExposureTime, guildName);
							// Puts the table name into the "name" placeholder of notify text 2496
							// and writes the result into TextFormat for the normal system message.
							NrTSingleton<CTextParser>.Instance.ReplaceParam(ref TextFormat, new object[]
							{
								NrTSingleton<TableText>.Instance.GetTextByNotify("2496"),
								"name",
								guildName
							});
							Main_UI_SystemMessage.ADDMessage(TextFormat, SYSTEM_MESSAGE_TYPE.NORMAL_MESSAGE);
						}
						else if (eState == eHIDEOUT_INFO_STATE.HIDEOUT_INFO_STATE_UPDATE)
						{
							// Update changes only IsProtectShield and RemainedHp; ExpireTime and
							// position in the packet are not applied, and if GetUnitByUnitID
							// returns null nothing changes and no redraw happens.
							hideoutUnit = NrTSingleton<WorldCellManager>.Instance.GetUnitByUnitID(packet.HideoutId, 16);
							if (hideoutUnit != null)
							{
								hideoutUnit.world_hideout.IsProtectShield = packet.IsProtectShield;
								hideoutUnit.world_hideout.RemainedHp = packet.RemainedHp;
							}
						}
						// The redraw runs only when Get returns the world main dialog; otherwise
						// the change stays in WorldCellManager's unit data.
						World_Main_Dlg world_Main_Dlg = UIMgr.Instance.Get<World_Main_Dlg>(G_ID.WORLD_MAIN_DLG, string.Empty);
						if (world_Main_Dlg != null && hideoutUnit != null)
						{
							world_Main_Dlg.DrawUnit(hideoutUnit, false);
						}
					}
					else
					{
						// An unknown HideoutUnique is reported with the number appended, and no
						// map or hideout-list change is made.
						Main_UI_SystemMessage.ADDMessage("CS2C_WORLD_HIDEOUT_INFO_NFY::NotValidUnique" + packet.HideoutUnique, SYSTEM_MESSAGE_TYPE.IMPORTANT_MESSAGE);
					}
				}
			}
			else
			{
				string errorText = string.Empty;
				if (packet.ResultCode == 9950)
				{
					// Code 9950 puts the player's character name from NrCharacterManager.Get_Name
					// into the "name" placeholder of notify text 2494; the other known codes use
					// fixed texts.
					NrTSingleton<CTextParser>.Instance.ReplaceParam(ref errorText, new object[]
					{
						NrTSingleton<TableText>.Instance.GetTextByNotify("2494"),
						"name",
						NrTSingleton<NrCharacterManager>.Instance.Get_Name()
					});
				}
				else if (packet.ResultCode == 9951)
				{
					errorText = NrTSingleton<TableText>.Instance.GetTextByNotify("2480");
				}
				else if (packet.ResultCode == 9952)
				{
					errorText = NrTSingleton<TableText>.Instance.GetTextByNotify("2495");
				}
				else if (packet.ResultCode == 9953)
				{
					errorText = NrTSingleton<TableText>.Instance.GetTextByNotify("2504");
				}
				else
				{
					// Unknown codes show the packet name with the number appended; for example,
					// code 9999 gives "CS2C_WORLD_HIDEOUT_INFO_NFY::9999".
					errorText = "CS2C_WORLD_HIDEOUT_INFO_NFY::" + packet.ResultCode;
				}
				Main_UI_SystemMessage.ADDMessage(errorText, SYSTEM_MESSAGE_TYPE.IMPORTANT_MESSAGE);
			}
		}
		/// <summary>
		/// On success, LoadForm supplies the ranking dialog, which receives the hideout id, the
		/// player's rank and the rank list with its count. In this handler the loading spinner is
		/// hidden only on the failure path.
		/// </summary>
		public static void GS2C_HIDEOUT_TOTAL_CONTRIBUTE_RANKING_GET_ACK(NkDeserializePacket kDeserializePacket)
		{
			PROTOCOL.GAME.GS2C_HIDEOUT_TOTAL_CONTRIBUTE_RANKING_GET_ACK packet = kDeserializePacket.GetPacket<PROTOCOL.GAME.GS2C_HIDEOUT_TOTAL_CONTRIBUTE_RANKING_GET_ACK>();
			if (packet.ResultCode == 0)
			{
				World_Contributor_Ranking_Dlg world_Contributor_Ranking_Dlg = NrTSingleton<FormsManager>.Instance.LoadForm(G_ID.WORLD_CONTRIBUTION_RANKING_DLG) as World_Contributor_Ranking_Dlg;
				if (world_Contributor_Ranking_Dlg != null)
				{
					world_Contributor_Ranking_Dlg.SetGuildContributorData(packet.HideoutId, packet.MyRank, packet.RankListCount, packet.RankList);
				}
			}
			else
			{
				string errorText = string.Empty;
				if (packet.ResultCode == 9954)
				{
					// Code 9954 also closes the ranking dialog and removes the hideout's map unit
					// before setting notify text 2500; code 9955 only sets a message.
					NrTSingleton<FormsManager>.Instance.CloseForm(G_ID.WORLD_CONTRIBUTION_RANKING_DLG);
					NrTSingleton<WorldCellManager>.Instance.RemoveUnit(packet.HideoutId, eWORLDMAP_UNIT_TYPE.HIDE);
					errorText = NrTSingleton<TableText>.Instance.GetTextByNotify("2500");
				}
				else if (packet.ResultCode == 9955)
				{
					errorText = NrTSingleton<TableText>.Instance.GetTextByNotify("2503");
				}
				else
				{
					errorText = "GS2C_HIDEOUT_CONTRIBUTE_RANKING_GET_ACK::" + packet.ResultCode;
				}
				Main_UI_SystemMessage.ADDMessage(errorText, SYSTEM_MESSAGE_TYPE.IMPORTANT_MESSAGE);
				LoadingSpin_Dlg.Show_LoadingSpin(false);
			}
		}
		/// <summary>
		/// No result code is checked. The hideout list dialog is loaded and filled with the count
		/// and list as received, and the spinner is hidden on every path.
		/// </summary>
		public static void GS2C_GUILD_HIDEOUT_LIST_GET_ACK(NkDeserializePacket kDeserializePacket)
		{
			PROTOCOL.GAME.GS2C_GUILD_HIDEOUT_LIST_GET_ACK packet = kDeserializePacket.GetPacket<PROTOCOL.GAME.GS2C_GUILD_HIDEOUT_LIST_GET_ACK>();
			NewGuild_Hideout_Dlg newGuild_Hideout_Dlg = NrTSingleton<FormsManager>.Instance.LoadForm(G_ID.NEW_GUILD_HIDEOUT_LIST_DLG) as NewGuild_Hideout_Dlg;
			if (newGuild_Hideout_Dlg != null)
			{
				newGuild_Hideout_Dlg.SetData(packet.HideoutCount, packet.HideoutList);
			}
			LoadingSpin_Dlg.Show_LoadingSpin(false);
		}
		/// <summary>
		/// On success, one page of the exchange list goes to the shop dialog: the start index and
		/// item count, with the goods index, expiry and remaining-count arrays. Only code 845 has
		/// its own text, and the spinner is hidden whether or not the request succeeded.
		/// </summary>
		public static void GS2C_ITEM_EXCHANGE_LIST_GET_ACK(NkDeserializePacket kDeserializePacket)
		{
			PROTOCOL.GAME.GS2C_ITEM_EXCHANGE_LIST_GET_ACK packet = kDeserializePacket.GetPacket<PROTOCOL.GAME.GS2C_ITEM_EXCHANGE_LIST_GET_ACK>();
			if (packet.ResultCode == 0)
			{
				// Get is used here rather than Open, so if it returns null the list is not applied
				// anywhere.
				Trade_ExchangeShop_Dlg trade_ExchangeShop_Dlg = UIMgr.Instance.Get<Trade_ExchangeShop_Dlg>(G_ID.TRADE_EXCHANGESHOP_DLG, string.Empty);
				if (trade_ExchangeShop_Dlg != null)
				{
					trade_ExchangeShop_Dlg.SetData(packet.ListStartIndex, packet.ListItemCount, packet.GoodsIdxs, packet.ExpireTimes, packet.RemainedItemsCount);
				}
			}
			else
			{
				string errorText = string.Empty;
				if (packet.ResultCode == 845)
				{
					errorText = NrTSingleton<TableText>.Instance.GetTextByNotify("2513");
				}
				else
				{
					errorText = "GS2C_ITEM_EXCHANGE_LIST_GET_ACK::" + packet.ResultCode;
				}
				Main_UI_SystemMessage.ADDMessage(errorText, SYSTEM_MESSAGE_TYPE.IMPORTANT_MESSAGE);
			}
			LoadingSpin_Dlg.Show_LoadingSpin(false);
		}
		/// <summary>
		/// On success, the open shop dialog updates one goods entry with its new stock count. Codes
		/// 840 to 844 each map to a notify text, and other codes are shown as numbers.
		/// </summary>
		public static void GS2C_ITEM_EXCHANGE_ACK(NkDeserializePacket kDeserializePacket)
		{
			PROTOCOL.GAME.GS2C_ITEM_EXCHANGE_ACK packet = kDeserializePacket.GetPacket<PROTOCOL.GAME.GS2C_ITEM_EXCHANGE_ACK>();
			if (packet.ResultCode == 0)
			{
				Trade_ExchangeShop_Dlg trade_ExchangeShop_Dlg = UIMgr.Instance.Get<Trade_ExchangeShop_Dlg>(G_ID.TRADE_EXCHANGESHOP_DLG, string.Empty);
				if (trade_ExchangeShop_Dlg != null)
				{
					trade_ExchangeShop_Dlg.RefreshData(packet.GoodsIdx, packet.StockCount);
				}
			}
			else
			{
				string errorText = string.Empty;
				if (packet.ResultCode == 840)
				{
                    errorText = NrTSingleton<TableText>.Instance.GetTextByNotify("2505");
				}
				else if (packet.ResultCode == 841)
				{
					errorText = NrTSingleton<TableText>.Instance.GetTextByNotify("2506");
				}
				else if (packet.ResultCode == 842)
				{
                    errorText = NrTSingleton<TableText>.Instance.GetTextByNotify("2511");
				}
				else if (packet.ResultCode == 843)
				{
					errorText = NrTSingleton<TableText>.Instance.GetTextByNotify("2507");
				}
				else if (packet.ResultCode == 844)
				{
                    errorText = NrTSingleton<TableText>.Instance.GetTextByNotify("2512");
				}
				else
				{
					errorText = "GS2C_ITEM_EXCHANGE_ACK::" + packet.ResultCode;
				}
				Main_UI_SystemMessage.ADDMessage(errorText, SYSTEM_MESSAGE_TYPE.IMPORTANT_MESSAGE);
			}
		}
		/// <summary>
		/// The whole packet is passed to the occupation ranking dialog only when GetForm returns
		/// it; no result code is checked here.
		/// </summary>
		public static void GS2C_ENTHRONE_OCCUPANCY_RANK_LIST_GET_ACK(NkDeserializePacket kDeserializePacket)
		{
			PROTOCOL.GAME.GS2C_ENTHRONE_OCCUPANCY_RANK_LIST_GET_ACK packet = kDeserializePacket.GetPacket<PROTOCOL.GAME.GS2C_ENTHRONE_OCCUPANCY_RANK_LIST_GET_ACK>();
			DLG_Occupation_Ranking dLG_Occupation_Ranking = NrTSingleton<FormsManager>.Instance.GetForm(G_ID.OCCUPATION_RANKING_DLG) as DLG_Occupation_Ranking;
			if (dLG_Occupation_Ranking != null)
			{
				dLG_Occupation_Ranking.OnRecv_GS_ENTHRONE_OCCUPANCY_RANK_LIST_GET_ACK(packet);
			}
		}
		/// <summary>
		/// On success, the pickup gacha dialog receives the pickup info array and then has
		/// InitValueNumData called. The codes 8500 to 8504 map to the same notify texts in all
		/// three pickup gacha handlers.
		/// </summary>
		public static void GS_GENERAL_PICKUP_GACHA_LIST_GET_ACK(NkDeserializePacket kDeserializePacket)
		{
			PROTOCOL.GAME.GS_GENERAL_PICKUP_GACHA_LIST_GET_ACK packet = kDeserializePacket.GetPacket<PROTOCOL.GAME.GS_GENERAL_PICKUP_GACHA_LIST_GET_ACK>();
			if (packet.i32Result == 0)
			{
				DLG_Pickup_Gacha dLG_Pickup_Gacha = UIMgr.Instance.Get<DLG_Pickup_Gacha>(G_ID.DLG_PICKUP_GACHA, string.Empty);
				if (dLG_Pickup_Gacha != null)
				{
					dLG_Pickup_Gacha.OnRecv_GS_GENERAL_PICKUP_GACHA_LIST_GET_ACK(packet.kArrPickupGachaInfo);
					dLG_Pickup_Gacha.InitValueNumData();
				}
			}
			else
			{
				string errorText = string.Empty;
				if (packet.i32Result == 8500)
				{
					errorText = NrTSingleton<TableText>.Instance.GetTextByNotify("910");
				}
				else if (packet.i32Result == 8501)
				{
					errorText = NrTSingleton<TableText>.Instance.GetTextByNotify("907");
				}
				else if (packet.i32Result == 8502)
				{
					errorText = NrTSingleton<TableText>.Instance.GetTextByNotify("908");
				}
				else if (packet.i32Result == 8503)
				{
					errorText = NrTSingleton<TableText>.Instance.GetTextByNotify("909");
				}
				else if (packet.i32Result == 8504)
				{
					errorText = NrTSingleton<TableText>.Instance.GetTextByNotify("911");
				}
				else
				{
					errorText = "GS_GENERAL_PICKUP_GACHA_LIST_GET_ACK::" + packet.i32Result;
				}
				Main_UI_SystemMessage.ADDMessage(errorText, SYSTEM_MESSAGE_TYPE.IMPORTANT_MESSAGE);
			}
		}
		/// <summary>
		/// On success, reads general_cnt DB_General records that follow the header and applies each
		/// one to NrCharacterManager. It then opens a single or multi result dialog, plays a
		/// recruit effect and refreshes the gacha dialog, the upgrade count on MainRight_Dlg and
		/// the pickup dialog.
		/// </summary>
		public static void GS_GENERAL_PICKUP_GACHA_ACK(NkDeserializePacket kDeserializePacket)
		{
			PROTOCOL.GAME.GS_GENERAL_PICKUP_GACHA_ACK packet = kDeserializePacket.GetPacket<PROTOCOL.GAME.GS_GENERAL_PICKUP_GACHA_ACK>();
			if (packet.i32Result == 0)
			{
				bool hasRareHero = false;
				// The array size comes from general_cnt, and each slot is filled by a further
				// GetPacket call on the same deserializer, so records are consumed in order.
				NrGeneral.DB_General[] drawnHeroes = new NrGeneral.DB_General[packet.general_cnt];
				for (int i = 0; i < packet.general_cnt; i++)
				{
					drawnHeroes[i] = kDeserializePacket.GetPacket<NrGeneral.DB_General>();
					if (drawnHeroes[i] != null)
					{
						// A ComposeGID entry of -1 adds the record as a new general. Any other
						// value is taken as an existing general's id, which only receives
						// evolutionExp at the same index. For example, ComposeGID {-1, 57} adds
						// the first record and sets evolution exp on general 57.
						if (packet.ComposeGID[i] == -1L)
						{
							NrTSingleton<NrCharacterManager>.Instance.SetGeneral(new NrGeneral(drawnHeroes[i]));
						}
						else
						{
							NrGeneral general = NrTSingleton<NrCharacterManager>.Instance.GetGeneral(packet.ComposeGID[i]);
							if (general != null)
							{
								general.SetEvolutionExp(packet.evolutionExp[i]);
							}
						}
						// One record with m_nGrade of 21 or higher is enough to pick the rare
						// effect below; after the flag is set, it is not tested again.
						if (!hasRareHero && drawnHeroes[i].m_cStats.m_nGrade >= 21)
						{
							hasRareHero = true;
						}
					}
				}
				// A count of exactly one opens DLG_Gacha_Result for the first record. Any other
				// count, including zero, opens Gacha_Result11_Dlg with the whole array and the
				// ComposeGID array. Both dialogs are hidden straight after their data is set.
				if (packet.general_cnt == 1)
				{
					DLG_Gacha_Result dLG_Gacha_Result = UIMgr.Instance.Open<DLG_Gacha_Result>(G_ID.DLG_GACHA_RESULT, string.Empty);
					if (dLG_Gacha_Result != null)
					{
						dLG_Gacha_Result.setdata(drawnHeroes[0], packet.ComposeGID[0]);
						dLG_Gacha_Result.Hide();
					}
				}
				else
				{
					Gacha_Result11_Dlg gacha_Result11_Dlg = UIMgr.Instance.Open<Gacha_Result11_Dlg>(G_ID.GACHA_RESULT11_DLG, string.Empty);
					if (gacha_Result11_Dlg != null)
					{
						gacha_Result11_Dlg.Set_Data(drawnHeroes, packet.general_cnt, packet.ComposeGID);
						gacha_Result11_Dlg.Hide();
					}
				}
				Vector3 pos = Vector3.zero;
				BaseEffect baseEffect = null;
				if (hasRareHero)
				{
					// Both effects are created at Vector3.zero; only the effect name depends on
					// hasRareHero.
					baseEffect = BaseEffectManager.GetInstance().CreateUnit(pos, "ef_general_recruit_rare");
				}
				else
				{
					baseEffect = BaseEffectManager.GetInstance().CreateUnit(pos, "ef_general_recruit");
				}
				if (baseEffect != null)
				{
					// The layer, touch flag and finish delegate are set, and ambient sound is
					// muted, only when CreateUnit returned an effect; OnFinishRecruitEffect is
					// called when the effect finishes.
					baseEffect.SetLayer((int)UnityDefine.TsLayer.EFFECT_HIGH);
					baseEffect.TOUCH_CLOSE = true;
					baseEffect.SetEffectFinishDelegate(new BaseEffectDelegate(NrTSingleton<NrTable_Scout_General_Manager>.Instance.OnFinishRecruitEffect));
					NrTSingleton<NrTable_Scout_General_Manager>.Instance.MuteAmbientSound(true);
				}
				// After the roster changes, the gacha dialog data is re-initialised and the
				// upgrade-possible count is recomputed from NrCharacterManager and pushed to the
				// menu.
				NrTSingleton<FormsManager>.Instance.GetForm_InitData(G_ID.GACHA_DLG);
				MainRight_Dlg menu = Hud_Dlg.GetMenu<MainRight_Dlg>(G_ID.MAINRIGHT_DLG);
				if (menu != null)
				{
					int upgradePossibleNum = NrTSingleton<NrCharacterManager>.Instance.GetUpgradePossibleNum();
					menu.SetGeneralUpgradePossibe(upgradePossibleNum);
				}
				// This ack also carries the pickup info array, so the pickup dialog is refreshed
				// the same way as in the list handler.
				DLG_Pickup_Gacha dLG_Pickup_Gacha = UIMgr.Instance.Get<DLG_Pickup_Gacha>(G_ID.DLG_PICKUP_GACHA, string.Empty);
				if (dLG_Pickup_Gacha != null)
				{
					dLG_Pickup_Gacha.OnRecv_GS_GENERAL_PICKUP_GACHA_LIST_GET_ACK(packet.kArrPickupGachaInfo);
					dLG_Pickup_Gacha.InitValueNumData();
				}
			}
			else
			{
				string errorText = string.Empty;
				if (packet.i32Result == 8500)
				{
					errorText = NrTSingleton<TableText>.Instance.GetTextByNotify("910");
				}
				else if (packet.i32Result == 8501)
				{
					errorText = NrTSingleton<TableText>.Instance.GetTextByNotify("907");
				}
				else if (packet.i32Result == 8502)
				{
					errorText = NrTSingleton<TableText>.Instance.GetTextByNotify("908");
				}
				else if (packet.i32Result == 8503)
				{
					errorText = NrTSingleton<TableText>.Instance.GetTextByNotify("909");
				}
				else if (packet.i32Result == 8504)
				{
					errorText = NrTSingleton<TableText>.Instance.GetTextByNotify("911");
				}
				else
				{
					errorText = "GS_GENERAL_PICKUP_GACHA_ACK::" + packet.i32Result;
				}
				Main_UI_SystemMessage.ADDMessage(errorText, SYSTEM_MESSAGE_TYPE.IMPORTANT_MESSAGE);
			}
		}
		/// <summary>
		/// A successful reset refreshes the pickup dialog in the same two steps as the list reply.
		/// </summary>
		public static void GS_GENERAL_PICKUP_GACHA_RESET_ACK(NkDeserializePacket kDeserializePacket)
		{
			PROTOCOL.GAME.GS_GENERAL_PICKUP_GACHA_RESET_ACK packet = kDeserializePacket.GetPacket<PROTOCOL.GAME.GS_GENERAL_PICKUP_GACHA_RESET_ACK>();
			if (packet.i32Result == 0)
			{
				DLG_Pickup_Gacha dLG_Pickup_Gacha = UIMgr.Instance.Get<DLG_Pickup_Gacha>(G_ID.DLG_PICKUP_GACHA, string.Empty);
				if (dLG_Pickup_Gacha != null)
				{
					dLG_Pickup_Gacha.OnRecv_GS_GENERAL_PICKUP_GACHA_LIST_GET_ACK(packet.kArrPickupGachaInfo);
					dLG_Pickup_Gacha.InitValueNumData();
				}
			}
			else
			{
				string errorText = string.Empty;
				if (packet.i32Result == 8500)
				{
					errorText = NrTSingleton<TableText>.Instance.GetTextByNotify("910");
				}
				else if (packet.i32Result == 8501)
				{
					errorText = NrTSingleton<TableText>.Instance.GetTextByNotify("907");
				}
				else if (packet.i32Result == 8502)
				{
					errorText = NrTSingleton<TableText>.Instance.GetTextByNotify("908");
				}
				else if (packet.i32Result == 8503)
				{
					errorText = NrTSingleton<TableText>.Instance.GetTextByNotify("909");
				}
				else if (packet.i32Result == 8504)
				{
					errorText = NrTSingleton<TableText>.Instance.GetTextByNotify("911");
				}
				else
				{
					errorText = "GS_GENERAL_PICKUP_GACHA_RESET_ACK::" + packet.i32Result;
				}
				Main_UI_SystemMessage.ADDMessage(errorText, SYSTEM_MESSAGE_TYPE.IMPORTANT_MESSAGE);
			}
		}
		/// <summary>
		/// Stores the received game guide in NrCharacterManager; the logs print the unique, value
		/// and Environment.TickCount only when IsAuthLevel(31) is true.
		/// </summary>
		public static void GS_GAME_GUIDE_NFY(NkDeserializePacket kDeserializePacket)
		{
			GS_GAME_GUIDE_NFY packet = kDeserializePacket.GetPacket<GS_GAME_GUIDE_NFY>();
			if (NrDebugInspector.IsAuthLevel(31))
			{
				Debug.Log(string.Concat(new object[]
				{
					"--- NrReceiveGame_Game_Guide.cs -- GS_GAME_GUIDE_NFY -- m_nUnique -- ",
					packet.m_cGameGuide.m_nUnique,
					" -- ",
					Environment.TickCount
				}));
				Debug.Log(string.Concat(new object[]
				{
					"--- NrReceiveGame_Game_Guide.cs -- GS_GAME_GUIDE_NFY -- m_lValue -- ",
					packet.m_cGameGuide.m_lValue,
					" -- ",
					Environment.TickCount
				}));
			}
			NrTSingleton<NrCharacterManager>.Instance.Set_Game_Guide(packet.m_cGameGuide);
		}
		/// <summary>
		/// The header gives Cnt, and that many DB_General records follow; each one is read in turn
		/// and passed to SetGeneral as a new NrGeneral. A Cnt of zero reads nothing further.
		/// </summary>
		public static void GS_GENERALS_NFY(NkDeserializePacket kDeserializePacket)
		{
			GS_GENERALS_NFY header = kDeserializePacket.GetPacket<GS_GENERALS_NFY>();
			if (NrDebugInspector.IsAuthLevel(31))
			{
				Debug.Log(string.Concat(new object[]
				{
					"--- NrReceiveGame_General.cs -- GS_GENERALS_NFY -- ACK.Cnt -- ",
					header.Cnt,
					" -- ",
					Environment.TickCount
				}));
			}
			for (int i = 0; i < header.Cnt; i++)
			{
				NrGeneral.DB_General packet = kDeserializePacket.GetPacket<NrGeneral.DB_General>();
				NrTSingleton<NrCharacterManager>.Instance.SetGeneral(new NrGeneral(packet));
			}
		}
		/// <summary>
		/// Sets info for the general with m_lGeneralID, then re-initialises the gacha dialog data;
		/// logging runs only at auth level 31.
		/// </summary>
		public static void GS_GENERAL_INFO_NFY(NkDeserializePacket a_cDeserializePacket)
		{
			GS_GENERAL_INFO_NFY packet = a_cDeserializePacket.GetPacket<GS_GENERAL_INFO_NFY>();
			NrTSingleton<NrCharacterManager>.Instance.SetGeneralInfo(packet.m_lGeneralID, packet.m_cGeneral);
			NrTSingleton<FormsManager>.Instance.GetForm_InitData(G_ID.GACHA_DLG);
			if (NrDebugInspector.IsAuthLevel(31))
			{
				Debug.Log(string.Concat(new object[]
				{
					"--- NrReceiveGame_General.cs -- GS_GENERAL_ONE_NFY -- m_lID -- ",
					packet.m_lGeneralID,
					" -- ",
					Environment.TickCount
				}));
				Debug.Log(string.Concat(new object[]
				{
					"--- NrReceiveGame_General.cs -- GS_GENERAL_ONE_NFY -- m_nCharKind -- ",
					packet.m_cGeneral.m_nCharKind,
					" -- ",
					Environment.TickCount
				}));
				Debug.Log(string.Concat(new object[]
				{
					"--- NrReceiveGame_General.cs -- GS_GENERAL_ONE_NFY -- m_byPosType -- ",
					packet.m_cGeneral.m_byPosType,
					" -- ",
					Environment.TickCount
				}));
			}
		}
		public static void GS_GENERAL_SKILL_NFY(NkDeserializePacket a_cDeserializePacket)
		{
			GS_GENERAL_SKILL_NFY packet = a_cDeserializePacket.GetPacket<GS_GENERAL_SKILL_NFY>();
			NrTSingleton<NrCharacterManager>.Instance.SetGeneralSkill(packet.m_lGeneralID, packet.m_cSkill);
			NrTSingleton<FormsManager>.Instance.GetForm_InitData(G_ID.GACHA_DLG);
		}
		/// <summary>
		/// Stats are applied only if GetGeneral finds the general; the gacha dialog is
		/// re-initialised either way.
		/// </summary>
		public static void GS_GENERAL_STATS_NFY(NkDeserializePacket a_cDeserializePacket)
		{
			GS_GENERAL_STATS_NFY packet = a_cDeserializePacket.GetPacket<GS_GENERAL_STATS_NFY>();
			NrGeneral general = NrTSingleton<NrCharacterManager>.Instance.GetGeneral(packet.m_lGeneralID);
			if (general != null)
			{
				NrTSingleton<NrCharacterManager>.Instance.SetGeneralStats(packet.m_lGeneralID, packet.m_cStats);
			}
			NrTSingleton<FormsManager>.Instance.GetForm_InitData(G_ID.GACHA_DLG);
			if (NrDebugInspector.IsAuthLevel(31))
			{
				Debug.Log(string.Concat(new object[]
				{
					"--- NrReceiveGame_General.cs -- GS_GENERAL_INFO_NFY -- m_nLevel -- ",
					packet.m_cStats.m_nLevel,
					" -- ",
					Environment.TickCount
				}));
				Debug.Log(string.Concat(new object[]
				{
					"--- NrReceiveGame_General.cs -- GS_GENERAL_INFO_NFY -- m_lExp -- ",
					packet.m_cStats.m_lExp,
					" -- ",
					Environment.TickCount
				}));
				Debug.Log(string.Concat(new object[]
				{
					"--- NrReceiveGame_General.cs -- GS_GENERAL_INFO_NFY -- m_nGrade -- ",
					packet.m_cStats.m_nGrade,
					" -- ",
					Environment.TickCount
				}));
			}
		}
		public static void GS_GENERAL_DELETE_NFY(NkDeserializePacket a_cDeserializePacket)
		{
			GS_GENERAL_DELETE_NFY packet = a_cDeserializePacket.GetPacket<GS_GENERAL_DELETE_NFY>();
			NrTSingleton<NrCharacterManager>.Instance.ClearGeneral(packet.m_lGeneralID);
		}
		/// <summary>
		/// Clears the general's items first, then reads m_nCount GameItem records that follow the
		/// header and stores each one through Common_Item.SetItem. Because the clear runs before
		/// the loop, the items read here are not cleared, and a count of zero leaves the items
		/// cleared.
		/// </summary>
		public static void GS_GENERAL_EQUIPITEM_NFY(NkDeserializePacket kDeserializePacket)
		{
			GS_GENERAL_EQUIPITEM_NFY header = kDeserializePacket.GetPacket<GS_GENERAL_EQUIPITEM_NFY>();
			if (NrDebugInspector.IsAuthLevel(31))
			{
				Debug.Log(string.Concat(new object[]
				{
					"--- NrReceiveGame_General.cs -- GS_GENERAL_EQUIPITEM_NFY -- m_lGeneralID -- ",
					header.m_lGeneralID,
					" -- ",
					Environment.TickCount
				}));
				Debug.Log(string.Concat(new object[]
				{
					"--- NrReceiveGame_General.cs -- GS_GENERAL_EQUIPITEM_NFY -- m_nCount -- ",
					header.m_nCount,
					" -- ",
					Environment.TickCount
				}));
			}
			NrTSingleton<NrCharacterManager>.Instance.Clear_General_Item(header.m_lGeneralID);
			for (int i = 0; i < header.m_nCount; i++)
			{
				Plugin_Item.GameItem packet = kDeserializePacket.GetPacket<Plugin_Item.GameItem>();
				Common_Item.SetItem(packet);
			}
		}
		/// <summary>
		/// Adds the general from the packet to NrCharacterManager, re-initialises the gacha dialog
		/// and passes the same record to AddRecruitInfo on the scout manager.
		/// </summary>
		public static void GS_GENERAL_ONE_NFY(NkDeserializePacket a_cDeserializePacket)
		{
			GS_GENERAL_ONE_NFY packet = a_cDeserializePacket.GetPacket<GS_GENERAL_ONE_NFY>();
			NrTSingleton<NrCharacterManager>.Instance.SetGeneral(new NrGeneral(packet.m_cGeneral));
			NrTSingleton<FormsManager>.Instance.GetForm_InitData(G_ID.GACHA_DLG);
			NrTSingleton<NrTable_Scout_General_Manager>.Instance.AddRecruitInfo(packet.m_cGeneral);
			if (NrDebugInspector.IsAuthLevel(31))
			{
				Debug.Log(string.Concat(new object[]
				{
					"--- NrReceiveGame_General.cs -- GS_GENERAL_ONE_NFY -- m_lID -- ",
					packet.m_cGeneral.m_lID,
					" -- ",
					Environment.TickCount
				}));
				Debug.Log(string.Concat(new object[]
				{
					"--- NrReceiveGame_General.cs -- GS_GENERAL_ONE_NFY -- m_nCharKind -- ",
					packet.m_cGeneral.m_cGeneral.m_nCharKind,
					" -- ",
					Environment.TickCount
				}));
				Debug.Log(string.Concat(new object[]
				{
					"--- NrReceiveGame_General.cs -- GS_GENERAL_ONE_NFY -- m_byPosType -- ",
					packet.m_cGeneral.m_cGeneral.m_byPosType,
					" -- ",
					Environment.TickCount
				}));
			}
		}
	}
}
