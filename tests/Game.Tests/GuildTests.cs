using System;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using GameServer;
using NEWGUILD;
using PROTOCOL;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;
using PROTOCOL.WORLD;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    [Collection("Game")]
    public class GuildTests
    {
        /// <summary>
        /// The UI manager as the first scene holds it (its root and the territory camera), and the
        /// texts and guild tables the start loads, for the guild windows.
        /// </summary>
        static UIMgr SetUpUi()
        {
            PlayerLoopHost.Reset();
            PlayerLoopHost.DataFolder = FirstScene.FindDataFolder();
            TsBundle.Option.SetProtocolRootPath(TsBundle.Protocol.FILE, PlayerLoopHost.DataFolder + "/");
            NrTSingleton<TableText>.Instance.LoadTextList_TXT(TsBundle.Option.GetRootPathWithoutProtocol(TsBundle.Protocol.FILE));
            NEWGUILD_CONSTANT_Manager.GetInstance().LoadFromVALDATEC(NEWGUILD_CONSTANT_Manager.GetInstance().m_strFilePath);
            COMMON_CONSTANT_Manager.GetInstance().LoadFromVALDATEC(COMMON_CONSTANT_Manager.GetInstance().m_strFilePath);
            NrBaseNewGuildSkill skills = new NrBaseNewGuildSkill(CDefinePath.NEWGUILD_SKILL_KIND_PATH);
            skills.LoadFromVALDATEC(skills.m_strFilePath);
            NrBaseNewGuildSkillDetail details = new NrBaseNewGuildSkillDetail(CDefinePath.NEWGUILD_SKILL_DETAIL_PATH);
            details.LoadFromVALDATEC(details.m_strFilePath);
            NrBaseNewGuildSupport supports = new NrBaseNewGuildSupport(CDefinePath.NEWGUILD_SUPPORT_PATH);
            supports.LoadFromVALDATEC(supports.m_strFilePath);
            GameObject camera = new GameObject("TerritoryCamera");
            CameraMgr cameras = new GameObject("CameraMgr").AddComponent<CameraMgr>();
            cameras.territory_Cam = camera.AddComponent<UICamera>();
            camera.AddComponent<CameraHandler>();
            UIMgr ui = MonoBehaviour_Singleton<UIMgr>.Instance;
            ui.uiRoot2D = new GameObject("UIRoot").AddComponent<UIRoot>();
            ui.Init();
            return ui;
        }

        static Avatar NewAvatar(StandIn server, string name)
        {
            Account account = server.State.AddAccount("guild-tests-" + name, string.Empty, 0, server.Config.FirstWorldID);
            account.AuthKey = name + "-key";
            Avatar avatar = new Avatar { CID = server.State.NextCID++, Name = name, Slot = 1, Level = 1 };
            account.Avatars.Add(avatar);
            return avatar;
        }

        /// <summary>
        /// The game's connection enters the stand-in as the avatar, the way the login leaves it: the
        /// account's serial number and sign-in key and the avatar played last, then the world
        /// login the greeting answers, the character list, the connect and the game server's
        /// session check, up to the end of the avatar's first data.
        /// </summary>
        static void Enter(StandIn server, Avatar avatar)
        {
            Account account = server.State.Accounts.First(a => a.Avatars.Contains(avatar));
            NrCharAccountInfo info = NrTSingleton<NrCharacterManager>.Instance.CharAccountInfo;
            info.m_i64SN = account.SN;
            info.m_strSSOKey = account.AuthKey;
            NrTSingleton<NrMainSystem>.Instance.SetLastestCID(avatar.CID);
            BaseNet_Game net = BaseNet_Game.GetInstance();
            net.Quit();
            avatar.LastLoginTime = 0;
            Assert.True(net.ConnectGameServer(StandIn.Host, server.Worlds[0].Port));
            Pump(() => avatar.LastLoginTime > 0);

            NrGlobalReference.Instance.IsRecievedEndPacket = false;
            SendPacket.GetInstance().SendObject(ePACKET_ID.GS_AUTH_SESSION_REQ, new GS_AUTH_SESSION_REQ { UID = account.SN, SessionKey = account.SessionKey, CID = avatar.CID });
            Pump(() => NrGlobalReference.Instance.IsRecievedEndPacket);
        }

        /// <summary>Runs the game's connection until the condition holds (10 s at most).</summary>
        static void Pump(Func<bool> done)
        {
            Stopwatch clock = Stopwatch.StartNew();
            while (!done())
            {
                Assert.True(clock.ElapsedMilliseconds < 10000, "no answer in time");
                BaseNet_Game.GetInstance().Update();
                System.Threading.Thread.Sleep(5);
            }
        }

        /// <summary>Runs the game's connection until the stand-in has answered everything sent so far.</summary>
        static void Settle()
        {
            Stopwatch clock = Stopwatch.StartNew();
            while (clock.ElapsedMilliseconds < 300)
            {
                if (BaseNet_Game.GetInstance().Update() > 0)
                    clock.Restart();
                System.Threading.Thread.Sleep(5);
            }
        }

        /// <summary>Makes a guild from the guild list window, as a player fills its make page.</summary>
        static void MakeGuild(UIMgr ui, string name, string shortName)
        {
            NewGuild_Main_Dlg list = ui.Open<NewGuild_Main_Dlg>(G_ID.NEWGUILD_MAIN_DLG);
            Settle();
            list.GetControl<UITextButton>("BT_MakeGuild").SendMessage("OnClick");
            NewGuild_GuildInfo_Dlg make = ui.Get<NewGuild_GuildInfo_Dlg>(G_ID.NEWGUILD_GUILDINFO_DLG);
            make.GetControl<UIInput>("TF_MGName").value = name;
            make.GetControl<UIInput>("TF_MGName2").value = shortName;
            make.GetControl<UITextButton>("BT_OK").SendMessage("OnClick");
            Settle();
        }

        /// <summary>
        /// One avatar makes a guild from the guild list; a second finds it in the list, opens its
        /// details and applies; the first, back in the game, takes the applicant in from its member
        /// window; the second, back in the game, is a member of the guild, and both are in its
        /// member window.
        /// </summary>
        [Fact]
        public void AGuildMadeIsFoundAppliedToAndItsApplicantTakenIn()
        {
            UIMgr ui = SetUpUi();
            using (StandIn server = StandIn.Start(new StandInOptions { DataFolder = FirstScene.FindDataFolder(), AnyPorts = true, Log = null }))
            {
                Avatar master = NewAvatar(server, "Hero1");
                Avatar other = NewAvatar(server, "Hero2");
                NewGuildManager guilds = NrTSingleton<NewGuildManager>.Instance;

                Enter(server, master);
                Assert.False(guilds.IsExistGuild());
                MakeGuild(ui, "Lions", "LIO");
                NewGuild_Main_Dlg list = ui.Get<NewGuild_Main_Dlg>(G_ID.NEWGUILD_MAIN_DLG);
                Assert.True(guilds.IsExistGuild());
                Assert.Equal("Lions", guilds.GetGuildName());
                Assert.True(guilds.IsMaster(master.CID));
                Assert.False(list.GetControl<UITextButton>("BT_MakeGuild").gameObject.activeSelf);
                list.Close();

                Enter(server, other);
                Assert.False(guilds.IsExistGuild());
                list = ui.Open<NewGuild_Main_Dlg>(G_ID.NEWGUILD_MAIN_DLG);
                Settle();
                Assert.Equal("[LIO] Lions", list.GetControl<UILabel>("La_GuildName1").text);
                Assert.Equal("Hero1", list.GetControl<UILabel>("La_LeaderName1").text);
                list.GetControl<UITextButton>("BT_Select1").SendMessage("OnClick");
                Settle();
                NewGuild_GuildInfo_Dlg details = ui.Get<NewGuild_GuildInfo_Dlg>(G_ID.NEWGUILD_GUILDINFO_DLG);
                Assert.Equal("1/30", details.GetControl<UILabel>("La_JGMemberNum").text);
                details.GetControl<UITextButton>("BT_Join").SendMessage("OnClick");
                Settle();
                Assert.Equal(other.CID, server.State.Guilds.Single().Applicants.Single().CID);
                list.Close();

                Enter(server, master);
                Assert.Equal(1, guilds.GetApplicantCount());
                NewGuild_Main_MyGuild_Dlg mine = ui.Open<NewGuild_Main_MyGuild_Dlg>(G_ID.NEWGUILD_MAIN_MYGUILD_DLG);
                Assert.Equal("1", mine.GetControl<UILabel>("La_Badge").text);
                mine.GetControl<UITextButton>("BT_Member").SendMessage("OnClick");
                NewGuild_Member_Dlg members = ui.Get<NewGuild_Member_Dlg>(G_ID.NEWGUILD_MEMBER_DLG);
                LoopBaseItem applicant = members.GetControl<BindScrollView>("NLB_Applicant").GetItem(0);
                Assert.Equal("Hero2", applicant.Get<UILabel>("La_Name").text);
                applicant.Get<UITextButton>("BT_Accept").SendMessage("OnClick");
                Settle();
                Assert.Equal(0, guilds.GetApplicantCount());
                Assert.True(guilds.IsMember(other.CID));
                Assert.Equal("2/30", members.GetControl<UILabel>("La_MemberNum").text);
                mine.Close();

                Enter(server, other);
                Assert.Equal("Lions", guilds.GetGuildName());
                Assert.Equal(new[] { "Hero1", "Hero2" }, guilds.GetMemberList().Select(m => m.GetCharName()));
                Assert.Equal(NewGuildDefine.eNEWGUILD_MEMBER_RANK.eNEWGUILD_MEMBER_RANK_REGULAR, guilds.GetMemberRank(other.CID));
                BaseNet_Game.GetInstance().Quit();
            }
        }
    
        /// <summary>
        /// Another avatar views a guild's members from its details in the guild list: the member
        /// window lists each member once, and once again when it is shown a second time.
        /// </summary>
        [Fact]
        public void AGuildsMembersViewedFromItsDetailsAreListedOnceEachShow()
        {
            UIMgr ui = SetUpUi();
            using (StandIn server = StandIn.Start(new StandInOptions { DataFolder = FirstScene.FindDataFolder(), AnyPorts = true, Log = null }))
            {
                Avatar master = NewAvatar(server, "Hero1");
                Avatar other = NewAvatar(server, "Hero2");
                Enter(server, master);
                MakeGuild(ui, "Lions", "LIO");
                ui.Get<NewGuild_Main_Dlg>(G_ID.NEWGUILD_MAIN_DLG).Close();

                Enter(server, other);
                NewGuild_Main_Dlg list = ui.Open<NewGuild_Main_Dlg>(G_ID.NEWGUILD_MAIN_DLG);
                Settle();
                list.GetControl<UITextButton>("BT_Select1").SendMessage("OnClick");
                Settle();
                ui.Get<NewGuild_GuildInfo_Dlg>(G_ID.NEWGUILD_GUILDINFO_DLG).GetControl<UITextButton>("BT_ViewMember").SendMessage("OnClick");
                Settle();
                NewGuild_ViewMember_DLG members = ui.Get<NewGuild_ViewMember_DLG>(G_ID.NEWGUILD_VIEWMEMBER_DLG);
                Assert.Single(members.GetControl<BindScrollView>("NLB_MemberList2").loopManager.itemDatas);
                ui.Hide(G_ID.NEWGUILD_VIEWMEMBER_DLG);
                ui.Show(G_ID.NEWGUILD_VIEWMEMBER_DLG);
                Assert.Single(members.GetControl<BindScrollView>("NLB_MemberList2").loopManager.itemDatas);
                members.Close();
                list.Close();
                BaseNet_Game.GetInstance().Quit();
            }
        }
    
        /// <summary>
        /// A member gives the first research of a guild skill from its detail window: the item it
        /// costs leaves the player's bag, and the skill's experience and the guild's fund grow, in
        /// the skill windows and in the stand-in.
        /// </summary>
        [Fact]
        public void AGuildSkillIsResearchedWithTheItemItCosts()
        {
            UIMgr ui = SetUpUi();
            using (StandIn server = StandIn.Start(new StandInOptions { DataFolder = FirstScene.FindDataFolder(), AnyPorts = true, Log = null }))
            {
                Avatar master = NewAvatar(server, "Hero1");
                Enter(server, master);
                MakeGuild(ui, "Lions", "LIO");
                int rice = Common_Item.GetItemNum(600001L);

                NewGuild_Main_MyGuild_Dlg mine = ui.Open<NewGuild_Main_MyGuild_Dlg>(G_ID.NEWGUILD_MAIN_MYGUILD_DLG);
                mine.GetControl<UITextButton>("BT_Skill").SendMessage("OnClick");
                NewGuild_Skill_Dlg skills = ui.Get<NewGuild_Skill_Dlg>(G_ID.NEWGUILD_SKILL_DLG);
                skills.GetControl<BindScrollView>("NLB_Skill").GetItem(0).Get<UITextButton>("BT_Skill").SendMessage("OnClick");
                NewGuild_Skill_Detail_Dlg detail = ui.Get<NewGuild_Skill_Detail_Dlg>(G_ID.NEWGUILD_SKILL_DETAIL_DLG);
                detail.GetControl<UITextButton>("BT_Donate1").SendMessage("OnClick");
                Settle();

                Assert.Equal(rice - 500, Common_Item.GetItemNum(600001L));
                Assert.Equal(10, NrTSingleton<NewGuildManager>.Instance.GetGuildSkill(1).GetMagicExp());
                Assert.Equal(10L, NrTSingleton<NewGuildManager>.Instance.GetGuildFund());
                Assert.Equal("10/100", skills.GetControl<BindScrollView>("NLB_Skill").GetItem(0).Get<UILabel>("La_Exp").text);
                Assert.Equal(10, server.State.Guilds.Single().Skills.Single().Exp);
                BaseNet_Game.GetInstance().Quit();
            }
        }

        /// <summary>
        /// The master sets the guild's flag in the flag designer (the second flag of the table,
        /// then OK and the confirmation): the stand-in keeps it and takes the gold the confirmation
        /// shows; a part that costs guild points is locked in the designer until the guild buys it
        /// (the confirmation in its buying mode, as a locked part opens it), which takes its points
        /// from the guild's fund, the fund a skill research gave.
        /// </summary>
        [Fact]
        public void AGuildFlagIsSetForGoldAndAPartBoughtWithTheGuildsPoints()
        {
            UIMgr ui = SetUpUi();
            NrTableGuildFlag parts = new NrTableGuildFlag(CDefinePath.GUILD_FLAG_PATH);
            parts.LoadFromVALDATEC(parts.m_strFilePath);
            using (StandIn server = StandIn.Start(new StandInOptions { DataFolder = FirstScene.FindDataFolder(), AnyPorts = true, Log = null }))
            {
                Avatar master = NewAvatar(server, "Hero1");
                Enter(server, master);
                MakeGuild(ui, "Lions", "LIO");
                NewGuildManager guilds = NrTSingleton<NewGuildManager>.Instance;
                GuildFlagManager flags = NrTSingleton<GuildFlagManager>.Instance;
                long gold = Common_Item.GetItemNum(700001L);

                NewGuild_Flag_Main_DLG designer = ui.Open<NewGuild_Flag_Main_DLG>(G_ID.NEWGUILD_FLAG_MAIN_DLG);
                LoopBaseItem row = designer.GetControl<BindScrollView>("NLB_guild_Flag").GetItem(0);
                Assert.False(row.Get<UITextButton>("BT_Select_2").isEnabled);
                row.Get<UITextButton>("BT_Select_1").SendMessage("OnClick");
                designer.GetControl<UITextButton>("BT_OK").SendMessage("OnClick");
                ui.Get<NewGuild_Flag_Msg_DLG>(G_ID.NEWGUILD_FLAG_MSG_DLG).GetControl<UITextButton>("Button_Positive").SendMessage("OnClick");
                Settle();

                Assert.Equal(102, flags.GetGuildFlag(guilds.GetGuildID()).FlagIDX);
                Assert.Equal(102, server.State.Guilds.Single().Flag.FlagIDX);
                Assert.Equal(gold - 100, Common_Item.GetItemNum(700001L));
                Assert.False(ui.IsVisible(G_ID.NEWGUILD_FLAG_MAIN_DLG));

                NewGuild_Main_MyGuild_Dlg mine = ui.Open<NewGuild_Main_MyGuild_Dlg>(G_ID.NEWGUILD_MAIN_MYGUILD_DLG);
                mine.GetControl<UITextButton>("BT_Skill").SendMessage("OnClick");
                ui.Get<NewGuild_Skill_Dlg>(G_ID.NEWGUILD_SKILL_DLG).GetControl<BindScrollView>("NLB_Skill").GetItem(0).Get<UITextButton>("BT_Skill").SendMessage("OnClick");
                ui.Get<NewGuild_Skill_Detail_Dlg>(G_ID.NEWGUILD_SKILL_DETAIL_DLG).GetControl<UITextButton>("BT_Donate1").SendMessage("OnClick");
                Settle();
                Assert.Equal(10L, guilds.GetGuildFund());

                NewGuild_Flag_Msg_DLG buy = ui.Open<NewGuild_Flag_Msg_DLG>(G_ID.NEWGUILD_FLAG_MSG_DLG);
                buy.SetMode(NewGuild_Flag_Msg_DLG.FlagMode.BUY, 103);
                buy.GetControl<UITextButton>("Button_Positive").SendMessage("OnClick");
                Settle();

                Assert.True(flags.IsGuildBuyFlag(103));
                Assert.Equal(0L, guilds.GetGuildFund());
                Assert.Equal(new[] { 103 }, server.State.Guilds.Single().BoughtFlags);
                Assert.Equal(0L, server.State.Guilds.Single().Fund);
                BaseNet_Game.GetInstance().Quit();
            }
        }

        /// <summary>
        /// The outline's hue field emptied by the master does not stop the flag: the first flag
        /// chosen with a pattern hue typed, OK and the confirmation set it, the outline's hue as 0.
        /// </summary>
        [Fact]
        public void AGuildFlagIsSetWithAnEmptiedHueFieldAsHueZero()
        {
            UIMgr ui = SetUpUi();
            NrTableGuildFlag parts = new NrTableGuildFlag(CDefinePath.GUILD_FLAG_PATH);
            parts.LoadFromVALDATEC(parts.m_strFilePath);
            using (StandIn server = StandIn.Start(new StandInOptions { DataFolder = FirstScene.FindDataFolder(), AnyPorts = true, Log = null }))
            {
                Enter(server, NewAvatar(server, "Hero1"));
                MakeGuild(ui, "Lions", "LIO");

                NewGuild_Flag_Main_DLG designer = ui.Open<NewGuild_Flag_Main_DLG>(G_ID.NEWGUILD_FLAG_MAIN_DLG);
                designer.GetControl<UIInput>("TF_HueNum_2").value = "7";
                designer.GetControl<UIInput>("TF_HueNum_3").value = string.Empty;
                designer.GetControl<BindScrollView>("NLB_guild_Flag").GetItem(0).Get<UITextButton>("BT_Select_0").SendMessage("OnClick");
                designer.GetControl<UITextButton>("BT_OK").SendMessage("OnClick");
                ui.Get<NewGuild_Flag_Msg_DLG>(G_ID.NEWGUILD_FLAG_MSG_DLG).GetControl<UITextButton>("Button_Positive").SendMessage("OnClick");
                Settle();

                Assert.Equal(101, server.State.Guilds.Single().Flag.FlagIDX);
                Assert.Equal(7, server.State.Guilds.Single().Flag.PatternHue);
                Assert.Equal(0, server.State.Guilds.Single().Flag.EdgeHue);
                BaseNet_Game.GetInstance().Quit();
            }
        }

        /// <summary>
        /// A member calls the guild to support a building at work (as the territory's support
        /// button sends it); another member opens the calls from the support menu and gives a
        /// support, which takes the table's seconds off the building's work and one from the
        /// supports the call can still take.
        /// </summary>
        [Fact]
        public void ASupportCalledForIsGivenByAnotherMember()
        {
            UIMgr ui = SetUpUi();
            NrTable_Building_Kind kinds = new NrTable_Building_Kind(CDefinePath.s_strBuilding_KindURL);
            kinds.LoadFromVALDATEC(kinds.m_strFilePath);
            using (StandIn server = StandIn.Start(new StandInOptions { DataFolder = FirstScene.FindDataFolder(), AnyPorts = true, Log = null }))
            {
                Avatar caller = NewAvatar(server, "Hero1");
                Avatar helper = NewAvatar(server, "Hero2");
                Guild guild = new Guild { ID = server.State.NextGuildID++, Name = "Lions", ShortName = "LIO" };
                guild.Members.Add(new GuildMember { CID = caller.CID, Rank = (byte)NewGuildDefine.eNEWGUILD_MEMBER_RANK.eNEWGUILD_MEMBER_RANK_MASTER });
                guild.Members.Add(new GuildMember { CID = helper.CID, Rank = (byte)NewGuildDefine.eNEWGUILD_MEMBER_RANK.eNEWGUILD_MEMBER_RANK_REGULAR });
                server.State.Guilds.Add(guild);
                Enter(server, helper);
                Enter(server, caller);
                GameServer.Building building = caller.Buildings.First();
                long end = DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 3600;
                building.BuildEnd = end;

                SendPacket.GetInstance().SendObject(ePACKET_ID.GS_NEWGUILD_SUPPORTREQ_SET_REQ,
                    new GS_NEWGUILD_SUPPORTREQ_SET_REQ { i64BuildingID = building.ID, bySupportType = (byte)NewGuildDefine.eNEWGUILD_SUPPORT_TYPE.eNEWGUILD_ST_BUILDING_UPGRADE });
                Settle();
                Assert.Equal(3, NrTSingleton<NewGuildManager>.Instance.GetSupportReqInfo(building.ID).GetSupportCount());

                Enter(server, helper);
                NrTSingleton<NewGuildManager>.Instance.Send_GS_NEWGUILD_SUPPORT_INFO_GET_REQ(true);
                Settle();
                NewGuild_Support_Dlg support = ui.Get<NewGuild_Support_Dlg>(G_ID.NEWGUILD_SUPPORT_DLG);
                LoopBaseItem row = support.GetControl<BindScrollView>("NLB_SupportList").GetItem(0);
                Assert.Equal("3/3", row.Get<UILabel>("La_SupportNUM1").text);
                Assert.Equal("Castle building work", row.Get<UILabel>("La_Explain1").text);
                row.Get<UITextButton>("BT_Support1").SendMessage("OnClick");
                Settle();

                Assert.True(NrTSingleton<NewGuildManager>.Instance.IsExistSupportInfo(building.ID));
                Assert.Equal(2, NrTSingleton<NewGuildManager>.Instance.GetSupportReqInfo(building.ID).GetSupportCount());
                Assert.Equal(end - 60, building.BuildEnd);
                BaseNet_Game.GetInstance().Quit();
            }
        }

        /// <summary>
        /// Two avatars in the game at once, the second on its own connection as the client makes
        /// it: its application reaches the master at once, and taken in from the master's member
        /// window it is sent its guild at once. The master calls for support on its building at
        /// work and opens the calls; the other gives a support, and the master's open window shows
        /// the call with one support fewer to take, the building's work the table's seconds shorter
        /// (its end as the master's territory reads it too).
        /// </summary>
        [Fact]
        public void ASupportGivenByAMemberInTheGameReachesTheCaller()
        {
            UIMgr ui = SetUpUi();
            using (StandIn server = StandIn.Start(new StandInOptions { DataFolder = FirstScene.FindDataFolder(), AnyPorts = true, Log = null }))
            using (Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp))
            {
                Avatar master = NewAvatar(server, "Hero1");
                Avatar other = NewAvatar(server, "Hero2");
                NewGuildManager guilds = NrTSingleton<NewGuildManager>.Instance;
                Enter(server, master);
                MakeGuild(ui, "Lions", "LIO");
                ui.CloseAll();

                Account account = server.State.Accounts.First(a => a.Avatars.Contains(other));
                socket.Connect(IPAddress.Loopback, server.Worlds[0].Port);
                GameLink link = new GameLink(socket);
                WS_USER_LOGIN_REQ login = new WS_USER_LOGIN_REQ { i64SN = account.SN };
                TKString.StringChar(account.AuthKey, ref login.szSSOKey);
                link.Send(ePACKET_ID.WS_USER_LOGIN_REQ, login);
                WS_USER_LOGIN_ACK loggedIn = Next<WS_USER_LOGIN_ACK>(socket, link, ePACKET_ID.WS_USER_LOGIN_ACK);
                link.Send(ePACKET_ID.WS_CONNECT_GAMESERVER_REQ, new WS_CONNECT_GAMESERVER_REQ { CID = other.CID });
                Next<WS_CONNECT_GAMESERVER_ACK>(socket, link, ePACKET_ID.WS_CONNECT_GAMESERVER_ACK);
                link.Send(ePACKET_ID.GS_AUTH_SESSION_REQ, new GS_AUTH_SESSION_REQ { CID = other.CID, UID = account.SN, SessionKey = loggedIn.SessionKey });
                Next<GS_CLIENT_INIT_END_NFY>(socket, link, ePACKET_ID.GS_CLIENT_INIT_END_NFY);

                link.Send(ePACKET_ID.GS_NEWGUILD_MEMBER_APPLY_REQ, new GS_NEWGUILD_MEMBER_APPLY_REQ { i64GuildID = guilds.GetGuildID() });
                Pump(() => guilds.GetApplicantCount() == 1);
                NewGuild_Main_MyGuild_Dlg mine = ui.Open<NewGuild_Main_MyGuild_Dlg>(G_ID.NEWGUILD_MAIN_MYGUILD_DLG);
                mine.GetControl<UITextButton>("BT_Member").SendMessage("OnClick");
                ui.Get<NewGuild_Member_Dlg>(G_ID.NEWGUILD_MEMBER_DLG).GetControl<BindScrollView>("NLB_Applicant").GetItem(0).Get<UITextButton>("BT_Accept").SendMessage("OnClick");
                GS_NEWGUILD_INFO_ACK joined = Next<GS_NEWGUILD_INFO_ACK>(socket, link, ePACKET_ID.GS_NEWGUILD_INFO_ACK);
                Assert.Equal(guilds.GetGuildID(), joined.GuildInfo.i64GuildID);
                Assert.Equal(2, joined.i32MemberNum);
                mine.Close();

                GameServer.Building building = master.Buildings.First();
                long end = DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 3600;
                building.BuildEnd = end;
                SendPacket.GetInstance().SendObject(ePACKET_ID.GS_NEWGUILD_SUPPORTREQ_SET_REQ,
                    new GS_NEWGUILD_SUPPORTREQ_SET_REQ { i64BuildingID = building.ID, bySupportType = (byte)NewGuildDefine.eNEWGUILD_SUPPORT_TYPE.eNEWGUILD_ST_BUILDING_UPGRADE });
                Settle();
                guilds.Send_GS_NEWGUILD_SUPPORT_INFO_GET_REQ(true);
                Settle();
                BindScrollView calls = ui.Get<NewGuild_Support_Dlg>(G_ID.NEWGUILD_SUPPORT_DLG).GetControl<BindScrollView>("NLB_SupportList");
                Assert.Equal("3/3", calls.GetItem(0).Get<UILabel>("La_SupportNUM1").text);

                link.Send(ePACKET_ID.GS_NEWGUILD_SUPPORT_SET_REQ, new GS_NEWGUILD_SUPPORT_SET_REQ { i64BuildingID = building.ID, i64TargetCID = master.CID });
                Assert.Equal(0, Next<GS_NEWGUILD_SUPPORT_SET_ACK>(socket, link, ePACKET_ID.GS_NEWGUILD_SUPPORT_SET_ACK).i32Result);
                Settle();
                Assert.Equal("2/3", calls.GetItem(0).Get<UILabel>("La_SupportNUM1").text);
                Assert.Equal(end - 60, building.BuildEnd);
                long left = end - 60 - DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                Assert.InRange(Plugin_Common.Ticks_To_LossSecond(Common_Building_Manager.Get_UserBuilding_byID(building.ID).BuildingTime), left - 5, left);
                BaseNet_Game.GetInstance().Quit();
            }
        }

        /// <summary>The next packet of that id on the other avatar's connection, the game's own connection run meanwhile (10 s at most).</summary>
        static T Next<T>(Socket socket, GameLink link, ePACKET_ID id)
        {
            Stopwatch clock = Stopwatch.StartNew();
            while (true)
            {
                while (!socket.Poll(0, SelectMode.SelectRead))
                {
                    Assert.True(clock.ElapsedMilliseconds < 10000, "no " + id + " came");
                    BaseNet_Game.GetInstance().Update();
                    System.Threading.Thread.Sleep(5);
                }
                Assert.True(link.Receive(out int got, out byte[] body), "the stand-in closed the connection before " + id);
                if (got == (int)id)
                    return new NkDeserializePacket(got, body).GetPacket<T>();
            }
        }

        /// <summary>
        /// A second guild of a name already taken is refused with the code's message for it (in
        /// the message box a system message opens), and the avatar stays without a guild.
        /// </summary>
        [Fact]
        public void AGuildNameAlreadyTakenIsRefusedWithItsMessage()
        {
            UIMgr ui = SetUpUi();
            using (StandIn server = StandIn.Start(new StandInOptions { DataFolder = FirstScene.FindDataFolder(), AnyPorts = true, Log = null }))
            {
                Avatar first = NewAvatar(server, "Hero1");
                Avatar second = NewAvatar(server, "Hero2");
                Enter(server, first);
                MakeGuild(ui, "Lions", "LIO");
                ui.CloseAll();

                Enter(server, second);
                MakeGuild(ui, "lions", "LIP");

                MsgBoxUI box = ui.Get<MsgBoxUI>();
                Assert.Equal("That guild name is already taken.", box.GetControl<UILabel>("Label_Note").text);
                Assert.False(NrTSingleton<NewGuildManager>.Instance.IsExistGuild());
                Assert.Single(server.State.Guilds);
                BaseNet_Game.GetInstance().Quit();
            }
        }
    }
}
