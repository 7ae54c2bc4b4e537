/*
 * Handles game-server packets on the client. Most handlers pull a header struct from the
 * NkDeserializePacket with GetPacket<T> and pass its fields to singleton managers
 * (NrTSingleton<...>.Instance) or to open UI forms, so the shared state lives in those singletons
 * rather than here. Several headers carry a count, followed by that many records read one after
 * another from the same deserializer. The order of GetPacket calls must therefore match the packet
 * layout exactly, and a record must be read even when it is then ignored. A relogin refresh is
 * split across two packets: GS_CLIENT_REFRESH_ACK clears and rebuilds characters, territories,
 * wars and client NPCs, and GS_CLIENT_REFRESH_END then restores the UI, NPCs and triggers.
 */
using System;
using GameMessage;
using Protocol.Plugin.Define;
using PROTOCOL.GAME;
using UnityEngine;
using UnityForms;

namespace PROTOCOL
{
	internal partial class NrReceiveGame
	{
		/// <summary>
		/// Logs the turn, the leaving and entering indices and the standby unit's military_index,
		/// then hands the whole packet to MilitaryBroadcast.AddEvent_ChangeMilitary.
		/// reserve_military is a nested struct, so the log reads straight through it.
		/// </summary>
		public static void GS_BATTLE_CAST_CHANGE_MILITARY_NFY(NkDeserializePacket kDeserializePacket)
		{
			GS_BATTLE_CAST_CHANGE_MILITARY_NFY l_cACK = kDeserializePacket.GetPacket<GS_BATTLE_CAST_CHANGE_MILITARY_NFY>();

			TsLog.Log(string.Concat(new object[]
			{
				"\n[CAST][GS_BATTLE_CAST_CHANGE_MILITARY_NFY]  turn=",
				l_cACK.turn_num,
				" leave=",
				l_cACK.leave_index,
				" enter=",
				l_cACK.enter_index,
				" standby=",
				l_cACK.reserve_military.military_index
			}), new object[0]);

			NrTSingleton<MilitaryBroadcast>.Instance.AddEvent_ChangeMilitary(l_cACK);
		}

		/// <summary>
		/// Logs the battle id and turn, then passes the packet to MilitaryBroadcast.EndCast.
		/// </summary>
		public static void GS_BATTLE_CAST_CLOSE_NFY(NkDeserializePacket kDeserializePacket)
		{
			GS_BATTLE_CAST_CLOSE_NFY l_cACK = kDeserializePacket.GetPacket<GS_BATTLE_CAST_CLOSE_NFY>();

			TsLog.Log(string.Concat(new object[]
			{
				"\n[CAST][GS_BATTLE_CAST_CLOSE_NFY] ",
				l_cACK.battle_unique,
				" turn=",
				l_cACK.turn_num
			}), new object[0]);

			NrTSingleton<MilitaryBroadcast>.Instance.EndCast(l_cACK);
		}

		/// <summary>
		/// action_count gives the number of GS_BATTLE_CAST_ACTIONS_NFY records after the header.
		/// The deserializer is handed to AddActionInfo as well, so anything that method reads from
		/// it moves the position before the next record is read. The loop and that method must stay
		/// in step. A count of zero reads nothing.
		/// </summary>
		public static void GS_BATTLE_CAST_ACTION_REPLAY_ACK(NkDeserializePacket kDeserializePacket)
		{
			GS_BATTLE_CAST_ACTION_REPLAY_ACK l_cACK = kDeserializePacket.GetPacket<GS_BATTLE_CAST_ACTION_REPLAY_ACK>();
			for (int i = 0; i < (int)l_cACK.action_count; i++)
			{
				GS_BATTLE_CAST_ACTIONS_NFY cast_ACTIONS_NFY = kDeserializePacket.GetPacket<GS_BATTLE_CAST_ACTIONS_NFY>();
				global::NrTSingleton<global::MilitaryBroadcast>.Instance.AddActionInfo(cast_ACTIONS_NFY,kDeserializePacket);
			}
		}

		/// <summary>
		/// Same layout as the action replay: event_count records follow, and the deserializer is
		/// shared with AddEventInfo for each one.
		/// </summary>
		public static void GS_BATTLE_CAST_EVENT_REPLAY_ACK(NkDeserializePacket kDeserializePacket)
		{
			GS_BATTLE_CAST_EVENT_REPLAY_ACK l_cACK = kDeserializePacket.GetPacket<GS_BATTLE_CAST_EVENT_REPLAY_ACK>();
			for (int i = 0; i < (int)l_cACK.event_count; i++)
			{
				GS_BATTLE_CAST_EVENT_NFY cast_EVENT_NFY = kDeserializePacket.GetPacket<GS_BATTLE_CAST_EVENT_NFY>();
				global::NrTSingleton<global::MilitaryBroadcast>.Instance.AddEventInfo(cast_EVENT_NFY,kDeserializePacket);
			}
		}

		/// <summary>
		/// Forwards the ally support packet to MilitaryBroadcast.BattleSupportAllySet.
		/// </summary>
		public static void GS_BATTLE_CAST_SUPPORT_ALLY_NFY(NkDeserializePacket kDeserializePacket)
		{
			GS_BATTLE_CAST_SUPPORT_ALLY_NFY l_cACK = kDeserializePacket.GetPacket<GS_BATTLE_CAST_SUPPORT_ALLY_NFY>();
			NrTSingleton<MilitaryBroadcast>.Instance.BattleSupportAllySet(l_cACK);
		}

		public static void GS_BATTLE_CAST_SUPPORT_ACK(NkDeserializePacket kDeserializePacket)
		{
			GS_BATTLE_CAST_SUPPORT_ACK l_cACK = kDeserializePacket.GetPacket<GS_BATTLE_CAST_SUPPORT_ACK>();
		}

		public static void GS_PLUNDER_MESSAGELIST_DEL_ACK(NkDeserializePacket kDeserializePacket)
		{
		}

		/// <summary>
		/// The speaker is looked up by i64CID. If that character is not loaded on the client, the
		/// packet is dropped. Otherwise the character's ad-chat flag is set to 1, and the
		/// fixed-size string buffer is converted and run through ReservedWordKey before the chat
		/// text is built.
		/// </summary>
		public static void GS_ADCHAT_ACK(NkDeserializePacket kDeserializePacket)
		{
			GS_ADCHAT_ACK l_cACK = kDeserializePacket.GetPacket<GS_ADCHAT_ACK>();
			NrCharBase charByCID = NrTSingleton<NrCharacterManager>.Instance.GetCharByCID(l_cACK.i64CID);
			if (charByCID != null)
			{
				charByCID.SetbyIsADChat(1);
				charByCID.MakeADChatText(BASE_RESERVEDWORD_Manager.GetInstance().ReservedWordKey(TKString.NEWString(l_cACK.szADChatStr)), true);
			}
		}

		/// <summary>
		/// Does the same as GS_ADCHAT_ACK for the newer packet type: it sets the flag, then builds
		/// the chat text.
		/// </summary>
		public static void GS_NEW_ADCHAT_ACK(NkDeserializePacket kDeserializePacket)
		{
			GS_NEW_ADCHAT_ACK l_cACK = kDeserializePacket.GetPacket<GS_NEW_ADCHAT_ACK>();
			NrCharBase charByCID = NrTSingleton<NrCharacterManager>.Instance.GetCharByCID(l_cACK.i64CID);
			if (charByCID != null)
			{
				charByCID.SetbyIsADChat(1);
				charByCID.MakeADChatText(BASE_RESERVEDWORD_Manager.GetInstance().ReservedWordKey(TKString.NEWString(l_cACK.szADChatStr)), true);
			}
		}

		/// <summary>
		/// Differs from the two handlers above in two ways. The character is found by i64ChatID,
		/// and SetbyIsADChat is not called, so the character's ad-chat flag keeps whatever value it
		/// had.
		/// </summary>
		public static void GS_MAKECHAT_ADCHAT_ACK(NkDeserializePacket kDeserializePacket)
		{
			GS_MAKECHAT_ADCHAT_ACK l_cACK = kDeserializePacket.GetPacket<GS_MAKECHAT_ADCHAT_ACK>();
			NrCharBase charByCID = NrTSingleton<NrCharacterManager>.Instance.GetCharByCID(l_cACK.i64ChatID);
			if (charByCID != null)
			{
				charByCID.MakeADChatText(BASE_RESERVEDWORD_Manager.GetInstance().ReservedWordKey(TKString.NEWString(l_cACK.szADChatStr)), true);
			}
		}

		/// <summary>
		/// Only logs whether the portrait exists.
		/// </summary>
		public static void GS_GOONZUPORTRAIT_EXIST_GET_ACK(NkDeserializePacket kDeserializePacket)
		{
			GS_GOONZUPORTRAIT_EXIST_GET_ACK l_cACK = kDeserializePacket.GetPacket<GS_GOONZUPORTRAIT_EXIST_GET_ACK>();
			TsLog.Log("PORTRAIT : " + l_cACK.bExist, new object[0]);
		}

		public static void GS_GOONZUBODYSTYLE_ACK(NkDeserializePacket kDeserializePacket)
		{
			GS_GOONZUBODYSTYLE_ACK l_cACK = kDeserializePacket.GetPacket<GS_GOONZUBODYSTYLE_ACK>();
			if (l_cACK.i32Type == 1)
			{
				return;
			}
			if (l_cACK.i32Type == 2)
			{
				return;
			}
		}

		/// <summary>
		/// Math.Max turns a negative i16EventNum into zero, so a bad count gives an empty array
		/// instead of a negative-size allocation. For example, -3 reads no records and passes an
		/// empty array to SetEventData. The event info view is then refreshed with true.
		/// </summary>
		public static void GS_GAME_EVENT_ADD_NFY(NkDeserializePacket kDeserializePacket)
		{
			GS_GAME_EVENT_ADD_NFY packet = kDeserializePacket.GetPacket<GS_GAME_EVENT_ADD_NFY>();
			EVENT_DATA[] events = new EVENT_DATA[Math.Max((int)packet.i16EventNum, 0)];
			for (int i = 0; i < events.Length; i++)
			{
				events[i] = kDeserializePacket.GetPacket<EVENT_DATA>();
			}
			NrTSingleton<EventManager>.Instance.SetEventData(events);
			NrTSingleton<NrEventInfoManager>.Instance.RefreshEventInfo(true);
		}

		/// <summary>
		/// Removes the event by index and refreshes with false, unlike the add handlers, which pass
		/// true.
		/// </summary>
		public static void GS_GAME_EVENT_REMOVE_NFY(NkDeserializePacket kDeserializePacket)
		{
			GS_GAME_EVENT_REMOVE_NFY l_cACK = kDeserializePacket.GetPacket<GS_GAME_EVENT_REMOVE_NFY>();
			NrTSingleton<NrEventInfoManager>.Instance.RemoveActive(l_cACK.i32EventIndex);
			NrTSingleton<NrEventInfoManager>.Instance.RefreshEventInfo(false);
		}

		/// <summary>
		/// Works only when GetChar(1) is an NrCharUser; otherwise it returns early. The root
		/// GameObject's world position is copied field by field into a POS3D, and that same value
		/// is passed as both position arguments of MakeClientCharByGM.
		/// </summary>
		public static void GS_GMCOMMAND_ANI_NFY(NkDeserializePacket kDeserializePacket)
		{
			GS_GMCOMMAND_ANI_NFY gs_GMCOMMAND_ANI_NFY = kDeserializePacket.GetPacket<GS_GMCOMMAND_ANI_NFY>();
			NrCharUser nrCharUser = NrTSingleton<NrCharacterManager>.Instance.GetChar(1) as NrCharUser;
			if (nrCharUser == null)
			{
				return;
			}
			GameObject rootGameObject = nrCharUser.Get3DGraphicData().GetRootGameObject();
			Vector3 position = rootGameObject.transform.position;
			global::Protocol.Plugin.Define.POS3D rootPos = default(global::Protocol.Plugin.Define.POS3D);
			rootPos.x = position.x;
			rootPos.y = position.y;
			rootPos.z = position.z;
			global::Protocol.Plugin.Define.POS3D target = rootPos;
			NrTSingleton<NrQuestSystem>.Instance.MakeClientCharByGM(gs_GMCOMMAND_ANI_NFY.i32CharKind, target, target);
		}

		/// <summary>
		/// Logs the output type with Time.time. If the console is inactive, all forms are hidden
		/// before it is activated. While it stays active, later output is printed without hiding
		/// forms again.
		/// </summary>
		public static void GS_GM_CONSOLE_OUTPUT_NFY(NkDeserializePacket kDeserializePacket)
		{
			GS_GM_CONSOLE_OUTPUT_NFY l_cACK = kDeserializePacket.GetPacket<GS_GM_CONSOLE_OUTPUT_NFY>();
			TsLog.Log(l_cACK.i16Type + " " + Time.time, new object[0]);
			string msg = TKString.NEWString(l_cACK.szOutput);
			if (!Teldetec.Console.isActive)
			{
				NrTSingleton<FormsManager>.Instance.HideAll();
				Teldetec.Console.SetActive(true);
			}
			Teldetec.Console.Print(msg);
		}

		public static void GS_MILITARYHUNT_DUNGEON_CLEAR_NFY(NkDeserializePacket kDeserializePacket)
		{
		}

		/// <summary>
		/// Acts only when i32Result is 0. It walks the six GeneralIdx slots, testing for ids above
		/// zero.
		/// </summary>
		public static void GS_ENTER_HOSPITAL_GENERAL_NFY(NkDeserializePacket kDeserializePacket)
		{
			GS_ENTER_HOSPITAL_GENERAL_NFY gs_ENTER_HOSPITAL_GENERAL_NFY = kDeserializePacket.GetPacket<GS_ENTER_HOSPITAL_GENERAL_NFY>();
			if (gs_ENTER_HOSPITAL_GENERAL_NFY.i32Result == 0)
			{
				bool flag = false;
				for (int i = 0; i < 6; i++)
				{
					if (gs_ENTER_HOSPITAL_GENERAL_NFY.GeneralIdx[i] > 0L)
					{
					}
				}
				if (flag)
				{
				}
			}
		}

		public static void GS_RECRUIT_SOLDIER_AFTER_COMBAT_NFY(NkDeserializePacket kDeserializePacket)
		{
			GS_RECRUIT_SOLDIER_AFTER_COMBAT_NFY gs_RECRUIT_SOLDIER_AFTER_COMBAT_NFY = kDeserializePacket.GetPacket<GS_RECRUIT_SOLDIER_AFTER_COMBAT_NFY>();
			// Nothing in this handler happens unless i32Result is 0.
			if (gs_RECRUIT_SOLDIER_AFTER_COMBAT_NFY.i32Result == 0)
			{
				NrCharUser nrCharUser = NrTSingleton<NrCharacterManager>.Instance.GetChar(1) as NrCharUser;
				if (nrCharUser != null)
				{
				}
				// The hospital window is refreshed through SetData only while FormsManager reports
				// it as shown.
				if (NrTSingleton<FormsManager>.Instance.IsShow(G_ID.HOSPITAL_WND))
				{
					UI_HospitalWindow ui_HospitalWindow = NrTSingleton<FormsManager>.Instance.GetForm(G_ID.HOSPITAL_WND) as UI_HospitalWindow;
					ui_HospitalWindow.SetData();
				}
				bool showNotice = false;
				bool useOtherNotice = false;
				bool showTargetNotice = false;
				string targetName = string.Empty;
				if (nrCharUser != null)
				{
					for (int i = 0; i < 6; i++)
					{
					}
				}
				if (showNotice)
				{
					// useOtherNotice picks between two notify keys. While a battle is running, the text
					// goes to the battle system message instead, and no effect is played.
					string key = (!useOtherNotice) ? "113" : "114";
					string message = NrTSingleton<TableText>.Instance.GetText("Notify", key);
					if (!NrTSingleton<NrCharacterManager>.Instance.IsGameBattle())
					{
						Main_UI_SystemMessage.ADDMessage(message, SYSTEM_MESSAGE_TYPE.ADD_INFO_MSG);
						BaseEffectManager.GetInstance().CreateUnit(nrCharUser, "heal_hit");
						if (showTargetNotice)
						{
							// The message is cleared because ReplaceParam writes into it by ref.
							// It fills the "targetname" parameter of the table format with
							// targetName, and the result is posted as a second notice.
							message = string.Empty;
							string targetNameFormat = NrTSingleton<TableText>.Instance.GetText("Notify", "275");
							NrTSingleton<CTextParser>.Instance.ReplaceParam(ref message, new object[]
							{
								targetNameFormat,
								"targetname",
								targetName
							});
							Main_UI_SystemMessage.ADDMessage(message, SYSTEM_MESSAGE_TYPE.ADD_INFO_MSG);
						}
					}
					else
					{
						Main_UI_SystemMessage.ADD_BATTLE_SYSTEM(message);
					}
				}
			}
		}

		public static void GS_GUILD_3PUMTALKSTATE_NFY(NkDeserializePacket kDeserializePacket)
		{
		}

		/// <summary>
		/// Stores the friend's state in MyCharInfo.m_kFriendInfo, keyed by the friend's CID.
		/// MyCharInfo is expected to be set when this packet arrives.
		/// </summary>
		public static void GS_FRIEND_3PUMTALKSTATE_NFY(NkDeserializePacket kDeserializePacket)
		{
			GS_FRIEND_3PUMTALKSTATE_NFY gs_FRIEND_3PUMTALKSTATE_NFY = kDeserializePacket.GetPacket<GS_FRIEND_3PUMTALKSTATE_NFY>();
			NrMyCharInfo myCharInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;
			myCharInfo.m_kFriendInfo.SetFriend3PUMTALKSTATE(gs_FRIEND_3PUMTALKSTATE_NFY.i64FriendCid, gs_FRIEND_3PUMTALKSTATE_NFY.i83pumTalkState);
			if (NrTSingleton<FormsManager>.Instance.IsForm(G_ID.INFO_ENEMY_FRIEND))
			{
			}
		}

		public static void GS_EVENTGIVE_INFO_ACK(NkDeserializePacket kDeserializePacket)
		{
			// i16EventNum EVENTGIVE_INFO records follow the header. Each record is read before any
			// filtering, so a skipped record still consumes its bytes and the next read stays
			// aligned.
			GS_EVENTGIVE_INFO_ACK gs_EVENTGIVE_INFO_ACK = kDeserializePacket.GetPacket<GS_EVENTGIVE_INFO_ACK>();
			EVENTGIVE_INFO[] eventGiveInfos = new EVENTGIVE_INFO[(int)gs_EVENTGIVE_INFO_ACK.i16EventNum];
			int eventIdx = 0;
            for (eventIdx = 0; eventIdx < (int)gs_EVENTGIVE_INFO_ACK.i16EventNum; eventIdx++)
			{
				eventGiveInfos[eventIdx] = kDeserializePacket.GetPacket<EVENTGIVE_INFO>();
				// The table row is looked up by the event unique converted to a string. A record
				// with no row is skipped, and so is every record when bShow is false.
				EVENTGIVEITEM eventGiveItem = NrTSingleton<NrBaseTableManager>.Instance.GetEventGiveItem(eventGiveInfos[eventIdx].i16EventUnique.ToString());
				if (!(eventGiveItem == null))
				{
					if (gs_EVENTGIVE_INFO_ACK.bShow)
					{
						// Only give types below 3 reach the decision below and SetEventGiveInfo.
						if (3 > (int)eventGiveInfos[eventIdx].ui8GiveType)
						{
							bool bEventGive = false;
							// Step 0 rows decide by table type. None gives true, PackageOpen gives
							// false, and any other table type except PackageGot also leaves false.
							if (eventGiveItem.iStep == 0)
							{
								eEVENTGIVETYPE tableGiveType = (eEVENTGIVETYPE)eventGiveItem.iType;
								if (tableGiveType != eEVENTGIVETYPE.None)
								{
									if (tableGiveType != eEVENTGIVETYPE.PackageOpen)
									{
										// With a PackageGot table type, the received type decides.
										// None or PackageOpen gives true, and PackageGot gives
										// false. For example, if the server reports PackageOpen,
										// SetEventGiveInfo gets true.
										if (tableGiveType == eEVENTGIVETYPE.PackageGot)
										{
											eEVENTGIVETYPE receivedGiveType = (eEVENTGIVETYPE)eventGiveInfos[eventIdx].ui8GiveType;
											if (receivedGiveType != eEVENTGIVETYPE.None)
											{
												if (receivedGiveType != eEVENTGIVETYPE.PackageOpen)
												{
													if (receivedGiveType == eEVENTGIVETYPE.PackageGot)
													{
														bEventGive = false;
													}
												}
												else
												{
													bEventGive = true;
												}
											}
											else
											{
												bEventGive = true;
											}
										}
									}
								}
								else
								{
									bEventGive = true;
								}
							}
							else
							{
								// Rows with a step other than 0 or 1 are skipped with continue, so
								// SetEventGiveInfo is never called for them.
								if (eventGiveItem.iStep != 1)
								{
									continue;
								}
								// Every branch for a step 1 row leaves bEventGive false, whatever
								// the received give type.
								eEVENTGIVETYPE receivedGiveType = (eEVENTGIVETYPE)eventGiveInfos[eventIdx].ui8GiveType;
								if (receivedGiveType != eEVENTGIVETYPE.None)
								{
									if (receivedGiveType != eEVENTGIVETYPE.PackageOpen)
									{
										if (receivedGiveType == eEVENTGIVETYPE.PackageGot)
										{
											bEventGive = false;
										}
									}
									else
									{
										bEventGive = false;
									}
								}
								else
								{
									bEventGive = false;
								}
							}
							// Records the event unique, the received give type and the computed
							// flag on MyCharInfo.
							NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.SetEventGiveInfo(eventGiveInfos[eventIdx].i16EventUnique, eventGiveInfos[eventIdx].ui8GiveType, bEventGive);
						}
					}
				}
			}
		}

		/// <summary>
		/// Forwards the sub-character fields to NrQuestSystem.SubCharProcess.
		/// </summary>
		public static void GS_CHARACTER_SUBCHARKIND_SET_ACK(NkDeserializePacket kDeserializePacket)
		{
			GS_CHARACTER_SUBCHARKIND_SET_ACK gs_CHARACTER_SUBCHARKIND_SET_ACK = kDeserializePacket.GetPacket<GS_CHARACTER_SUBCHARKIND_SET_ACK>();
			NrTSingleton<NrQuestSystem>.Instance.SubCharProcess(gs_CHARACTER_SUBCHARKIND_SET_ACK.i16CharUnique, gs_CHARACTER_SUBCHARKIND_SET_ACK.i32SubCharKind, gs_CHARACTER_SUBCHARKIND_SET_ACK.i8SubCharIndex, gs_CHARACTER_SUBCHARKIND_SET_ACK.i8Type);
		}

		/// <summary>
		/// The header is read, and the only effect is setting IsRecievedEndPacket on
		/// NrGlobalReference.
		/// </summary>
		public static void GS_CLIENT_INIT_END_NFY(NkDeserializePacket kDeserializePacket)
		{
			GS_CLIENT_INIT_END_NFY gs_CLIENT_INIT_END_NFY = kDeserializePacket.GetPacket<GS_CLIENT_INIT_END_NFY>();
			NrGlobalReference.Instance.IsRecievedEndPacket = true;
		}

		public static void GS_CLIENT_REFRESH_ACK(NkDeserializePacket kDeserializePacket)
		{
			GS_CLIENT_REFRESH_ACK gs_CLIENT_REFRESH_ACK = kDeserializePacket.GetPacket<GS_CLIENT_REFRESH_ACK>();
			// Other characters are deleted first, when si32DeleteCharAll is 1, so the character
			// sent below is set into a cleared manager.
			if (gs_CLIENT_REFRESH_ACK.si32DeleteCharAll == 1)
			{
				NrTSingleton<NrCharacterManager>.Instance.DeleteCharAllExceptMyChar();
			}
			TsLog.Log("GS_CLIENT_REFRESH_ACK " + Time.time, new object[0]);
			// When si32QuitBattle is 1, the battle result message is dispatched through
			// MsgHandler.
			if (gs_CLIENT_REFRESH_ACK.si32QuitBattle == 1)
			{
				MsgHandler.Handle("Rcv_BATTLE_RESULT", new object[0]);
			}
			// The server time is stored together with realtimeSinceStartup taken at the same
			// moment, which pairs the two clocks.
			Plugin_Common.SERVERTIME = gs_CLIENT_REFRESH_ACK.ServerTime;
			Plugin_Common.CLIENTTIME = Time.realtimeSinceStartup;
			// A NEW_MAKECHAR_INFO record follows the header and must be read before the territory
			// records.
			NEW_MAKECHAR_INFO needkakfor = kDeserializePacket.GetPacket<NEW_MAKECHAR_INFO>();
			NrTSingleton<NrCharacterManager>.Instance.SetChar(needkakfor, false);
			// Territories are removed before the i8TerritoryCnt records are read, so the list is
			// replaced rather than merged.
			TerritoryInfoManager.GetInstance().RemoveAll();
			for (int i = 0; i < (int)gs_CLIENT_REFRESH_ACK.i8TerritoryCnt; i++)
			{
				TERRITORY_INFO territoryInfo = kDeserializePacket.GetPacket<TERRITORY_INFO>();
				TerritoryInfoManager.GetInstance().SetInfo(territoryInfo);
			}
			// Wars and client NPCs are cleared here. Client NPCs are added again for the current
			// map in GS_CLIENT_REFRESH_END.
			NrTSingleton<WarManager>.Instance.Clear();
            NrTSingleton<NrQuestSystem>.Instance.ClearClientNpc();
        }

		public static void GS_CLIENT_REFRESH_END(NkDeserializePacket kDeserializePacket)
		{
			GS_CLIENT_REFRESH_END gs_CLIENT_REFRESH_END = kDeserializePacket.GetPacket<GS_CLIENT_REFRESH_END>();
			// A nonzero bEnd logs an error and returns. It skips every restore step below,
			// including OnReloginRefreshComplete.
			if (gs_CLIENT_REFRESH_END.bEnd != 0)
			{
				TsLog.LogError("GS_CLIENT_REFRESH_END is Failed : {0}", new object[]
				{
					gs_CLIENT_REFRESH_END.bEnd
				});
				return;
			}
			DLG_TerritoryMain territoryMain = UIMgr.Instance.Get<DLG_TerritoryMain>(G_ID.TERRITORY_MAIN_DLG, string.Empty);
			if (territoryMain != null)
			{
				territoryMain.ReloginRefreshAssemblyArea();
			}
			NrMyCharInfo myCharInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;
			if (myCharInfo != null)
			{
				// Adds client NPCs for the map index and section of the player's own character,
				// but only when MyCharInfo exists.
				NrTSingleton<NrQuestSystem>.Instance.AddClientNpc((int)myCharInfo.m_kCharMapInfo.m_siMapIndex, (short)myCharInfo.m_kCharMapInfo.m_siSectionID);
			}
			// After the dungeon triggers are restarted and any open mobile event dialog is closed,
			// auto-relogin is told the refresh is complete and the new mail count is checked.
			EventTriggerDungeonManager.Instance.ActionTrigger_ReStart();
			if (NrTSingleton<FormsManager>.Instance.IsShow(G_ID.NEW_MOBILE_DIALOG))
			{
				NrTSingleton<FormsManager>.Instance.CloseForm(G_ID.NEW_MOBILE_DIALOG);
			}
			NrTSingleton<CAutoRelogin>.Instance.OnReloginRefreshComplete();
			NrTSingleton<MailBoxManager>.Instance.Check_NewMail_Count();
		}

		/// <summary>
		/// Closes the synthetic item form if it is shown. The packet body is not read.
		/// </summary>
		public static void GS_SYNTHETIC_ITEM_RANK_SET_ACK(NkDeserializePacket kDeserializePacket)
		{
			if (NrTSingleton<FormsManager>.Instance.IsShow(G_ID.SYNTHETIC_ITEM))
			{
				NrTSingleton<FormsManager>.Instance.CloseForm(G_ID.SYNTHETIC_ITEM);
			}
		}

		/// <summary>
		/// The rank data reaches the dialog only while the form is shown; otherwise the result is
		/// dropped.
		/// </summary>
		public static void GS_SYNTHETIC_ITEM_RANK_GET_ACK(NkDeserializePacket kDeserializePacket)
		{
			GS_SYNTHETIC_ITEM_RANK_GET_ACK gs_SYNTHETIC_ITEM_RANK_GET_ACK = kDeserializePacket.GetPacket<GS_SYNTHETIC_ITEM_RANK_GET_ACK>();
			if (NrTSingleton<FormsManager>.Instance.IsShow(G_ID.SYNTHETIC_ITEM))
			{
				DLG_SyntheticItem dlg_SyntheticItem = NrTSingleton<FormsManager>.Instance.GetForm(G_ID.SYNTHETIC_ITEM) as DLG_SyntheticItem;
				dlg_SyntheticItem.SetRankData(gs_SYNTHETIC_ITEM_RANK_GET_ACK);
			}
		}

		public static void GS_MOBILEEVENT_END_ACK(NkDeserializePacket kDeserializePacket)
		{
			GS_MOBILEEVENT_END_ACK gs_MOBILEEVENT_END_ACK = kDeserializePacket.GetPacket<GS_MOBILEEVENT_END_ACK>();
			// On success, the reward runs only if the mobile event dialog exists and its step is
			// at least 4.
			if (gs_MOBILEEVENT_END_ACK.i32Result == 0)
			{
				DLG_MobileEvent_mobile dlg_MobileEvent_mobile = NrTSingleton<FormsManager>.Instance.GetForm(G_ID.NEW_MOBILE_DIALOG) as DLG_MobileEvent_mobile;
				if (dlg_MobileEvent_mobile != null && (int)dlg_MobileEvent_mobile.getStep() >= 4)
				{
					// The reward dialog is loaded, filled with the item id, its name and two
					// interface texts, then shown, and an audio clip is requested to play once it
					// is downloaded.
					DLG_CommonReward dlg_CommonReward = NrTSingleton<FormsManager>.Instance.LoadForm(G_ID.COMMON_REAWARD) as DLG_CommonReward;
					if (dlg_CommonReward != null)
					{
						dlg_CommonReward.SetInfo(900059L, NrTSingleton<TableText>.Instance.GetTextByInterface("2652"), Item_Total_Manager.Get_Instance().GetItemNameByItemID(900059L), NrTSingleton<TableText>.Instance.GetTextByInterface("2653"));
						dlg_CommonReward.Show();
						TsAudioManager.Container.RequestAudioClip("UI_SFX", "JANGBI-MOTION", "ITEM", new TsBundle.PostProcPerItem(NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay));
					}
					dlg_MobileEvent_mobile.Close();
					// BGM is unmuted before RefreshAllMuteAudio, so the refresh applies the new
					// BGM setting.
					TsAudio.SetMuteAudioType(EAudioType.BGM, false);
					TsAudio.RefreshAllMuteAudio();
				}
			}
			else if (gs_MOBILEEVENT_END_ACK.i32Result == -1)
			{
				Main_UI_SystemMessage.ADDMessage(NrTSingleton<TableText>.Instance.GetTextByNotify("650"));
				NrTSingleton<FormsManager>.Instance.CloseForm(G_ID.NEW_MOBILE_ENTER_DIALOG);
				NrTSingleton<FormsManager>.Instance.CloseForm(G_ID.NEW_MOBILE_DIALOG);
			}
		}

		public static void GS_MOBILEEVENT_CHECK_ACK(NkDeserializePacket kDeserializePacket)
		{
			GS_MOBILEEVENT_CHECK_ACK gs_MOBILEEVENT_CHECK_ACK = kDeserializePacket.GetPacket<GS_MOBILEEVENT_CHECK_ACK>();
			if (gs_MOBILEEVENT_CHECK_ACK.i32Result == 0)
			{
				// On success, the event index is copied from the enter dialog into the newly
				// loaded event dialog before the enter dialog is closed.
				DLG_MobileEventEnter_mobile dlg_MobileEventEnter_mobile = NrTSingleton<FormsManager>.Instance.GetForm(G_ID.NEW_MOBILE_ENTER_DIALOG) as DLG_MobileEventEnter_mobile;
				DLG_MobileEvent_mobile dlg_MobileEvent_mobile = NrTSingleton<FormsManager>.Instance.LoadForm(G_ID.NEW_MOBILE_DIALOG) as DLG_MobileEvent_mobile;
				dlg_MobileEvent_mobile.SetEventIndex(dlg_MobileEventEnter_mobile.GetEventIndex());
				NrTSingleton<FormsManager>.Instance.CloseForm(G_ID.NEW_MOBILE_ENTER_DIALOG);
			}
			else
			{
				// Any nonzero result shows a notice and closes the enter dialog.
				Main_UI_SystemMessage.ADDMessage(NrTSingleton<TableText>.Instance.GetTextByNotify("649"));
				NrTSingleton<FormsManager>.Instance.CloseForm(G_ID.NEW_MOBILE_ENTER_DIALOG);
			}
		}

		public static void GS_RECOMMENDFRIEND_LOGIN_ACK(NkDeserializePacket kDeserializePacket)
		{
			GS_RECOMMENDFRIEND_LOGIN_ACK l_cACK = kDeserializePacket.GetPacket<GS_RECOMMENDFRIEND_LOGIN_ACK>();
		}

		public static void GS_BUFF_TRANSFORMATION_INFO_ACK(NkDeserializePacket kDeserializePacket)
		{
			// Forwards the character unique and transformation kind to NrCharacterManager.
			GS_BUFF_TRANSFORMATION_INFO_ACK buff_TRANSFORMATION_INFO_ACK = kDeserializePacket.GetPacket<GS_BUFF_TRANSFORMATION_INFO_ACK>();
			NrTSingleton<NrCharacterManager>.Instance.SetBuffTransformationInfo(buff_TRANSFORMATION_INFO_ACK.i16CharUnique, buff_TRANSFORMATION_INFO_ACK.i32TransformationCharKind);
		}

		public static void GS_MILITARY_SOL_SYNC_NFY(NkDeserializePacket kDeserializePacket)
		{
		}

		public static void GS_CONTENTS_DISABLE_INFO_ACK(NkDeserializePacket kDeserializePacket)
		{
			GS_CONTENTS_DISABLE_INFO_ACK gs_CONTENTS_DISABLE_INFO_ACK = kDeserializePacket.GetPacket<GS_CONTENTS_DISABLE_INFO_ACK>();
			// A count of zero or below returns before any allocation or read.
			if (0 >= (int)gs_CONTENTS_DISABLE_INFO_ACK.i16Count)
			{
				return;
			}
			CONTENTS_DISABLE[] disableInfos = new CONTENTS_DISABLE[(int)gs_CONTENTS_DISABLE_INFO_ACK.i16Count];
			for (int i = 0; i < (int)gs_CONTENTS_DISABLE_INFO_ACK.i16Count; i++)
			{
				disableInfos[i] = kDeserializePacket.GetPacket<CONTENTS_DISABLE>();
				// Each record is added to NrContentsDisableManager as it is read. The manager is
				// not cleared first, so entries from earlier packets remain, unlike
				// GS_SYSTEM_ON_OFF_NFY.
				NrTSingleton<NrContentsDisableManager>.Instance.Add(disableInfos[i]);
			}
		}

		public static void GS_COMMON_INFO_NOTIFYKEY_ACK(NkDeserializePacket kDeserializePacket)
		{
			GS_COMMON_INFO_NOTIFYKEY_ACK gs_COMMON_INFO_NOTIFYKEY_ACK = kDeserializePacket.GetPacket<GS_COMMON_INFO_NOTIFYKEY_ACK>();
			// Looks up text by group key and text key. An empty result shows nothing.
			string messageText = NrTSingleton<TableText>.Instance.GetText((int)gs_COMMON_INFO_NOTIFYKEY_ACK.i16GroupKey, gs_COMMON_INFO_NOTIFYKEY_ACK.i32TextKey.ToString());
			if (messageText != string.Empty)
			{
				Main_UI_SystemMessage.ADDMessage(messageText, SYSTEM_MESSAGE_TYPE.SHOW_CENTER_MSG);
			}
		}

		public static void GS_GM_COMMAND_VALDATEC_RELOAD_RESULT_NFY(NkDeserializePacket kDeserializePacket)
		{
			GS_GM_COMMAND_VALDATEC_RELOAD_RESULT_NFY gs_GM_COMMAND_VALDATEC_RELOAD_RESULT_NFY = kDeserializePacket.GetPacket<GS_GM_COMMAND_VALDATEC_RELOAD_RESULT_NFY>();
			// The five label and value lines are pushed only when the system chat dialog exists.
			SystemChatDlg systemChatDlg = NrTSingleton<FormsManager>.Instance.GetForm(G_ID.SYSTEM_CHAT_DLG) as SystemChatDlg;
			if (systemChatDlg != null)
			{
				systemChatDlg.PushMsg(NrTSingleton<TableText>.Instance.GetTextByInterface("2579"), gs_GM_COMMAND_VALDATEC_RELOAD_RESULT_NFY.bResult.ToString());
				systemChatDlg.PushMsg(NrTSingleton<TableText>.Instance.GetTextByInterface("3031"), gs_GM_COMMAND_VALDATEC_RELOAD_RESULT_NFY.i16FailWorldID.ToString());
				systemChatDlg.PushMsg(NrTSingleton<TableText>.Instance.GetTextByInterface("2898"), gs_GM_COMMAND_VALDATEC_RELOAD_RESULT_NFY.i16FailChannelID.ToString());
				systemChatDlg.PushMsg(NrTSingleton<TableText>.Instance.GetTextByInterface("329"), TKString.NEWString(gs_GM_COMMAND_VALDATEC_RELOAD_RESULT_NFY.szFailSvrName));
				systemChatDlg.PushMsg(NrTSingleton<TableText>.Instance.GetTextByInterface("3032"), TKString.NEWString(gs_GM_COMMAND_VALDATEC_RELOAD_RESULT_NFY.szValdatecFile));
			}
		}

		public static void GS_EVENTITEM_GIVE_ACK(NkDeserializePacket kDeserializePacket)
		{
			GS_EVENTITEM_GIVE_ACK gs_EVENTITEM_GIVE_ACK = kDeserializePacket.GetPacket<GS_EVENTITEM_GIVE_ACK>();
			string messageText = string.Empty;
			// Results 1 to 3 leave the messageText empty, so no message is shown. Unknown results return
			// straight away.
			switch ((int)gs_EVENTITEM_GIVE_ACK.i8Result)
			{
			case 0:
				messageText = NrTSingleton<TableText>.Instance.GetTextByInterface("2920");
				break;
			case 1:
			case 2:
			case 3:
				break;
			case -1:
				messageText = NrTSingleton<TableText>.Instance.GetTextByInterface("2908");
				break;
			case -2:
				messageText = NrTSingleton<TableText>.Instance.GetTextByInterface("2909");
				break;
			case -3:
				// This result takes its text from the Notify group; the other results use
				// Interface texts.
				messageText = NrTSingleton<TableText>.Instance.GetTextByNotify("2283");
				break;
			case -4:
				messageText = NrTSingleton<TableText>.Instance.GetTextByInterface("2879");
				break;
			default:
				return;
			}
			if (messageText != string.Empty)
			{
				Main_UI_SystemMessage.ADDMessage(messageText, SYSTEM_MESSAGE_TYPE.SHOW_CENTER_MSG);
			}
		}

		public static void GS_GAME_EVENT_ADD_NEW_NFY(NkDeserializePacket kDeserializePacket)
		{
			GS_GAME_EVENT_ADD_NEW_NFY gs_GAME_EVENT_ADD_NEW_NFY = kDeserializePacket.GetPacket<GS_GAME_EVENT_ADD_NEW_NFY>();
			// Each GAME_EVENT_INFO_NEW record is added to NrEventInfoManager as it is read, then
			// one refresh with true runs after the loop. EventManager is not touched here, unlike
			// GS_GAME_EVENT_ADD_NFY.
			GAME_EVENT_INFO_NEW[] eventInfos = new GAME_EVENT_INFO_NEW[(int)gs_GAME_EVENT_ADD_NEW_NFY.event_num];
			for (short eventIdx = 0; eventIdx < gs_GAME_EVENT_ADD_NEW_NFY.event_num; eventIdx++)
			{
				eventInfos[(int)eventIdx] = kDeserializePacket.GetPacket<GAME_EVENT_INFO_NEW>();
				NrTSingleton<NrEventInfoManager>.Instance.AddActive(eventInfos[(int)eventIdx]);
			}
			NrTSingleton<NrEventInfoManager>.Instance.RefreshEventInfo(true);
		}

		public static void GS_SET_MINE_EMPLOY_MILITARY_ACK(NkDeserializePacket kDeserializePacket)
		{
		}

		public static void GS_OTHERCOUNTRY_DIPLOMACY_NEED_ACK(NkDeserializePacket kDeserializePacket)
		{
			GS_OTHERCOUNTRY_DIPLOMACY_NEED_ACK gs_OTHERCOUNTRY_DIPLOMACY_NEED_ACK = kDeserializePacket.GetPacket<GS_OTHERCOUNTRY_DIPLOMACY_NEED_ACK>();
			string messageText = string.Empty;
			// The text always starts with "Type : ", so it is never empty and the notice is shown
			// every time.
			messageText = "Type : " + gs_OTHERCOUNTRY_DIPLOMACY_NEED_ACK.i16Type;
			if (string.Empty != messageText)
			{
				Main_UI_SystemMessage.ADDMessage(messageText, SYSTEM_MESSAGE_TYPE.SHOW_CENTER_MSG);
			}
		}

		public static void GS_FIRST_LOGIN_TODAY_NFY(NkDeserializePacket kDeserializePacket)
		{
			GS_FIRST_LOGIN_TODAY_NFY gs_FIRST_LOGIN_TODAY_NFY = kDeserializePacket.GetPacket<GS_FIRST_LOGIN_TODAY_NFY>();
			NrMyCharInfo myCharInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;
			// Copies the first-login flag into MyCharInfo. MyCharInfo is expected to be set.
			myCharInfo.m_IsFirstLogin = gs_FIRST_LOGIN_TODAY_NFY.bIsFirstLoginTime;
		}

		public static void GS_SYSTEM_ON_OFF_NFY(NkDeserializePacket kDeserializePacket)
		{
			GS_SYSTEM_ON_OFF_NFY gs_SYSTEM_ON_OFF_NFY = kDeserializePacket.GetPacket<GS_SYSTEM_ON_OFF_NFY>();
			// The debug log is written only when NrDebugInspector reports auth level 31.
			if (NrDebugInspector.IsAuthLevel(31))
			{
				UnityEngine.Debug.Log("--- NrReceiveGame_Guild.cs -- GS_SYSTEM_ON_OFF_NFY -- l_cACK.m_nCount -- " + gs_SYSTEM_ON_OFF_NFY.m_nCount + " -- " + Environment.TickCount);
			}
			// System entries are cleared before the m_nCount records are read, so each packet
			// replaces the previous state. A count of zero leaves them all cleared.
			NrTSingleton<NrContentsDisableManager>.Instance.Clear_System();
			for (int i = 0; i < gs_SYSTEM_ON_OFF_NFY.m_nCount; i++)
			{
				Plugin_Common.System_On_Off system_On_Off = kDeserializePacket.GetPacket<Plugin_Common.System_On_Off>();
				NrTSingleton<NrContentsDisableManager>.Instance.Set_System(system_On_Off);
			}
		}
	}
}
