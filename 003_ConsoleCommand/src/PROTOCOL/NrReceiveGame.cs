/*
 * Handles server reply and notify packets for the game client: each static handler first pulls its
 * header struct from the NkDeserializePacket and may then read a counted run of further records
 * from the same stream. The results go into shared singletons (the character manager, territory,
 * building, buff, whisper, drama and event-trigger managers) or into open forms found through
 * FormsManager by G_ID. Result codes in the headers decide which branch runs, and most failure
 * branches only show table-driven text and return. Sub-records are read only after the header, in
 * the order the server sent them. World and channel moves store the target in CMovingServer before
 * resetting the stage and the character manager.
 */
using UnityForms;

namespace PROTOCOL
{
    internal partial class NrReceiveGame
    {
        /// <summary>
        /// Fills the monster detail form's general list from a result header followed by
        /// i16GeneralCnt GENERAL_SIMPLE_INFO records.
        /// </summary>
        public static void GS_LOAD_MONSTER_GENERAL_BASEINFO_ACK(NkDeserializePacket kDeserializePacket)
        {
            // 패킷 가져오기
            GAME.GS_LOAD_MONSTER_GENERAL_BASEINFO_ACK packet = kDeserializePacket.GetPacket<GAME.GS_LOAD_MONSTER_GENERAL_BASEINFO_ACK>();

            // A nonzero result stops the handler before any general record is read.
            if (packet.Result != 0)
                return;

            // The list is written only into an existing UI_MonsterDetailInfo form, so when that
            // form is not open the handler returns and the general records stay unread.
            UI_MonsterDetailInfo form = NrTSingleton<FormsManager>.Instance.GetForm(G_ID.MONSTER_DETAIL_INFO) as UI_MonsterDetailInfo;
            if (form == null)
                return;

            // Clears the form's previous list first, so each reply replaces the list and never
            // appends to an older one.
            form.InitGeneralList();
            // Each pass reads the next general record from the stream. For example, i16GeneralCnt
            // = 3 gives three reads and at most three AddGeneralInfo calls.
            for (int i = 0; i < packet.i16GeneralCnt; i++)
            {
                // 패킷 가져오기
                Protocol.Plugin.Define.GENERAL_SIMPLE_INFO info = kDeserializePacket.GetPacket<Protocol.Plugin.Define.GENERAL_SIMPLE_INFO>();
                // A null record is skipped, so the form can end up with fewer entries than
                // i16GeneralCnt.
                if (info == null)
                    continue;

                form.AddGeneralInfo(info);
            }

            // Runs once, after the whole list has been added, so the tab shows the full list.
            form.ShowGeneralTab();
        }

        /// <summary>
        /// Reads the dungeon list header and logs that the reply arrived.
        /// </summary>
        public static void GS_MILITARY_DUNGEONLIST_ACK(NkDeserializePacket kDeserializePacket)
        {
            // 패킷 가져오기
            GAME.GS_MILITARY_DUNGEONLIST_ACK packet = kDeserializePacket.GetPacket<GAME.GS_MILITARY_DUNGEONLIST_ACK>();

            for (int i = 0; i < packet.i32MapCount; i++)
            {
            }
            
            TsLog.Log("GS_MILITARY_DUNGEONLIST_ACK");
        }

        /// <summary>
        /// Applies a territory move reply. The result code picks one of three failure outputs
        /// before any move data is used.
        /// </summary>
        public static void GS_TERRITORY_MOVE_ACK(NkDeserializePacket kDeserializePacket)
        {
            // 패킷 가져오기
            GAME.GS_TERRITORY_MOVE_ACK packet = kDeserializePacket.GetPacket<GAME.GS_TERRITORY_MOVE_ACK>();

            // Result -1 opens a message box built from two TableText entries. The move is not
            // applied.
            if (packet.i32Result == -1)
            {
                string Text = NrTSingleton<TableText>.Instance.GetText("Interface", "725");
                string Text_return = NrTSingleton<TableText>.Instance.GetText("MessageBox", "93");

                MsgBoxUI.Create(Text, Text_return);
                return;
            }
            else if (packet.i32Result == 57)
            {
                // Result 57 shows a notify-table line in the system message area instead of a
                // message box.
                Main_UI_SystemMessage.ADDMessage(NrTSingleton<TableText>.Instance.GetTextByNotify("474"));
                return;
            }
            else if (packet.i32Result != 0)
            {
                // Any other nonzero result is only logged, with the code cast to eRESULT so the
                // log shows the enum name.
                TsLog.LogError("NrReceiveGame_Game.cs--GS_TERRITORY_MOVE_ACK Fail : " + (eRESULT)packet.i32Result);
                return;
            }

            // On success, reads Cnt GameItem records from the stream right after the header.
            for (int i = 0; i < packet.Cnt; i++)
            {
                kDeserializePacket.GetPacket<Plugin_Item.GameItem>();
            }

            // TerritoryInfoManager receives the whole header and applies the move from it.
            TerritoryInfoManager.GetInstance().TerritoryMove(packet);


            // 이동하면서 체력이 줄어들었을 수 있으니 받아서 갱신해줌
            NrMyCharInfo myCharInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;
            // The character's action power is overwritten with the server's value only when
            // MyCharInfo exists. Without a character the packet value is dropped.
            if (myCharInfo != null)
                myCharInfo.m_lActionPower = packet.i16ActionPower;


            // Plays the action power dialog's effect only when that dialog is shown, so a hidden
            // dialog gets no effect call.
            if (NrTSingleton<FormsManager>.Instance.IsShow(G_ID.ACTIONPOWER_DLG) == true)
            {
                DLG_ActionPower power = NrTSingleton<FormsManager>.Instance.GetForm(G_ID.ACTIONPOWER_DLG) as DLG_ActionPower;
                if (power != null)
                    power.ShowEffect();
            }
        }

        /// <summary>
        /// Handles the reply to a request to move the account to another world server. It either
        /// reports the failure or stores the target world and tears down the current session state.
        /// </summary>
        public static void GS_ACCOUNT_WORLD_MOVE_ACK(NkDeserializePacket kDeserializePacket)
        {
            // 패킷 가져오기
            GAME.GS_ACCOUNT_WORLD_MOVE_ACK packet = kDeserializePacket.GetPacket<GAME.GS_ACCOUNT_WORLD_MOVE_ACK>();

            // The union world server IP is logged on every reply, before the result is checked.
            TsLog.Log("GS_ACCOUNT_WORLD_MOVE_ACK [ACK: {0}] [IP:{1}]", packet.Result.ToString(), TKString.NEWString(packet.szIP_UnionWorldServer));

            // Any nonzero result builds a message box and returns without touching CMovingServer.
            if (packet.Result != 0)
            {
                string Text = NrTSingleton<TableText>.Instance.GetText("MessageBox", "81");
                string Text_return = NrTSingleton<TableText>.Instance.GetText("MessageBox", "11");
                string paramMoveTo = string.Empty;

                // The target name in the message depends on the move direction: a fixed literal
                // when moving to the union world, or otherwise the name of the player's original
                // world server, looked up from Global.Client.m_MyOriginWS.
                if (packet.bMoveToUnionWorld == true)
                {
                    NrTSingleton<CTextParser>.Instance.ReplaceParam(ref paramMoveTo, Text_return, "targetname", "천하통일");
                }
                else
                {
                    string WSName = Global.Client.GetInstance().Get_WorldServerName_InfoFromID(Global.Client.m_MyOriginWS);
                    NrTSingleton<CTextParser>.Instance.ReplaceParam(ref paramMoveTo, Text_return, "targetname", WSName);
                }
                
                // The raw code is appended to the text. For example, Result = 12 gives the filled
                // template followed by " ERRORCODE = 12".
                paramMoveTo += " ERRORCODE = " + packet.Result.ToString();

                MsgBoxUI.Create(Text, paramMoveTo);
                return;
            }

            // 월드서버 이동 - 이동할 월드 정보를 저장, 그 다음 씬 이동후 다시 접속하게 됨
            NrTSingleton<CMovingServer>.Instance.SetMovingWorldInfo(NrTSingleton<NrCharacterManager>.Instance.CharAccountInfo.m_UID, packet.i32WorldID, packet.i64MovingWorld_KEY,
                                                                        packet.i8LeagueApply, packet.bMoveToUnionWorld, TKString.NEWString( packet.szIP_UnionWorldServer ),
                                                                        packet.i32MatchUnique, packet.i32TeamUnique, packet.i64StateAtb);

            // The stage reset is requested after the move info is stored, and the character UID
            // used above is read before the character manager's Init call below.
            GameMessage.MsgHandler.Handle("Rcv_ServerMoveResetStage");

            // 캐릭터 초기화
            NrTSingleton<NrCharacterManager>.Instance.Init(false);
            // After Init(false), notify messages and auto relogin are turned off for the move.
            BaseNet_Game.GetInstance().SetNotifyMsg( false );
            NrTSingleton<CAutoRelogin>.Instance.SetActivity( false );
        }
        /// <summary>
        /// Reads the account integration reply header.
        /// </summary>
        public static void GS_ACCOUNT_INTEGRATION_ACK(NkDeserializePacket kDeserializePacket)
        {
            // 패킷 가져오기
            GAME.GS_ACCOUNT_INTEGRATION_ACK packet = kDeserializePacket.GetPacket<GAME.GS_ACCOUNT_INTEGRATION_ACK>();
        }

        /// <summary>
        /// Handles a channel move reply, which takes the same store-then-reset path as the world
        /// move but keys the move on account UID and character CID.
        /// </summary>
        public static void GS_ACCOUNT_CHANNEL_MOVE_ACK(NkDeserializePacket kDeserializePacket)
        {
            // 패킷 가져오기
            GAME.GS_ACCOUNT_CHANNEL_MOVE_ACK packet = kDeserializePacket.GetPacket<GAME.GS_ACCOUNT_CHANNEL_MOVE_ACK>();

            // Logs the result before any check, so failures are logged too.
            TsLog.Log("GS_ACCOUNT_CHANNEL_MOVE_ACK [result:{0}]", packet.Result.ToString());

            // A nonzero result only shows a notify-table line in the system message area and
            // returns.
            if (packet.Result != 0)
            {
                string strText = NrTSingleton<TableText>.Instance.GetText("Notify", "551");
                Main_UI_SystemMessage.ADDMessage(strText, SYSTEM_MESSAGE_TYPE.NORMAL_MESSAGE);
                return;
            }

            // 월드서버 이동 - 이동할 월드 정보를 저장, 그 다음 씬 이동후 다시 접속하게 됨
            NrTSingleton<CMovingServer>.Instance.SetMovingChannelInfo(NrTSingleton<NrCharacterManager>.Instance.CharAccountInfo.m_UID, NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_CID);

            // The UID and CID are passed to SetMovingChannelInfo before this stage reset and
            // before the Init(true) call below.
            GameMessage.MsgHandler.Handle("Rcv_ServerMoveResetStage");

            // 캐릭터 초기화
            NrTSingleton<NrCharacterManager>.Instance.Init(true);

            // This log reads UID and CID again after Init(true), so it shows whatever values the
            // character manager holds after that reset.
            TsLog.Log("GS_ACCOUNT_CHANNEL_MOVE_ACK [" + NrTSingleton<NrCharacterManager>.Instance.CharAccountInfo.m_UID.ToString() + " / " + NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_CID.ToString() + "]");
        }

        /// <summary>
        /// Reads the hospital history header.
        /// </summary>
        public static void GS_HOSPTAL_HISTORY_NFY(NkDeserializePacket kDeserializePacket)
        {
            // 패킷 가져오기
            GAME.GS_HOSPTAL_HISTORY_NFY packet = kDeserializePacket.GetPacket<GAME.GS_HOSPTAL_HISTORY_NFY>();

            for (int i = 0; i < packet.i8HistoryCNT; i++)
            {
            }
        }

        /// <summary>
        /// Passes the whole territory creation header to TerritoryInfoManager.SetInfo.
        /// </summary>
        public static void GS_CREATE_TERRITORY_NFY(NkDeserializePacket kDeserializePacket)
        {
            // 패킷 가져오기
            GAME.GS_CREATE_TERRITORY_NFY packet = kDeserializePacket.GetPacket<GAME.GS_CREATE_TERRITORY_NFY>();

            // 자원지역 정보 설정.
            TerritoryInfoManager.GetInstance().SetInfo(packet);
        }

        /// <summary>
        /// Sets which building sits in a build cell. BuildCellPos selects the building slot and
        /// BuildIdx becomes its index.
        /// </summary>
        public static void GS_SET_BUILD_NFY(NkDeserializePacket kDeserializePacket)
        {
            // 패킷 가져오기
            GAME.GS_SET_BUILD_NFY packet = kDeserializePacket.GetPacket<GAME.GS_SET_BUILD_NFY>();

            // Both packet fields are cast to int. If the cell has no Building_Condition, the
            // notify changes nothing.
            Building_Condition condition = BuildingManager.GetInstance().GetBuilding((int)packet.BuildCellPos);
            if (condition != null)
            {
                condition.SetIdx((int)packet.BuildIdx);
            }
        }

        /// <summary>
        /// Removes a building from a cell in two places: the TerritoryBuild store and the cell's
        /// Building_Condition.
        /// </summary>
        public static void GS_DEL_BUILD_NFY(NkDeserializePacket kDeserializePacket)
        {
            // 패킷 가져오기
            GAME.GS_DEL_BUILD_NFY packet = kDeserializePacket.GetPacket<GAME.GS_DEL_BUILD_NFY>();

            // The stored build data is removed by territory ID and cell, even when no building
            // object exists for that cell.
            USER.TerritoryBuild.GetInstance().RemoveData(packet.TID, packet.BuildCellPos);

            // The same cell position, cast to int, finds the building object, which is reset to
            // level 0 rather than removed.
            Building_Condition condition = BuildingManager.GetInstance().GetBuilding((int)packet.BuildCellPos);
            if (condition != null)
            {
                condition.SetBuildingLevel(0);
            }
        }

        public static void GS_DEL_SOLDIER_NFY(NkDeserializePacket kDeserializePacket)
        {
        }

        /// <summary>
        /// Updates the people count and refreshes the monarch info form.
        /// </summary>
        public static void GS_UPDATE_PEOPLE_NFY(NkDeserializePacket kDeserializePacket)
        {
            // 패킷 가져오기
            GAME.GS_UPDATE_PEOPLE_NFY packet = kDeserializePacket.GetPacket<GAME.GS_UPDATE_PEOPLE_NFY>();

            // GetChar(1) must return an NrCharUser for the count to be stored. Otherwise only the
            // form refresh below runs.
            NrCharUser pUser = NrTSingleton<NrCharacterManager>.Instance.GetChar(1) as NrCharUser;
            if (pUser != null)
            {
                // The castle ID is mapped to its territory. The count is stored only when that
                // territory's TID equals the player's own TID, so counts for other players'
                // territories are not written to MyCharInfo.
                Protocol.Plugin.Define.TERRITORY_INFO info = TerritoryInfoManager.GetInstance().GetInfoFromCastleID((short)packet.i16CastleID);
                if (info != null)
                {
                    long TID = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.TID;
                    if (TID == info.TID)
                    {
                        // MyCharInfo.People gets the new count only when every check above passed.
                        NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.People = packet.i32People;
                    }
                }
            }

            // This refresh runs whether or not the count was stored, as long as the monarch info
            // form exists.
            Main_UI_MonarchInfo form = NrTSingleton<FormsManager>.Instance.GetForm(G_ID.MONARCHINFO_DLG) as Main_UI_MonarchInfo;

            if (form != null)
                form.UpdateMonarchInfo_PeopleNum();
        }

        /// <summary>
        /// Handles the defence team reply. Only results 51 and 59 show a notify line. Result 0 and
        /// any other code give no feedback.
        /// </summary>
        public static void GS_MILITARY_DEFENCETEAM_ACK(NkDeserializePacket kDeserializePacket)
        {
            // 패킷 가져오기
            GAME.GS_MILITARY_DEFENCETEAM_ACK packet = kDeserializePacket.GetPacket<GAME.GS_MILITARY_DEFENCETEAM_ACK>();

            // Result 0 takes this empty branch, so success changes no client state here.
            if (packet.i32Result == 0)
            {
            }
            else if (packet.i32Result == 51)
            {
                // 행동력이 부족합니다.
                string strText = NrTSingleton<TableText>.Instance.GetText("Notify", "2033");
                // The notify line is added as a normal system message. Result 59 below uses the
                // same path with a different text key.
                Main_UI_SystemMessage.ADDMessage(strText, SYSTEM_MESSAGE_TYPE.NORMAL_MESSAGE);
            }
            else if (packet.i32Result == 59)
            {
                // 수성군 배치를 동맹에게 요청할 권한이 없습니다.
                string strText = NrTSingleton<TableText>.Instance.GetText("Notify", "2065");
                // The last branch; codes other than 0, 51 and 59 fall through silently.
                Main_UI_SystemMessage.ADDMessage(strText, SYSTEM_MESSAGE_TYPE.NORMAL_MESSAGE);
            }
        }

        /// <summary>
        /// Passes the character kind list from the packet to Nr3DCharPreLoader.RequestPreLoad.
        /// </summary>
        public static void GS_CHARKIND_IN_DUNGEONSEC_NFY(NkDeserializePacket kDeserializePacket)
        {
            GAME.GS_CHARKIND_IN_DUNGEONSEC_NFY packet = kDeserializePacket.GetPacket<GAME.GS_CHARKIND_IN_DUNGEONSEC_NFY>();

            // The preload request uses the packet's list as is.
            NrTSingleton<Nr3DCharPreLoader>.Instance.RequestPreLoad(packet.m_i32CharKindList);
        }

        /// <summary>
        /// Copies the play state from the reply into MyCharInfo.m_byUserPlayState.
        /// </summary>
        public static void GS_SET_USERPLAYSTATE_CHANGE_ACK(NkDeserializePacket kDeserializePacket)
        {
            GAME.GS_SET_USERPLAYSTATE_CHANGE_ACK packet = kDeserializePacket.GetPacket<GAME.GS_SET_USERPLAYSTATE_CHANGE_ACK>();

            NrMyCharInfo info = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;
            // The state is assigned directly, with no null check on MyCharInfo.
            info.m_byUserPlayState = packet.i8UserPlayState;
        }

        /// <summary>
        /// Builds the whisper invite text. The template depends on whether, and by how many, users
        /// are blocked.
        /// </summary>
        public static void GS_WHISPER_INVITE_ACK(NkDeserializePacket kDeserializePacket)
        {
            GAME.GS_WHISPER_INVITE_ACK packet = kDeserializePacket.GetPacket<GAME.GS_WHISPER_INVITE_ACK>();

            // Both strings start empty, and ReplaceParam fills strParam by reference.
            string Text = string.Empty;
            string strParam = string.Empty;

            // i8BlockUser = 0 takes the simple template with one target name. Any nonzero value
            // takes a blocked-user template.
            if (packet.i8BlockUser != 0)
            {
                // The local user's name is read only when a CHAR_TYPE_USER character exists.
                // Otherwise it stays empty.
                string charname = string.Empty;
                if (NrTSingleton<NrCharacterManager>.Instance.GetChar((int)NrCharKindType.CHAR_TYPE_USER) != null)
                    charname = NrTSingleton<NrCharacterManager>.Instance.GetChar((int)NrCharKindType.CHAR_TYPE_USER).Get_Name();

                // Counts above 1 use the template with a count parameter. For example, i8BlockUser
                // = 3 gives key 497 with count "2", one less than the value.
                if (packet.i8BlockUser > 1)
                {
                    Text = NrTSingleton<TableText>.Instance.GetText("Notify", "497");
                    NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strParam, Text, "targetname1", TKString.NEWString(packet.szName), "targetname2", charname, "targetname3", TKString.NEWString(packet.szBlockUserName), "count", (packet.i8BlockUser - 1).ToString());
                }
                else
                {
                    // Exactly one blocked user uses key 496, which has the same three names and no
                    // count.
                    Text = NrTSingleton<TableText>.Instance.GetText("Notify", "496");
                    NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strParam, Text, "targetname1", TKString.NEWString(packet.szName), "targetname2", charname, "targetname3", TKString.NEWString(packet.szBlockUserName));
                }
            }
            else
            {
                // No blocked users: key 495 with only the invite target's name.
                Text = NrTSingleton<TableText>.Instance.GetText("Notify", "495");
                NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strParam, Text, "targetname", TKString.NEWString(packet.szName));
            }
        }

        /// <summary>
        /// Turns a whisper result code into text. Codes 0, 3, 4, 5 and 6 go to the system message
        /// area, and codes 1, 2, 7 and 8 go into the whisper room.
        /// </summary>
        public static void GS_WHISPER_RESULTMSG_ACK(NkDeserializePacket kDeserializePacket)
        {
            GAME.GS_WHISPER_RESULTMSG_ACK packet = kDeserializePacket.GetPacket<GAME.GS_WHISPER_RESULTMSG_ACK>();

            // The name is converted once here and shared by all branches. Code 6 does not use it.
            string name = TKString.NEWString(packet.Name);

            // Result 0 shows the filled text as a system message and returns early. The room
            // lookup here has no effect on the output.
            if (packet.i16Result == 0)
            {
                string strParam = string.Empty;

                WhisperRoom WhisperRoom = NrTSingleton<WhisperManager>.Instance.GetRoom(packet.i64RoomUnique);
                if (WhisperRoom != null)
                {

                }


                // Each template uses its own placeholder key ("user name", "targetname" or
                // "name"), and the key must match the template text for the name to be
                // substituted.
                NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strParam, NrTSingleton<TableText>.Instance.GetText("MessageBox", "46"), "user name", name);
                Main_UI_SystemMessage.ADDMessage(strParam);
                return;
            }
            // 상대방이 채팅을 차단할 경우.
            else if (packet.i16Result == 1)
            {
                // Codes 1, 2, 7 and 8 each fill their own template, then push it into the room as
                // a system chat line.
                string strParam = string.Empty;
                NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strParam, NrTSingleton<TableText>.Instance.GetText("Notify", "68"), "user name", name);

                WhisperRoom WhisperRoom = NrTSingleton<WhisperManager>.Instance.GetRoom(packet.i64RoomUnique);
                // The text is pushed only when a room with i64RoomUnique exists. If there is no
                // room, the message is dropped with no system-message fallback.
                if (WhisperRoom != null)
                {
                    // Every room push uses MessageBox entry 94 as its second argument, and the
                    // filled template goes in as the text.
                    NrTSingleton<WhisperManager>.Instance.PushText(packet.i64RoomUnique, NrTSingleton<TableText>.Instance.GetText("MessageBox", "94"), strParam, CHATMessageKind.SYSTEM_MESSAGE);
                }
            }
            // 상대방이 나를 차단할 경우.
            else if (packet.i16Result == 2)
            {
                // Same flow as code 1, but with Notify entry 69.
                string strParam = string.Empty;
                NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strParam, NrTSingleton<TableText>.Instance.GetText("Notify", "69"), "user name", name);

                WhisperRoom WhisperRoom = NrTSingleton<WhisperManager>.Instance.GetRoom(packet.i64RoomUnique);
                if (WhisperRoom != null)
                {
                    NrTSingleton<WhisperManager>.Instance.PushText(packet.i64RoomUnique, NrTSingleton<TableText>.Instance.GetText("MessageBox", "94"), strParam, CHATMessageKind.SYSTEM_MESSAGE);
                }
            }
            // 상대방이 동일한 월드에서 존재하지 않아서 귓속말 실패.
            else if (packet.i16Result == 3)
            {
                // Codes 3, 4 and 5 fill their templates with the "targetname" key and show them in
                // the system message area, whether or not a room exists.
                string strParam = string.Empty;
                NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strParam, NrTSingleton<TableText>.Instance.GetText("Notify", "485"), "targetname", name);
                Main_UI_SystemMessage.ADDMessage(strParam);
            }
            // 본인을 귓속말 대상으로 선택했을 경우.
            else if (packet.i16Result == 4)
            {
                string strParam = string.Empty;
                NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strParam, NrTSingleton<TableText>.Instance.GetText("Notify", "499"), "targetname", name);
                Main_UI_SystemMessage.ADDMessage(strParam);
            }
            // 유저가 존재하지 않음.
            else if (packet.i16Result == 5)
            {
                string strParam = string.Empty;
                NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strParam, NrTSingleton<TableText>.Instance.GetText("Notify", "498"), "targetname", name);
                Main_UI_SystemMessage.ADDMessage(strParam);
            }
            // 상대방이 귓속말을 채팅 설정에서 차단한 경우.
            else if (packet.i16Result == 6)
            {
                // Code 6 shows its table text unchanged, with no name substitution.
                string strParam = NrTSingleton<TableText>.Instance.GetText("Notify", "570");
                Main_UI_SystemMessage.ADDMessage(strParam);
            }
            // 상대방과 나의 진영이 동일해서 귓속말이 불가능함
            else if (packet.i16Result == 7)
            {
                // Code 7 uses MessageBox entry 373 with the "name" placeholder and goes into the
                // room.
                string strParam = string.Empty;
                NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strParam, NrTSingleton<TableText>.Instance.GetText("MessageBox", "373"), "name", name);

                WhisperRoom WhisperRoom = NrTSingleton<WhisperManager>.Instance.GetRoom(packet.i64RoomUnique);
                if (WhisperRoom != null)
                {
                    NrTSingleton<WhisperManager>.Instance.PushText(packet.i64RoomUnique, NrTSingleton<TableText>.Instance.GetText("MessageBox", "94"), strParam, CHATMessageKind.SYSTEM_MESSAGE);
                }
            }
            else if (packet.i16Result == 8)
            {
                // Code 8 mirrors code 7 with MessageBox entry 372. Codes outside 0 to 8 produce no
                // output.
                string strParam = string.Empty;
                NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strParam, NrTSingleton<TableText>.Instance.GetText("MessageBox", "372"), "name", name);

                WhisperRoom WhisperRoom = NrTSingleton<WhisperManager>.Instance.GetRoom(packet.i64RoomUnique);
                if (WhisperRoom != null)
                {
                    NrTSingleton<WhisperManager>.Instance.PushText(packet.i64RoomUnique, NrTSingleton<TableText>.Instance.GetText("MessageBox", "94"), strParam, CHATMessageKind.SYSTEM_MESSAGE);
                }
            }
        }


        /// <summary>
        /// Adds the chat macros that follow the header to MyCharInfo's macro list, one record per
        /// pass.
        /// </summary>
        public static void GS_CHATMACRO_NFY(NkDeserializePacket kDeserializePacket)
        {
            // 패킷 가져오기
            GAME.GS_CHATMACRO_NFY packet = kDeserializePacket.GetPacket<GAME.GS_CHATMACRO_NFY>();


            // The loop reads i8ChatMacroCNT CHATMACRO records in order. A null record is skipped
            // without ending the loop.
            for (short i = 0; i < packet.i8ChatMacroCNT; i++)
            {
                Protocol.Plugin.Define.CHATMACRO info = kDeserializePacket.GetPacket<Protocol.Plugin.Define.CHATMACRO>();

                if (info == null)
                    continue;

                // MyCharInfo is fetched again on each pass and is not checked for null.
                NrMyCharInfo mychar = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;
                mychar.m_ChatMacroInfo.AddChatMacro(info);
            }
        }

        /// <summary>
        /// Reads the difficulty reply. Result 0 leads to an empty block, so no client state changes
        /// here.
        /// </summary>
        public static void GS_DIFFICULTY_SET_ACK(NkDeserializePacket kDeserializePacket)
        {
            GAME.GS_DIFFICULTY_SET_ACK packet = kDeserializePacket.GetPacket<GAME.GS_DIFFICULTY_SET_ACK>();
            if (packet.i32Result == 0)
            { }
        }

        /// <summary>
        /// Applies a chat macro change. The macro is stored only on success, but the chat manager
        /// is told about every result.
        /// </summary>
        public static void GS_CHATMACRO_SET_ACK(NkDeserializePacket kDeserializePacket)
        {
            // 패킷 가져오기
            GAME.GS_CHATMACRO_SET_ACK packet = kDeserializePacket.GetPacket<GAME.GS_CHATMACRO_SET_ACK>();

            // Only result 0 adds csChatMacro to MyCharInfo's macro list.
            if (packet.i32Result == 0)
            {
                NrMyCharInfo mychar = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;
                mychar.m_ChatMacroInfo.AddChatMacro(packet.csChatMacro);
            }

            // Called for success and failure alike, with the result and the macro's index, so
            // failures are reported too.
            NrTSingleton<NrChatManager>.Instance.MacroSetMain_UI_SystemMessage(packet.i32Result, packet.csChatMacro.i32ChatMacroIndex);
        }

        public static void GS_PLUNDER_MILITARY_SYNC_NFY(NkDeserializePacket kDeserializePacket)
        {
        }

        /// <summary>
        /// Reads TerritoryMilitaryListCount TERRITORY_MILITARYINFO records into a local array of
        /// that size.
        /// </summary>
        public static void GS_MYTERRITORY_MILITARYINFO_ACK(NkDeserializePacket kDeserializePacket)
        {
            // 패킷 가져오기
            GAME.GS_MYTERRITORY_MILITARYINFO_ACK packet = kDeserializePacket.GetPacket<GAME.GS_MYTERRITORY_MILITARYINFO_ACK>();

            // The array length comes from the packet count, so a count of 0 gives an empty array
            // and no reads.
            Protocol.Plugin.Define.TERRITORY_MILITARYINFO[] TerritoryMilitaryList = new Protocol.Plugin.Define.TERRITORY_MILITARYINFO[packet.TerritoryMilitaryListCount];

            for (int i = 0; i < packet.TerritoryMilitaryListCount; i++)
            {
                TerritoryMilitaryList[i] = new Protocol.Plugin.Define.TERRITORY_MILITARYINFO();
                TerritoryMilitaryList[i] = kDeserializePacket.GetPacket<Protocol.Plugin.Define.TERRITORY_MILITARYINFO>();
            }
        }
        /// <summary>
        /// Reads the player's own military records and passes them to the base camp dialog if it
        /// exists.
        /// </summary>
        public static void GS_TERRITORY_MYMILITARYINFO_GET_ACK(NkDeserializePacket kDeserializePacket)
        {
            // 패킷 가져오기
            GAME.GS_TERRITORY_MYMILITARYINFO_GET_ACK packet = kDeserializePacket.GetPacket<GAME.GS_TERRITORY_MYMILITARYINFO_GET_ACK>();

            // The array has exactly InfoCount slots, and the loop fills each from the next record
            // in the stream.
            Protocol.Plugin.Define.TERRITORY_MYMILITARYINFO[] MyMilitaryList = new Protocol.Plugin.Define.TERRITORY_MYMILITARYINFO[packet.InfoCount];

            for (int i = 0; i < packet.InfoCount; i++)
            {
                MyMilitaryList[i] = new Protocol.Plugin.Define.TERRITORY_MYMILITARYINFO();
                MyMilitaryList[i] = kDeserializePacket.GetPacket<Protocol.Plugin.Define.TERRITORY_MYMILITARYINFO>();
            }

            //자원지역 장수 배치창 전체로 받아온 정보 넘김.
            DLG_Basecamp MilitaryBasecamp = NrTSingleton<FormsManager>.Instance.GetForm(G_ID.CASTLEDEFENSE_DLG) as DLG_Basecamp;
            // If the CASTLEDEFENSE_DLG form is missing, the records are read but not delivered.
            if (MilitaryBasecamp != null)
            {
                // The count is passed along with the array. For example, InfoCount = 2 gives a
                // two-element array and a count of 2.
                MilitaryBasecamp.SetMyMilitary(packet.InfoCount, MyMilitaryList);
            }
        }

        /// <summary>
        /// Same pattern as the own-military reply, but for alliance military records sent to
        /// SetAllianceMilitary.
        /// </summary>
        public static void GS_TERRITORY_ALLIANCEMILITARYINFO_GET_ACK(NkDeserializePacket kDeserializePacket)
        {
            // 패킷 가져오기
            GAME.GS_TERRITORY_ALLIANCEMILITARYINFO_GET_ACK packet = kDeserializePacket.GetPacket<GAME.GS_TERRITORY_ALLIANCEMILITARYINFO_GET_ACK>();

            // Sized by AllianceInfoCount. A count of 0 passes an empty array with count 0.
            Protocol.Plugin.Define.TERRITORY_ALLIANCEMILITARYINFO[] AllianceMilitaryList = new Protocol.Plugin.Define.TERRITORY_ALLIANCEMILITARYINFO[packet.AllianceInfoCount];

            for (int i = 0; i < packet.AllianceInfoCount; i++)
            {
                AllianceMilitaryList[i] = new Protocol.Plugin.Define.TERRITORY_ALLIANCEMILITARYINFO();
                AllianceMilitaryList[i] = kDeserializePacket.GetPacket<Protocol.Plugin.Define.TERRITORY_ALLIANCEMILITARYINFO>();
            }

            //자원지역 장수 배치창으로 정보 넘김.
            DLG_Basecamp MilitaryBasecamp = NrTSingleton<FormsManager>.Instance.GetForm(G_ID.CASTLEDEFENSE_DLG) as DLG_Basecamp;
            // Records are delivered only when the dialog exists.
            if (MilitaryBasecamp != null)
            {
                MilitaryBasecamp.SetAllianceMilitary(packet.AllianceInfoCount, AllianceMilitaryList);
            }
        }

        public static void GS_BUFF_USE_ACK(NkDeserializePacket kDeserializePacket)
        {
        }

        /// <summary>
        /// Loads the player's buff list, which can arrive split across several packets.
        /// </summary>
        public static void GS_MY_BUFF_INFO_NFY(NkDeserializePacket kDeserializePacket)
        {
            // 패킷 가져오기
            GAME.GS_MY_BUFF_INFO_NFY packet = kDeserializePacket.GetPacket<GAME.GS_MY_BUFF_INFO_NFY>();

            // Only the packet with divideCnt = 0 clears the buff manager, so later parts append to
            // the list started by the first part. A sequence 0, 1, 2 gives one clear and then
            // three batches of adds.
            if (packet.divideCnt == 0)
                NrTSingleton<CharBuffManager>.Instance.Clear();

            // Reads i16NumBuffs MY_BUFF_INFO records and adds each one without a null check.
            for (int i = 0; i < packet.i16NumBuffs; i++)
            {
                Protocol.Plugin.Define.MY_BUFF_INFO info = kDeserializePacket.GetPacket<Protocol.Plugin.Define.MY_BUFF_INFO>();

                NrTSingleton<CharBuffManager>.Instance.AddBufflInfo(info);
            }
        }

        /// <summary>
        /// Adds buffs one record at a time and logs each with its general ID, buff unique, source
        /// and remaining time.
        /// </summary>
        public static void GS_MY_BUFF_ADD_NFY(NkDeserializePacket kDeserializePacket)
        {
            // 패킷 가져오기
            GAME.GS_MY_BUFF_ADD_NFY packet = kDeserializePacket.GetPacket<GAME.GS_MY_BUFF_ADD_NFY>();

            for (int i = 0; i < packet.i16NumBuffs; i++)
            {
                Protocol.Plugin.Define.MY_BUFF_INFO info = kDeserializePacket.GetPacket<Protocol.Plugin.Define.MY_BUFF_INFO>();

                NrTSingleton<CharBuffManager>.Instance.AddBufflInfo(info);

                string logStr = string.Format("[BUFF 추가] 장수:{0}, 버프유니크={1}, 사용={2}", info.GeneralID, info.BuffUnique, info.BuffFrom);
                // A DestroyTime of 0 or below is logged as unlimited.
                if (info.DestroyTime <= 0)
                {
                    logStr += "사용시간: 무제한";
                }
                else
                {
                    // Remaining time is DestroyTime minus the current time from
                    // Plugin_Common.GetCurTime. For example, 1600 - 1000 logs 600, labelled as
                    // seconds.
                    long RemainTime = info.DestroyTime - Plugin_Common.GetCurTime();
                    logStr += string.Format("사용시간: {0}초", RemainTime);
                }

                TsLog.LogWarning(logStr);
            }
        }

        /// <summary>
        /// Removes buffs that match each record in the packet, logging them in the same format as
        /// additions.
        /// </summary>
        public static void GS_BUFF_REMOVE_NFY(NkDeserializePacket kDeserializePacket)
        {
            // 패킷 가져오기
            GAME.GS_BUFF_REMOVE_NFY packet = kDeserializePacket.GetPacket<GAME.GS_BUFF_REMOVE_NFY>();

            for (int i = 0; i < packet.i16NumBuffs; i++)
            {
                Protocol.Plugin.Define.MY_BUFF_INFO info = kDeserializePacket.GetPacket<Protocol.Plugin.Define.MY_BUFF_INFO>();

                // The whole record is passed to DelBuffInfo, and CharBuffManager decides how it
                // matches stored buffs.
                NrTSingleton<CharBuffManager>.Instance.DelBuffInfo(info);

                string logStr = string.Format("[BUFF 삭제] 장수:{0}, 버프유니크={1}, 사용={2}", info.GeneralID, info.BuffUnique, info.BuffFrom);
                if (info.DestroyTime <= 0)
                {
                    logStr += "사용시간: 무제한";
                }
                else
                {
                    // Uses the same remaining-time sum as additions. A time already in the past
                    // gives a negative number in the log.
                    long RemainTime = info.DestroyTime - Plugin_Common.GetCurTime();
                    logStr += string.Format("사용시간: {0}초", RemainTime);
                }

                TsLog.LogWarning(logStr);
            }
        }

        /// <summary>
        /// Forwards the general ID, buff unique, source and both params from an item-granted buff
        /// to CharBuffManager.SetBuff_By_Item.
        /// </summary>
        public static void GS_EQUIP_BUFF_NFY(NkDeserializePacket kDeserializePacket)
        {
            // 패킷 가져오기
            GAME.GS_EQUIP_BUFF_NFY packet = kDeserializePacket.GetPacket<GAME.GS_EQUIP_BUFF_NFY>();

            NrTSingleton<CharBuffManager>.Instance.SetBuff_By_Item(packet.generalID, packet.buffUnique, packet.buffFrom, packet.param1, packet.param2);
        }

        /// <summary>
        /// Logs the room unique of the active room notify.
        /// </summary>
        public static void GS_ACTIVEROOM_NFY(NkDeserializePacket kDeserializePacket)
        {
            // 패킷 가져오기
            GAME.GS_ACTIVEROOM_NFY packet = kDeserializePacket.GetPacket<GAME.GS_ACTIVEROOM_NFY>();

            TsLog.Log("GS_ACTIVEROOM_NFY " + packet.i64RoomUnique.ToString());
        }


        /// <summary>
        /// Sets a single game drama flag, using the flag array index and value from the reply.
        /// </summary>
        public static void GS_GAMEDRAMA_ACTIVE_ACK(NkDeserializePacket kDeserializePacket)
        {
            // 패킷 가져오기
            GAME.GS_GAMEDRAMA_ACTIVE_ACK packet = kDeserializePacket.GetPacket<GAME.GS_GAMEDRAMA_ACTIVE_ACK>();

            NrTSingleton<NrGameDramaManager>.Instance.SetGameDramaFlag(packet.GameDramaFlagArrayIndex, packet.GameDramaFlag);
        }
        /// <summary>
        /// Applies a batch of game drama flags. FlagArrayCount records follow the header.
        /// </summary>
        public static void GS_GAMEDRAMA_ACTIVE_FLAG_INFO_ACK(NkDeserializePacket kDeserializePacket)
        {
            // 패킷 가져오기
            GAME.GS_GAMEDRAMA_ACTIVE_FLAG_INFO_ACK packet = kDeserializePacket.GetPacket<GAME.GS_GAMEDRAMA_ACTIVE_FLAG_INFO_ACK>();

            int nCount = packet.FlagArrayCount;
            // Each MY_GAMEDRAMA_FLAG record pairs an array index with a flag value. For example,
            // FlagArrayCount = 4 gives four SetGameDramaFlag calls in stream order.
            for (int i = 0; i < nCount; ++i)
            {
                NrReceiveGame.MY_GAMEDRAMA_FLAG Flag = kDeserializePacket.GetPacket<NrReceiveGame.MY_GAMEDRAMA_FLAG>();
                NrTSingleton<NrGameDramaManager>.Instance.SetGameDramaFlag(Flag.m_DramaFlagArray, Flag.m_DramaFlag);
            }
        }

        /// <summary>
        /// Sets a single event trigger flag from the reply's array index and value.
        /// </summary>
        public static void GS_EVENTTRIGGER_ACTION_ACK(NkDeserializePacket kDeserializePacket)
        {
            GAME.GS_EVENTTRIGGER_ACTION_ACK packet = kDeserializePacket.GetPacket<GAME.GS_EVENTTRIGGER_ACTION_ACK>();
            // A null packet ends the handler before the manager is touched.
            if (packet == null)
                return;
            NrTSingleton<NrEventTriggerInfoManager>.Instance.SetEventTriggerFlag(packet.EventTriggerFlagArrayIndex, packet.EventTriggerFlag);
        }
        /// <summary>
        /// Applies a batch of event trigger flags, one MY_EVENTTRIGGER_FLAG record per pass, in the
        /// same way as the game drama batch.
        /// </summary>
        public static void GS_EVENTTRIGGER_ACTION_FLAG_INFO_ACK(NkDeserializePacket kDeserializePacket)
        {
            GAME.GS_EVENTTRIGGER_ACTION_FLAG_INFO_ACK packet = kDeserializePacket.GetPacket<GAME.GS_EVENTTRIGGER_ACTION_FLAG_INFO_ACK>();

            // The count is read from the header once, before the loop, and the loop reads exactly
            // that many records.
            int nCount = packet.FlagArrayCount;
            for (int i = 0; i < nCount; ++i)
            {
                NrReceiveGame.MY_EVENTTRIGGER_FLAG Flag = kDeserializePacket.GetPacket<NrReceiveGame.MY_EVENTTRIGGER_FLAG>();
                NrTSingleton<NrEventTriggerInfoManager>.Instance.SetEventTriggerFlag(Flag.m_EventTriggerFlagArray, Flag.m_EventTriggerFlag);
            }
        }

        /// <summary>
        /// Stores the character intro message from the reply in MyCharInfo.
        /// </summary>
        public static void GS_CHARACTER_INTROMSG_GET_ACK(NkDeserializePacket kDeserializePacket)
        {
            // 문자열을 NEWString 메소드로 파싱합니다.
            GAME.GS_CHARACTER_INTROMSG_GET_ACK packet = kDeserializePacket.GetPacket<GAME.GS_CHARACTER_INTROMSG_GET_ACK>();

            // The message field is turned into a string by TKString.NEWString before it is stored.
            string str = TKString.NEWString(packet.szIntroMsg);

            // Overwrites any earlier intro message, with no null check on MyCharInfo.
            NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_StrIntroMsg = str;
        }

        public static void GS_CHARACTER_INTROMSG_SET_ACK(NkDeserializePacket kDeserializePacket)
        {
        }

        /// <summary>
        /// Turns a common notify reply into a call to CommonNotify with a typed notify kind.
        /// </summary>
        public static void GS_COMMON_NOTIFY_ACK(NkDeserializePacket kDeserializePacket)
        {
            GAME.GS_COMMON_NOTIFY_ACK packet = kDeserializePacket.GetPacket<GAME.GS_COMMON_NOTIFY_ACK>();

            string szName = TKString.NEWString(packet.szName);
            // i8Notify is cast to eCOMMON_NOTIFY. The converted name and both 64-bit params are
            // passed on unchanged.
            CommonNotify((Protocol.Plugin.Define.eCOMMON_NOTIFY)packet.i8Notify, szName, packet.i64Param1, packet.i64Param2);
        }
    }
}
