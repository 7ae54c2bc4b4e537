/*
 * Client-side handlers for game-server packets: each static method takes a deserializer, reads the
 * fixed header with GetPacket and, for list packets, reads the count-driven sub-records that
 * follow from the same stream in order. What is read goes into shared singletons (the player's
 * character info, chat, whisper, military-unity and broadcast managers) and into any open dialogs.
 * Text notices are built from table text with placeholder values and sent to the system message
 * area. CommonNotify turns a notify enum plus parameters into such a notice.
 * MsgBoxScenarioIntrusion goes the other way, turning message-box parameters into an intrusion
 * request.
 */
using System;
using Protocol;
using Protocol.Plugin;
using Protocol.Plugin.Define;
using PROTOCOL.GAME;
using PROTOCOL.LOGIN;
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine;
namespace PROTOCOL
{
    partial class NrReceiveGame
    {
        public static void GS_CHARACTER_BATTLEINFO_ACK(NkDeserializePacket kDeserializePacket)
        {
            GAME.GS_CHARACTER_BATTLEINFO_ACK kReceive = kDeserializePacket.GetPacket<PROTOCOL.GAME.GS_CHARACTER_BATTLEINFO_ACK>();
            // The raw byte from the packet is cast straight to the enum, so the server's values
            // must match E_BF_AUTO_TYPE's numbering.
            E_BF_AUTO_TYPE eAutoCTBattle = (E_BF_AUTO_TYPE)kReceive.ui8AutoBattle;
            // Only a change of mode is applied; a repeated value leaves state and force targets
            // untouched.
            if (NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.GetAutoBattle() != eAutoCTBattle)
            {
                NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.SetAutoBattle(eAutoCTBattle);
                // Turning auto battle off clears every forced target, but only when a battle
                // client exists, so this is safe outside battle.
                if (eAutoCTBattle == E_BF_AUTO_TYPE.OFF)
                {
                    if (Battle.GetClient() != null)
                    {
                        Battle.GetClient().RemoveAllForceTarget();
                    }
                }
            }
        }

        /// <summary>
        /// Message-box callback with the MsgBoxUI signature; a_Object must be a Battle_Param whose
        /// m_iParam has at least two entries, or the cast or indexing throws.
        /// </summary>
        public static void MsgBoxScenarioIntrusion(MsgBoxUI MsgBox,object a_Object)
        {
            Battle_Param param = (Battle_Param)a_Object;
            GAME.GS_BATTLE_INTRUSION_REQ kRequest = new GS_BATTLE_INTRUSION_REQ();
            // Index 0 is narrowed to Int16 and index 1 to a byte; in an unchecked context
            // out-of-range values wrap silently instead of failing.
            kRequest.i16CharUnique = (Int16)param.m_iParam[0];
            kRequest.i8State = (byte)param.m_iParam[1];
            SendPacket.GetInstance().SendObject(GAME.ID.ePACKET_ID.GS_BATTLE_INTRUSION_REQ, kRequest);
        }

        public static void GS_SOCIAL_ANIMATION_ACK(NkDeserializePacket kDeserializePacket)
        {
            GS_SOCIAL_ANIMATION_ACK sPacket = kDeserializePacket.GetPacket<GS_SOCIAL_ANIMATION_ACK>();
            // A CID the character manager does not know is ignored, so late packets for characters
            // that have left the view do nothing.
            NrCharBase charBase = NrTSingleton<NrCharacterManager>.Instance.GetCharByCID(sPacket.siInt64CID);

            if (charBase != null)
            {
                // Both packet integers are cast directly to the animation type and kind enums, so
                // their numbering must match the server.
                charBase.SetSocialAnimation((NrCharDefine.eCharAnimationType)sPacket.siInt32AniType, (NrCharDefine.eCharAnimationKind)sPacket.m_nKind);
            }
        }

        public static void GS_COOLTIME_LIST_NFY(NkDeserializePacket kDeserializePacket)
        {
        }

        public static void GS_COOLTIME_REMOVE_NFY(NkDeserializePacket kDeserializePacket)
        {
        }

        public static void GS_CHAR_DETAIL_INFO_NFY(NkDeserializePacket kDeserializePacket)
        {
            GAME.GS_CHAR_DETAIL_INFO_NFY kRecv = kDeserializePacket.GetPacket<PROTOCOL.GAME.GS_CHAR_DETAIL_INFO_NFY>();

            // Exactly ui8Count CHAR_DETAIL_INFO records follow the header; each must be read in
            // turn or the stream falls out of step.
            for (int i = 0; i < kRecv.ui8Count; i++)
            {
                GAME.CHAR_DETAIL_INFO kInfo = kDeserializePacket.GetPacket<PROTOCOL.GAME.CHAR_DETAIL_INFO>();

                // Every detail value is stored first, so the territory dialog reads the new value
                // when it refreshes just below.
                NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.SetCharDetail(kInfo.i32DetailType, kInfo.i64DetailValue);

                // 성 봉인
                if (kInfo.i32DetailType > 5 && kInfo.i32DetailType < 16)
                {
                    DLG_TerritoryMain dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<DLG_TerritoryMain>((G_ID)G_ID.TERRITORY_MAIN_DLG, string.Empty);
                    // The refresh happens once per matching record, so a packet carrying three
                    // such types refreshes the dialog three times, and nothing happens if the
                    // dialog is not loaded.
                    if (null != dlg)
                        dlg.Set_CellSeal();
                }
            }
        }

        public static void GS_PCROOM_POINT_NFY(NkDeserializePacket kDeserializePacket)
        {
            GAME.GS_PCROOM_POINT_NFY kRecv = kDeserializePacket.GetPacket<GAME.GS_PCROOM_POINT_NFY>();

            //DetailType 업데이트 추가
            NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.SetCharDetail(kRecv.i32DetailType, kRecv.i64DetailVal);

            // The "2222" Notify entry is used as a template whose "point" placeholder receives
            // i32Point; the result is written into pcPoint.
            String str = NrTSingleton<TableText>.Instance.GetText("Notify", "2222");
            String pcPoint = String.Empty;
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref pcPoint, str, "point", kRecv.i32Point);

            // The notice is added after the detail update, so any UI reacting to it already sees
            // the new value.
            Main_UI_SystemMessage.ADDMessage(pcPoint);
        }

        public static void GS_COMMON_INFO_ACK(NkDeserializePacket kDeserializePacket)
        {
            GAME.GS_COMMON_INFO_ACK kRecv = kDeserializePacket.GetPacket<GAME.GS_COMMON_INFO_ACK>();
            eCOMMON_INFO eType = (eCOMMON_INFO)kRecv.i32Type;
            // Only SKILL_INFO_ACK is handled, and only by logging its type; every other type falls
            // through with no effect.
            switch (eType)
            {
                case eCOMMON_INFO.SKILL_INFO_ACK:
                    TsLog.Log("Type : " + kRecv.i32Type.ToString());
                    break;
            }
        }

        public static void GS_COMMON_INFO_NOTIFY_ACK(NkDeserializePacket kDeserializePacket)
        {
            GAME.GS_COMMON_INFO_NOTIFY_ACK kRecv = kDeserializePacket.GetPacket<GAME.GS_COMMON_INFO_NOTIFY_ACK>();

            // The fixed-size character field becomes a managed string; an empty result means the
            // server sent no text, and nothing is shown.
            String strSystemMessage = TKString.NEWString(kRecv.strNotify);

            if (strSystemMessage != string.Empty)
            {
                Main_UI_SystemMessage.ADDMessage(strSystemMessage, SYSTEM_MESSAGE_TYPE.NORMAL_SMALL_MESSAGE);
            }
        }

        public static void GS_COMMON_NOTIFY_NFY(NkDeserializePacket kDeserializePacket)
        {
            GAME.GS_COMMON_NOTIFY_NFY kRecv = kDeserializePacket.GetPacket<GAME.GS_COMMON_NOTIFY_NFY>();

			// Three notify kinds are handled; any other notiType is read and dropped.
			if (kRecv.notiType == (byte)GAME.GS_COMMON_NOTIFY_NFY.eNOTI_TYPE.Type_Old)
			{
				String val1 = TKString.NEWString(kRecv.strValue1);
				String val2 = TKString.NEWString(kRecv.strValue2);
				String val3 = TKString.NEWString(kRecv.strValue3);
				String val4 = TKString.NEWString(kRecv.strValue4);

				// Each string value falls back to its numeric twin when empty, so with strValue1
				// empty and value1 = 50, the "val1" placeholder becomes "50".
				if (val1 == string.Empty)
					val1 = kRecv.value1.ToString();
				if (val2 == string.Empty)
					val2 = kRecv.value2.ToString();
				if (val3 == string.Empty)
					val3 = kRecv.value3.ToString();
				if (val4 == string.Empty)
					val4 = kRecv.value4.ToString();

                // The template comes from the table named by langType at key langIdx, and
                // ReplaceParam writes the filled text back into the same variable it reads from.
                string Notify_Message = NrTSingleton<TableText>.Instance.GetText(kRecv.langType, kRecv.langIdx.ToString());
                NrTSingleton<CTextParser>.Instance.ReplaceParam(ref Notify_Message, Notify_Message, "val1", val1, "val2", val2, "val3", val3, "val4", val4);

				DLG_Notify_Message_mobile.SetNotifyMsg(Notify_Message);
			}
			else if (kRecv.notiType == (byte)GAME.GS_COMMON_NOTIFY_NFY.eNOTI_TYPE.Item_UseItemGet)
			{
				// value1 is passed as a long and value2 is narrowed to int, so a value2 above int
				// range would be truncated.
				DLG_Notify_Message_mobile.UseItemMsg((long)kRecv.value1, (int)kRecv.value2);
			}
			else if (kRecv.notiType == (byte)GAME.GS_COMMON_NOTIFY_NFY.eNOTI_TYPE.Guild_SetFortressState)
			{
				String Notify_Message = NrTSingleton<TableText>.Instance.GetText(kRecv.langType, kRecv.langIdx.ToString());

				String strValue1 = TKString.NEWString(kRecv.strValue1);
				String strValue2 = TKString.NEWString(kRecv.strValue2);

				// The "hour" placeholder is filled only when strValue2 has text; otherwise only
				// "guildname" is replaced and any hour placeholder stays in the template.
				if (strValue2 != string.Empty)
				{
					NrTSingleton<CTextParser>.Instance.ReplaceParam(ref Notify_Message, Notify_Message, "guildname", strValue1, "hour", strValue2);
				}
				else
				{
					NrTSingleton<CTextParser>.Instance.ReplaceParam(ref Notify_Message, Notify_Message, "guildname", strValue1);
				}
				Main_UI_SystemMessage.ADDMessage(Notify_Message);
			}
        }

        public static void GS_CHARACTER_NOTIFY_NFY(NkDeserializePacket kDeserializePacket)
        {
            GAME.GS_CHARACTER_NOTIFY_NFY kRecv = kDeserializePacket.GetPacket<PROTOCOL.GAME.GS_CHARACTER_NOTIFY_NFY>();

            // Exactly cnt CHARACTER_NOTIFY records follow the header, each added in arrival order.
            for (int i = 0; i < kRecv.cnt; i++)
            {
                CHARACTER_NOTIFY Noti = kDeserializePacket.GetPacket<CHARACTER_NOTIFY>();
                NrTSingleton<UserData>.Instance.Notify.AddNoti(Noti);
            }
        }

        public static void GS_CHARACTER_MILITARYUNITY_SET_ACK(NkDeserializePacket kDeserializePacket)
        {
            GAME.GS_CHARACTER_MILITARYUNITY_SET_ACK kRecv = kDeserializePacket.GetPacket<GAME.GS_CHARACTER_MILITARYUNITY_SET_ACK>();

            // A packet with null data is ignored entirely, including the rank, the map and the
            // dialog refreshes.
            if (kRecv.data != null)
            {
                // Data and rank are stored before Sort, so the sort sees the new entry and the
                // dialogs below draw the sorted list.
                NrTSingleton<MilitaryUnitySystem>.Instance.SetData(kRecv.data);
                NrTSingleton<MilitaryUnitySystem>.Instance.MY_RANK = kRecv.i16MyRank;
                NrTSingleton<MilitaryUnitySystem>.Instance.Sort();

                // 월드맵에 보이는 성(?) 깃발 업데이트 요청
                if (null != Camera.main)
                {
                    NrWorldDungeonManager worldDungeonMgr = Camera.main.gameObject.GetComponent<NrWorldDungeonManager>();
                    if (null != worldDungeonMgr)
                    {
                        worldDungeonMgr.Set_CastleConquestStateChange(kRecv.data.m_i32CastleUnique);
                    }
                }

                // GetForm returns null for a dialog that is not loaded, so each refresh runs only
                // when that dialog exists.
                DLG_MilitaryUnity dlg = NrTSingleton<UnityForms.FormsManager>.Instance.GetForm(G_ID.MILITARY_UNITE) as DLG_MilitaryUnity;
                if (null != dlg)
                {
                    dlg.DrawList();
                }

                DLG_UnityPointGet unitydlg = NrTSingleton<UnityForms.FormsManager>.Instance.GetForm(G_ID.MILITARY_UNITE_POINT_GET) as DLG_UnityPointGet;
                if (null != unitydlg)
                {
                    unitydlg.RefreshList();
                }
            }
        }

        public static void GS_CHARACTER_MILITARYUNITY_GET_ACK(NkDeserializePacket kDeserializePacket)
        {
        }

        public static void GS_MILITARYUNITY_RANKING_ACK(NkDeserializePacket kDeserializePacket)
        {
            GAME.GS_MILITARYUNITY_RANKING_ACK kRecv = kDeserializePacket.GetPacket<GAME.GS_MILITARYUNITY_RANKING_ACK>();
            DLG_MilitaryUnity dlg = NrTSingleton<UnityForms.FormsManager>.Instance.GetForm(G_ID.MILITARY_UNITE) as DLG_MilitaryUnity;
            // The array holds the records, but they are used only to feed the dialog; all i32Count
            // records must still be read to consume the packet.
            GAME.MILITARYRANKINGINFO[] data = new MILITARYRANKINGINFO[kRecv.i32Count];
            int i;
            for (i = 0; i < kRecv.i32Count; i++)
            {
                data[i] = kDeserializePacket.GetPacket<GAME.MILITARYRANKINGINFO>();
                // Without an open ranking dialog the rows are read and discarded; only the
                // player's rank below is kept.
                if (dlg != null)
                    dlg.AddRankData(data[i]);
            }

            // The rank is stored before CompleteLoadRankingData, so the dialog can use it when it
            // finalises the list.
            NrTSingleton<MilitaryUnitySystem>.Instance.MY_RANK = kRecv.i16MyRank;

            if (dlg != null)
                dlg.CompleteLoadRankingData();
        }

        public static void GS_MILITARYUNITY_CLEAR_NFY(NkDeserializePacket kDeserializePacket)
        {
        }

		/// <summary>
		/// Builds a system notice from a notify enum; strName fills "targetname" placeholders and
		/// the two Int64 values are used only by the cases that read them.
		/// </summary>
		public static void CommonNotify(eCOMMON_NOTIFY eCommonNotify, String strName, Int64 i64Param1, Int64 i64Param2)
		{
			// Notify_Message stays empty for cases that set no text, and the check at the end then
			// shows nothing.
			String Notify_Message = string.Empty;
			String param = string.Empty;

			switch (eCommonNotify)
			{
				case eCOMMON_NOTIFY.COMMON_NOTIFY_GDMRESULT_LOSE:
					// Win and lose results show text only when both parameters are positive; with
					// i64Param1 = 0 no notice appears.
					if (i64Param1 > 0 && i64Param2 > 0)
					{
						Notify_Message = NrTSingleton<TableText>.Instance.GetTextByNotify("386");
					}
					break;
				case eCOMMON_NOTIFY.COMMON_NOTIFY_GDMRESULT_WIN:
					if (i64Param1 > 0 && i64Param2 > 0)
					{
						Notify_Message = NrTSingleton<TableText>.Instance.GetTextByNotify("385");
					}
					break;
				case eCOMMON_NOTIFY.COMMON_NOTIFY_CONVERSION_TYPE_CP:
					// Here the table text is a template, so it goes into param and ReplaceParam
					// writes the filled result into Notify_Message.
					param = NrTSingleton<TableText>.Instance.GetTextByNotify("395");
					NrTSingleton<CTextParser>.Instance.ReplaceParam(ref Notify_Message, param, "targetname", strName);
                    break;
                case eCOMMON_NOTIFY.COMMON_NOTIFY_CONVERSION_TYPE_ALLIANCECOMMON:
					Notify_Message = NrTSingleton<TableText>.Instance.GetTextByNotify("397");
                    break;
				case eCOMMON_NOTIFY.COMMON_NOTIFY_CONVERSION_TYPE_ALLIANCEPRESTIGE:
					Notify_Message = NrTSingleton<TableText>.Instance.GetTextByNotify("279");
                    break;
				case eCOMMON_NOTIFY.COMMON_NOTIFY_CONVERSION_TYPE_ALLIANCEWEALTH:
                    break;
				case eCOMMON_NOTIFY.COMMON_NOTIFY_CONVERSION_TYPE_CHECKEDPOINT:
					Notify_Message = NrTSingleton<TableText>.Instance.GetTextByNotify("2037");
					break;
				case eCOMMON_NOTIFY.COMMON_NOTIFY_CONVERSION_TYPE_MILITARY_RESTORE:
					Notify_Message = NrTSingleton<TableText>.Instance.GetTextByNotify("2043");
					break;
				case eCOMMON_NOTIFY.COMMON_NOTIFY_CONVERSION_TYPE_MILITARYUNITYCASH:
					Notify_Message = NrTSingleton<TableText>.Instance.GetTextByNotify("2039");
					break;
				case eCOMMON_NOTIFY.COMMON_NOTIFY_CONVERSION_TYPE_MILITARYUNITY_MILITARY_RESTORE:
					Notify_Message = NrTSingleton<TableText>.Instance.GetTextByNotify("2043");
					break;
				case eCOMMON_NOTIFY.COMMON_NOTIFY_CONVERSION_TYPE_MILITARYUNITYPRESTIGE:
					Notify_Message = NrTSingleton<TableText>.Instance.GetTextByNotify("2038");
					break;
				case eCOMMON_NOTIFY.COMMON_NOTIFY_CONVERSION_TYPE_PVPSCORE:
					break;
				case eCOMMON_NOTIFY.COMMON_NOTIFY_ITEM_COLLECTION_COMPLETE:
					Notify_Message = NrTSingleton<TableText>.Instance.GetTextByNotify("592");
					break;
				// Only updates character state from i64Param1 narrowed to int; no notice is built.
				case eCOMMON_NOTIFY.COMMON_NOTIFY_ITEM_COLLECTION_GET:
					NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.SetIsGetItem((int)i64Param1);
					break;
				case eCOMMON_NOTIFY.COMMON_NOTIFY_MILITARYUNITYWAR_CHAMPION:
					Notify_Message = NrTSingleton<TableText>.Instance.GetTextByNotify("602");
					break;
				case eCOMMON_NOTIFY.COMMON_NOTIFY_PARTY_CANTENTER:
					Notify_Message = NrTSingleton<TableText>.Instance.GetTextByNotify("2187");
					break;
				case eCOMMON_NOTIFY.COMMON_NOTIFY_PARTY_CANTREQ:
					Notify_Message = NrTSingleton<TableText>.Instance.GetTextByNotify("2190");
					break;
				case eCOMMON_NOTIFY.COMMON_NOTIFY_PARTY_CANT_JOINREQ:
				// Both party refusals share the same table entry.
				case eCOMMON_NOTIFY.COMMON_NOTIFY_PARTY_CANT_REQ_DELETED_COUNT:
					Notify_Message = NrTSingleton<TableText>.Instance.GetTextByNotify("2237");
					break;
				case eCOMMON_NOTIFY.COMMON_NOTIFY_PARTY_CANT_REQ_FIRST:
					Notify_Message = NrTSingleton<TableText>.Instance.GetTextByNotify("2236");
					break;
				case eCOMMON_NOTIFY.COMMON_NOTIFY_PARTY_GIVEPATY:
					Notify_Message = NrTSingleton<TableText>.Instance.GetTextByNotify("2195");
					break;
				case eCOMMON_NOTIFY.COMMON_NOTIFY_PARTY_DONTREQ:
					Notify_Message = NrTSingleton<TableText>.Instance.GetTextByNotify("455");
					break;
				case eCOMMON_NOTIFY.COMMON_NOTIFY_PARTY_NOPARTYMEATING:
					Notify_Message = NrTSingleton<TableText>.Instance.GetTextByNotify("2254");
					break;
				case eCOMMON_NOTIFY.COMMON_NOTIFY_PARTY_PARTYMEATING:
					param = NrTSingleton<TableText>.Instance.GetTextByNotify("2260");
					NrTSingleton<CTextParser>.Instance.ReplaceParam(ref Notify_Message, param, "targetname", strName);
					break;
				case eCOMMON_NOTIFY.COMMON_NOTIFY_PARTY_NOSELECT:
					Notify_Message = NrTSingleton<TableText>.Instance.GetTextByNotify("676");
					break;
				case eCOMMON_NOTIFY.COMMON_NOTIFY_PARTY_NEWPARTY:
					Notify_Message = NrTSingleton<TableText>.Instance.GetTextByNotify("2282");
					break;
				case eCOMMON_NOTIFY.COMMON_NOTIFY_SELL_ITEM:
					{
						// An unknown item ID returns at once, skipping the notice at the end of
						// the method.
						Item_Total_Info Info = Item_Total_Manager.Get_Instance().Get_Value(i64Param1);
						if (Info == null)
                            return;
						string temp;
						temp = NrTSingleton<TableText>.Instance.GetTextByNotify("689");
						// The "count" placeholder is taken from slot 3 of the item's m_laParam, so
						// that array must have at least four entries.
						NrTSingleton<CTextParser>.Instance.ReplaceParam(ref Notify_Message, temp, "count", Info.m_laParam[3]);
					}
					break;
				case eCOMMON_NOTIFY.COMMON_NOTIFY_WORLDPVP_BATTLE_ENTER:
					Notify_Message = NrTSingleton<TableText>.Instance.GetTextByNotify("2314");
					break;
				case eCOMMON_NOTIFY.COMMON_NOTIFY_WORLDPVP_BATTLE_END:
					Notify_Message = NrTSingleton<TableText>.Instance.GetTextByNotify("2315");
					break;
				case eCOMMON_NOTIFY.COMMON_NOTIFY_WORLDPVP_BATTLE_WIN:
					Notify_Message = NrTSingleton<TableText>.Instance.GetTextByNotify("2316");
					break;
				case eCOMMON_NOTIFY.COMMON_NOTIFY_WORLDPVP_USE_REWARD_ITEM:
					param = NrTSingleton<TableText>.Instance.GetTextByNotify("2328");
					// i64Param1 is treated as an item ID here and converted to the item's display
					// name for "itemname".
					NrTSingleton<CTextParser>.Instance.ReplaceParam(ref Notify_Message, param, "itemname", Item_Total_Manager.Get_Instance().GetItemNameByItemID(i64Param1));
					break;
				default:
                    break;
            }
            // One shared exit shows whatever text the chosen case produced, as a small normal
            // message.
            if (Notify_Message != string.Empty)
			{
				Main_UI_SystemMessage.ADDMessage(Notify_Message, SYSTEM_MESSAGE_TYPE.NORMAL_SMALL_MESSAGE);
			}
		}

        public static void GS_ENEMYUSERINTIMACY_UPDATE_NFY(NkDeserializePacket kDeserializePacket)
        {
            GAME.GS_ENEMYUSERINTIMACY_UPDATE_NFY Receive = kDeserializePacket.GetPacket<PROTOCOL.GAME.GS_ENEMYUSERINTIMACY_UPDATE_NFY>();
            NrMyCharInfo kMyCharInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;
            // Adds a single entry from this update, unlike the bulk handler further down that
            // rebuilds the list.
            kMyCharInfo.m_CharEnemyIntimacyinfo.AddEnemyIntimacy(Receive.EnemyIntimacyInfo);
        }

        public static void GS_ADDROOM_CHAR_INTROMSG_GET_ACK(NkDeserializePacket kDeserializePacket)
        {
            GAME.GS_ADDROOM_CHAR_INTROMSG_GET_ACK Receive = kDeserializePacket.GetPacket<PROTOCOL.GAME.GS_ADDROOM_CHAR_INTROMSG_GET_ACK>();
            // Intro text is stored against the pair of room unique and CID, after converting the
            // fixed character field to a string.
            NrTSingleton<WhisperManager>.Instance.SetIntroMsg(Receive.i64RoomUnique, Receive.i64CID, TKString.NEWString(Receive.szIntroMsg));
        }

        public static void GS_ALLIANCE_TERRITORYINFO_GET_ACK(NkDeserializePacket kDeserializePacket)
        {
        }
        public static void GS_PLUNDER_LIMIT_COUNT_NFY(NkDeserializePacket kDeserializePacket)
        {
            GAME.GS_PLUNDER_LIMIT_COUNT_NFY Receive = kDeserializePacket.GetPacket<PROTOCOL.GAME.GS_PLUNDER_LIMIT_COUNT_NFY>();
            NrMyCharInfo MyCharInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;
            // A missing character info (for example before login completes) skips the update
            // instead of throwing.
            if (MyCharInfo != null)
            {
                MyCharInfo.SetDoPlunderCount(Receive.i32PlunderCount_UseOffer);
            }
        }

        public static void GS_MYTERRITORY_PLUNDERTOTAL_INFO_ACK(NkDeserializePacket kDeserializePacket)
        {
            GAME.GS_MYTERRITORY_PLUNDERTOTAL_INFO_ACK Receive = kDeserializePacket.GetPacket<PROTOCOL.GAME.GS_MYTERRITORY_PLUNDERTOTAL_INFO_ACK>();
            // LoadForm is used instead of GetForm, so both forms are created if needed before they
            // are filled.
            DLG_Attack_DefenseBtn Attack_DefenseBtn = NrTSingleton<UnityForms.FormsManager>.Instance.LoadForm(G_ID.ATTACK_DEFENSE_BTN) as DLG_Attack_DefenseBtn;
            DLG_ATTACK_Defense attackForm = NrTSingleton<UnityForms.FormsManager>.Instance.LoadForm(G_ID.ATTACK_DEFENSE) as DLG_ATTACK_Defense;
            // ResetData runs before any records are added, so the form shows only this packet's
            // data.
            attackForm.ResetData();
            // Stream layout: AttackMilitaryNum military records, then the generals of each of 10
            // slots, then the same two blocks for defense; reading out of this order corrupts
            // every later record.
            for (int i = 0; i < Receive.AttackMilitaryNum; ++i)
            {
                Protocol.Plugin.Define.TERRITORY_PLUNDER_MILITARYINFO TERRITORY_PLUNDER_MILITARYInfo = kDeserializePacket.GetPacket<Protocol.Plugin.Define.TERRITORY_PLUNDER_MILITARYINFO>();
                attackForm.SetMilityData(TERRITORY_PLUNDER_MILITARYInfo);
            }
            // The 10 slots are fixed; AttackMilitaryGeneralNum[i] gives how many general records
            // follow for slot i, so counts of 2, 0 and 3 in the first three slots mean 5 records
            // in that order.
            for (int i = 0; i < 10; ++i)
            {
                for (int z = 0; z < Receive.AttackMilitaryGeneralNum[i]; z++)
                {
                    Protocol.Plugin.Define.PLUNDER_GENERAL_SIMPLEINFO PLUNDER_GENERAL_SIMPLEINFO = kDeserializePacket.GetPacket<Protocol.Plugin.Define.PLUNDER_GENERAL_SIMPLEINFO>();
                    attackForm.SetMilityUnit(PLUNDER_GENERAL_SIMPLEINFO);
                }
            }
            // ShowPanel and CheckUI run only after all attack records are in.
            attackForm.ShowPanel();
            attackForm.CheckUI();
            DLG_ATTACK_Defense defenseForm = NrTSingleton<UnityForms.FormsManager>.Instance.LoadForm(G_ID.ATTACK_DEFENSE_MINE) as DLG_ATTACK_Defense;
            defenseForm.ResetData();
            for (int i = 0; i < Receive.DefenseMilitaryNum; i++)
            {
                Protocol.Plugin.Define.TERRITORY_PLUNDER_MILITARYINFO TERRITORY_PLUNDER_MILITARYInfo = kDeserializePacket.GetPacket<Protocol.Plugin.Define.TERRITORY_PLUNDER_MILITARYINFO>();
                defenseForm.SetMilityData(TERRITORY_PLUNDER_MILITARYInfo);
            }
            for (int i = 0; i < 10; i++)
            {
                for (int z = 0; z < Receive.DefenseMilitaryGeneralNum[i]; z++)
                {
                    Protocol.Plugin.Define.PLUNDER_GENERAL_SIMPLEINFO PLUNDER_GENERAL_SIMPLEINFO = kDeserializePacket.GetPacket<Protocol.Plugin.Define.PLUNDER_GENERAL_SIMPLEINFO>();
                    defenseForm.SetMilityUnit(PLUNDER_GENERAL_SIMPLEINFO);
                }
            }
            defenseForm.ShowPanel();
            // The defense form is shown again only if it was already visible, so a hidden form is
            // filled without popping up.
            if (NrTSingleton<UnityForms.FormsManager>.Instance.IsShow(G_ID.ATTACK_DEFENSE_MINE))
            {
                defenseForm.Show();
            }
            // 내 영지 전투
            if (NrTSingleton<UnityForms.FormsManager>.Instance.GetForm(G_ID.ATTACK_DEFENSE_MINE) != null
                && NrTSingleton<UnityForms.FormsManager>.Instance.IsShow(G_ID.ATTACK_DEFENSE_MINE) == false)
            {
                if (Attack_DefenseBtn.IsFlickerFlag() == false)
                {
                    Attack_DefenseBtn.FlickerFlagOn();
                }
            }
        }

        #region 삭제한 메세지 목록
        public static void GS_WHISPERROOM_GOONZUBODYSTYLE_ACK(NkDeserializePacket kDeserializePacket)
        {
        }

        public static void GS_WHISPERROOM_USERLEVEL_NFY(NkDeserializePacket kDeserializePacket)
        {
        }
        #endregion

        public static void GS_CHARACTER_GETENEMYUSERINTIMACY_NFY(NkDeserializePacket kDeserializePacket)
        {
            GAME.GS_CHARACTER_GETENEMYUSERINTIMACY_NFY Receive = kDeserializePacket.GetPacket<PROTOCOL.GAME.GS_CHARACTER_GETENEMYUSERINTIMACY_NFY>();
            NrMyCharInfo kMyCharInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;

	        // 원수 친밀 정보 
            kMyCharInfo.m_CharEnemyIntimacyinfo.Init();
            for (int i = 0; i < Receive.i32Count; ++i)
	        {
                Protocol.Plugin.Define.ENEMY_USER_INTIMACY_INFO enemyIntimacyinfo = kDeserializePacket.GetPacket<Protocol.Plugin.Define.ENEMY_USER_INTIMACY_INFO>();
                kMyCharInfo.m_CharEnemyIntimacyinfo.AddEnemyIntimacy(enemyIntimacyinfo);
	        }
        }

        public static void GS_URL_OTP_ACK(NkDeserializePacket kDeserializePacket)
        {
            GAME.GS_URL_OTP_ACK Receive = kDeserializePacket.GetPacket<PROTOCOL.GAME.GS_URL_OTP_ACK>();
            String szURL = TKString.NEWString(Receive.szURL);
            Int64 charCID = Receive.CID;
            String strUrlOTP = TKString.NEWString(Receive.szURL_OTP);

            // Both OTP handlers read the same fields and call the same receiver; this one passes
            // the bExternCall field.
            NrNewOpenURL.OnReceived_URL_OTP(szURL, charCID, strUrlOTP, Receive.bExternCall, Receive.i32Web_Width, Receive.i32Web_Height);
        }

        public static void GS_URL_OTP_NEW_ACK(NkDeserializePacket kDeserializePacket)
        {
            GAME.GS_URL_OTP_NEW_ACK Receive = kDeserializePacket.GetPacket<PROTOCOL.GAME.GS_URL_OTP_NEW_ACK>();
            String szURL = TKString.NEWString(Receive.szURL);
            Int64 charCID = Receive.CID;
            String strUrlOTP = TKString.NEWString(Receive.szURL_OTP);

            // The only difference from the handler above is that the extern flag comes from the
            // ui8ExternCall byte field.
            NrNewOpenURL.OnReceived_URL_OTP(szURL, charCID, strUrlOTP, Receive.ui8ExternCall, Receive.i32Web_Width, Receive.i32Web_Height);
        }

        public static void GS_CHARACTER_GETUSERCHATBLOCK_NFY(NkDeserializePacket kDeserializePacket)
        {
            // 차단 친구 리스트
            GAME.GS_CHARACTER_GETUSERCHATBLOCK_NFY Receive = kDeserializePacket.GetPacket<PROTOCOL.GAME.GS_CHARACTER_GETUSERCHATBLOCK_NFY>();
            // Exactly i32Count block records follow the header, each added to the chat manager in
            // order.
            for (int i = 0; i < Receive.i32Count; ++i)
	        {
                Protocol.Plugin.Define.CHAT_USER_BLOCK_INFO ChatUserBlockInfo = kDeserializePacket.GetPacket<Protocol.Plugin.Define.CHAT_USER_BLOCK_INFO>();
                NrTSingleton<NrChatManager>.Instance.AddChatBlockInfo(ChatUserBlockInfo);
	        }
        }

        public static void GS_CHARACTER_SETUSERCHATBLOCK_ACK(NkDeserializePacket kDeserializePacket)
        {
            // 친구 차단 성공
            GAME.GS_CHARACTER_SETUSERCHATBLOCK_ACK Receive = kDeserializePacket.GetPacket<PROTOCOL.GAME.GS_CHARACTER_SETUSERCHATBLOCK_ACK>();
            // The block entry is stored before the notice, and the blocked user's name fills the
            // "targetname" placeholder.
            NrTSingleton<NrChatManager>.Instance.AddChatBlockInfo(Receive.UserBlockInfo);
			String strNotify = string.Empty;
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strNotify, NrTSingleton<TableText>.Instance.GetText("Notify", "484"), "targetname", TKString.NEWString(Receive.UserBlockInfo.NAME));
            Main_UI_SystemMessage.ADDMessage(strNotify);
        }

        public static void GS_CHARACTER_DELUSERCHATBLOCK_ACK(NkDeserializePacket kDeserializePacket)
        {
            // 친구 차단해제 성공
            GAME.GS_CHARACTER_DELUSERCHATBLOCK_ACK Receive = kDeserializePacket.GetPacket<PROTOCOL.GAME.GS_CHARACTER_DELUSERCHATBLOCK_ACK>();
            // Removal is keyed only by CID.
            NrTSingleton<NrChatManager>.Instance.DelChatBlockInfo(Receive.i64CID);
        }

		#region MILITARY BROADCAST
		public static void GS_BATTLE_CAST_JOIN_ACK(NkDeserializePacket kDeserializePacket)
		{
			// The header is read first; after it come two ally blocks, each an ally header
			// followed by its military records.
			GAME.GS_BATTLE_CAST_JOIN_ACK Receive = kDeserializePacket.GetPacket<GAME.GS_BATTLE_CAST_JOIN_ACK>();

			// 캐스트 정보
			var castData = new BATTLE_CAST_DATA.BATTLE_CAST_MAIN_INFO();

			// 자신이 보는 화면의 정보(배틀 정보/이름=방송명/유니크=방송유니크/타입=길드/월드/토벌대 등)
			castData.battle_replay						= Receive.battle_replay;
			castData.battle_unique						= Receive.battle_unique;
			castData.szBattle_zone_user_name			= TKString.NEWString(Receive.battle_zone_user_name);
			castData.battle_type						= Receive.battle_type;
			castData.battle_zone_unique					= Receive.battle_zone_unique;
			castData.battle_state						= Receive.battle_state;
			castData.battle_time						= Receive.battle_time;

			TsLog.Log("[GS_BATTLE_CAST_JOIN_ACK] " + castData.battle_unique);

			const int FIST_ALLY = 0;
			const int SECOND_ALLY = 1;

			bool bPlay = true;

			// Runs for ally indices 0 and 1 only, so castData.allyinfo must hold at least two
			// entries.
			for (int i=FIST_ALLY; i<= SECOND_ALLY; ++i)
			{
				GAME.BATTLE_CAST_ALLY_INFO battle_cast_ally_info = kDeserializePacket.GetPacket<GAME.BATTLE_CAST_ALLY_INFO>();
				// bPlay stays false if either side reports zero or fewer militaries; the cast is
				// still added but not started.
				if(battle_cast_ally_info.military_num <= 0)
					bPlay = false;

				for (int j=0; j<battle_cast_ally_info.military_num; ++j)
				{
					var battle_cast_military_info = kDeserializePacket.GetPacket<GAME.BATTLE_CAST_MILITARY_INFO>();

					string userName = TKString.NEWString(battle_cast_military_info.user_name);
					// The name is compared with two literal markers, and a match overwrites the
					// name field with interface table text before it is stored; the second marker
					// also sets IS_ATTACK_HIDE.
					if (userName == "AF")
					{
						TKString.StringChar(NrTSingleton<TableText>.Instance.GetTextByInterface("2697"), ref battle_cast_military_info.user_name);
					}
					else if (userName == "hau")
					{
						TKString.StringChar(NrTSingleton<TableText>.Instance.GetTextByInterface("919"), ref battle_cast_military_info.user_name);
						castData.IS_ATTACK_HIDE = true;
					}

					// 배치됨
					if(j < 10)
					{
						castData.allyinfo[i].militaryInfo.Add(battle_cast_military_info);
						TsLog.Log("[military] idx=" + battle_cast_military_info.military_index + " name=" + TKString.NEWString(battle_cast_military_info.user_name) + " charkind=" + battle_cast_military_info.leader_charkind);
						
					}
						// 대기 상태
					else
					{
						castData.allyinfo[i].standby_military.Add(battle_cast_military_info);
						TsLog.Log("[standby] idx=" + battle_cast_military_info.military_index + " name=" + TKString.NEWString(battle_cast_military_info.user_name) + " charkind=" + battle_cast_military_info.leader_charkind);
					}
				}

				// The ally header is applied after all of its military records have been read and
				// sorted into the two lists.
				castData.allyinfo[i].Set(battle_cast_ally_info);
			}

			// The cast is registered before StartPlay, which looks it up by battle_unique.
			NrTSingleton<MilitaryBroadcast>.Instance.AddCast(castData);

			if(bPlay)
				NrTSingleton<MilitaryBroadcast>.Instance.StartPlay(castData.battle_unique);
		}

		public static void GS_BATTLE_CAST_ACTIONS_NFY(NkDeserializePacket kDeserializePacket)
		{
			var battle_cast_actions_info = kDeserializePacket.GetPacket<GAME.GS_BATTLE_CAST_ACTIONS_NFY>();
			TsLog.Log("\n[CAST][GS_BATTLE_CAST_ACTIONS_NFY] " + battle_cast_actions_info.battle_unique + " turn=" + battle_cast_actions_info.turn_num);

			// Only the header is read here; the deserializer is handed on so MilitaryBroadcast
			// reads the per-action records that follow.
			NrTSingleton<MilitaryBroadcast>.Instance.AddActionInfo(battle_cast_actions_info, kDeserializePacket);
		}

		public static void GS_BATTLE_CAST_EVENT_NFY(NkDeserializePacket kDeserializePacket)
		{
			var battle_cast_event_info = kDeserializePacket.GetPacket<GAME.GS_BATTLE_CAST_EVENT_NFY>();
			TsLog.Log("\n[CAST][GS_BATTLE_CAST_EVENT_NFY] " + battle_cast_event_info.battle_unique + " turn=" + battle_cast_event_info.turn_num);

			// As with actions, MilitaryBroadcast reads the remaining event records from the same
			// deserializer after the header.
			NrTSingleton<MilitaryBroadcast>.Instance.AddEventInfo(battle_cast_event_info, kDeserializePacket);
		}
		#endregion
    }

    
}
