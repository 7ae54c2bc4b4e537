using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using GameServer;
using PROTOCOL;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;
using PROTOCOL.WORLD;
using Protocol.Plugin.Define;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The chat from the territory entered (Hero1, the game in this process) with other avatars in
    /// the same stand-in: each enters over its own connection as the client does and sends and
    /// reads the client's own packets.
    /// </summary>
    [Collection("Territory")]
    public class ChatTests
    {
        readonly TerritoryEntry m_Territory;

        public ChatTests(TerritoryEntry territory)
        {
            m_Territory = territory;
        }

        /// <summary>Another avatar in the game, on its own connection to the stand-in.</summary>
        sealed class Other : IDisposable
        {
            readonly TerritoryEntry m_Territory;
            readonly Socket m_Socket;
            public readonly GameLink Link;
            public readonly Avatar Avatar;
            /// <summary>The body of the packet Next read last.</summary>
            public byte[] Last;

            public Other(TerritoryEntry territory, string name)
            {
                m_Territory = territory;
                StandIn server = territory.Server;
                Account account;
                lock (server.State)
                {
                    account = server.State.AddAccount("chat-tests-" + name, string.Empty, 0, server.Config.FirstWorldID);
                    account.AuthKey = name + "-key";
                    Avatar = new Avatar { CID = server.State.NextCID++, Name = name, Slot = 1, Level = 1 };
                    account.Avatars.Add(Avatar);
                }
                m_Socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                m_Socket.Connect(IPAddress.Loopback, server.Worlds[0].Port);
                Link = new GameLink(m_Socket);
                WS_USER_LOGIN_REQ login = new WS_USER_LOGIN_REQ { i64SN = account.SN };
                TKString.StringChar(account.AuthKey, ref login.szSSOKey);
                Link.Send(ePACKET_ID.WS_USER_LOGIN_REQ, login);
                WS_USER_LOGIN_ACK ack = Next<WS_USER_LOGIN_ACK>(ePACKET_ID.WS_USER_LOGIN_ACK);
                Link.Send(ePACKET_ID.WS_CONNECT_GAMESERVER_REQ, new WS_CONNECT_GAMESERVER_REQ { CID = Avatar.CID });
                Next<WS_CONNECT_GAMESERVER_ACK>(ePACKET_ID.WS_CONNECT_GAMESERVER_ACK);
                Link.Send(ePACKET_ID.GS_AUTH_SESSION_REQ, new GS_AUTH_SESSION_REQ { CID = Avatar.CID, UID = account.SN, SessionKey = ack.SessionKey });
                Next<GS_CLIENT_INIT_END_NFY>(ePACKET_ID.GS_CLIENT_INIT_END_NFY);
            }

            public void Say(CHAT_TYPE type, string text)
            {
                GS_CHAT_REQ req = new GS_CHAT_REQ { byChatType = (byte)type };
                TKString.StringChar(text, ref req.szChatStr);
                Link.Send(ePACKET_ID.GS_CHAT_REQ, req);
            }

            /// <summary>The packet of that id, read while the game runs frames (10 s at most).</summary>
            public T Next<T>(ePACKET_ID id)
            {
                DateTime end = DateTime.UtcNow.AddSeconds(10);
                while (true)
                {
                    while (!m_Socket.Poll(0, SelectMode.SelectRead))
                    {
                        Assert.True(DateTime.UtcNow < end, "no " + id + " came");
                        m_Territory.RunFor(0.05f);
                    }
                    Assert.True(Link.Receive(out int got, out byte[] body), "the stand-in closed the connection before " + id);
                    if (got == (int)id)
                    {
                        Last = body;
                        return new NkDeserializePacket(got, body).GetPacket<T>();
                    }
                }
            }

            /// <summary>The next chat line of that type that comes (the others' are passed over).</summary>
            public CChatMsg NextLine(CHAT_TYPE type)
            {
                while (true)
                {
                    CChatMsg msg = Next<GS_CHAT_ACK>(ePACKET_ID.GS_CHAT_ACK).ChatMsg;
                    if (msg.ChatType == (byte)type)
                        return msg;
                }
            }

            /// <summary>The types of the chat lines that came while the game ran a second.</summary>
            public List<CHAT_TYPE> Lines()
            {
                m_Territory.RunFor(1f);
                List<CHAT_TYPE> types = new List<CHAT_TYPE>();
                while (m_Socket.Poll(0, SelectMode.SelectRead) && Link.Receive(out int got, out byte[] body))
                {
                    if (got == (int)ePACKET_ID.GS_CHAT_ACK)
                        types.Add((CHAT_TYPE)new NkDeserializePacket(got, body).GetPacket<GS_CHAT_ACK>().ChatMsg.ChatType);
                }
                return types;
            }

            public void Dispose()
            {
                Link.Dispose();
            }
        }

        static MainChatDlg Chat => MonoBehaviour_Singleton<UIMgr>.Instance.Get<MainChatDlg>(G_ID.CHAT_MAIN_DLG);

        static string HudLine => Hud_Dlg.GetMenu<MainBottom_Dlg>(G_ID.MAINBOTTOM_DLG).GetControl<UILabel>("La_Chat").text;

        /// <summary>The chat window's lines, as shown.</summary>
        static List<string> ChatLines()
        {
            BindScrollView list = Chat.GetControl<BindScrollView>("NLB_Chat");
            List<string> lines = new List<string>();
            for (int i = 0; list.GetItemData(i) != null; i++)
                lines.Add(list.GetItem(i).Get<UILabel>("La_ChatText").text);
            return lines;
        }

        /// <summary>Opens the chat from its button on the territory, on its normal tab.</summary>
        void OpenChat()
        {
            m_Territory.Click("Button_Chat");
            m_Territory.RunFor(0.5f);
            m_Territory.Click("TabButton_0");
        }

        /// <summary>Types the line into the chat's input (Return sends it).</summary>
        void Type(string line)
        {
            m_Territory.Click("TF_Chat");
            PlayerInput.Type(line);
            m_Territory.RunFor(0.5f);
        }

        /// <summary>Closes what the chat button opened: the chat window and the small chat with its input.</summary>
        static void CloseChat()
        {
            MonoBehaviour_Singleton<UIMgr>.Instance.Close(G_ID.CHAT_MAIN_DLG);
            NrTSingleton<UnityForms.FormsManager>.Instance.Hide(G_ID.CHATBALLOON_DLG);
            NrTSingleton<UnityForms.FormsManager>.Instance.Hide(G_ID.TUTORIAL_UI_DLG);
        }

        /// <summary>
        /// The chat button opens the chat window (with the small chat); a line Hero1 types shows at
        /// once in its window and on MAINBOTTOM and reaches the other avatar in the game as
        /// Hero1's; the other's line shows in Hero1's window and on MAINBOTTOM.
        /// </summary>
        [Fact]
        public void ALineTypedReachesTheOtherAvatarAndTheOthersLineShows()
        {
            using (Other other = new Other(m_Territory, "Chat2"))
            {
                OpenChat();
                try
                {
                    Assert.True(MonoBehaviour_Singleton<UIMgr>.Instance.IsVisible(G_ID.CHAT_MAIN_DLG));
                    Assert.True(NrTSingleton<UnityForms.FormsManager>.Instance.IsShow(G_ID.CHATBALLOON_DLG));

                    Type("hello there");
                    Assert.Equal("[#FFD700FF]Hero1 : hello there", ChatLines().Last());
                    Assert.Equal("[#FFD700FF]Hero1 : hello there", HudLine);
                    CChatMsg heard = other.NextLine(CHAT_TYPE.CHAT_TYPE_NORMAL);
                    Assert.Equal("Hero1", TKString.NEWString(heard.SenderName));
                    Assert.Equal("hello there", TKString.NEWString(heard.Msg));

                    other.Say(CHAT_TYPE.CHAT_TYPE_NORMAL, "hi Hero1");
                    m_Territory.RunUntil(() => HudLine.EndsWith("hi Hero1"), 10, "the other's line did not show");
                    Assert.Equal("[#FFD700FF]Chat2 : hi Hero1", HudLine);
                    Assert.Equal("[#FFD700FF]Chat2 : hi Hero1", ChatLines().Last());
                }
                finally
                {
                    CloseChat();
                }
            }
        }

        /// <summary>
        /// The chat closed with its BT_Close opens again from the chat button, the second
        /// Button_Chat as look lists them (the small chat, which stays, shows one of its own above).
        /// </summary>
        [Fact]
        public void TheChatClosedOpensAgainFromTheChatButton()
        {
            OpenChat();
            try
            {
                m_Territory.Click("BT_Close");
                Assert.False(MonoBehaviour_Singleton<UIMgr>.Instance.IsVisible(G_ID.CHAT_MAIN_DLG));
                m_Territory.RunUntil(() => PlayerInput.Click("Button_Chat", 2), 10, "no chat button below the small chat");
                m_Territory.RunFor(0.5f);
                Assert.True(MonoBehaviour_Singleton<UIMgr>.Instance.IsVisible(G_ID.CHAT_MAIN_DLG));
            }
            finally
            {
                CloseChat();
            }
        }

        /// <summary>
        /// A guild line reaches the guild's members in the game and no one else; the stand-in
        /// keeps it, and a member asking for the guild's chat gets it; the line shows on Hero1's
        /// guild tab, not on its normal tab.
        /// </summary>
        [Fact]
        public void AGuildLineReachesOnlyTheGuild()
        {
            using (Other member = new Other(m_Territory, "Guild2"))
            using (Other outsider = new Other(m_Territory, "Guild3"))
            {
                State state = m_Territory.Server.State;
                Guild guild = new Guild { ID = 900, Name = "Talkers", ShortName = "TLK" };
                lock (state)
                {
                    guild.Members.Add(new GuildMember { CID = state.FindAvatar("Hero1").CID, Rank = 5 });
                    guild.Members.Add(new GuildMember { CID = member.Avatar.CID, Rank = 1 });
                    state.Guilds.Add(guild);
                }
                OpenChat();
                try
                {
                    m_Territory.Click("TabButton_1");
                    Type("guild only");
                    Assert.Equal("[#7FFF00FF]Hero1 : guild only", ChatLines().Last());

                    CChatMsg heard = member.NextLine(CHAT_TYPE.CHAT_TYPE_GUILD);
                    Assert.Equal("guild only", TKString.NEWString(heard.Msg));
                    Assert.Equal(guild.ID, heard.SenderGuildID);
                    Assert.DoesNotContain(CHAT_TYPE.CHAT_TYPE_GUILD, outsider.Lines());

                    member.Link.Send(ePACKET_ID.GS_NEWGUILD_CHAT_GET_REQ, new GS_NEWGUILD_CHAT_GET_REQ { i32ChatCnt = 40 });
                    Assert.Equal(1, member.Next<GS_NEWGUILD_CHAT_GET_ACK>(ePACKET_ID.GS_NEWGUILD_CHAT_GET_ACK).i32ChatCnt);

                    m_Territory.Click("TabButton_0");
                    Assert.DoesNotContain("[#7FFF00FF]Hero1 : guild only", ChatLines());
                }
                finally
                {
                    m_Territory.Click("TabButton_0");
                    CloseChat();
                    lock (state)
                        state.Guilds.Remove(guild);
                }
            }
        }

        /// <summary>
        /// The guild's last lines, as the stand-in answers a member asking for them (newest
        /// first), are kept by the chat manager in the order they were said, and the chat's guild
        /// tab is filled with them when they come.
        /// </summary>
        [Fact]
        public void TheGuildsLastLinesShowInTheOrderTheyWereSaid()
        {
            using (Other member = new Other(m_Territory, "History2"))
            {
                State state = m_Territory.Server.State;
                Guild guild = new Guild { ID = 901, Name = "Tellers", ShortName = "TEL" };
                lock (state)
                {
                    guild.Members.Add(new GuildMember { CID = member.Avatar.CID, Rank = 5 });
                    state.Guilds.Add(guild);
                }
                OpenChat();
                try
                {
                    m_Territory.Click("TabButton_1");
                    member.Say(CHAT_TYPE.CHAT_TYPE_GUILD, "first");
                    member.Say(CHAT_TYPE.CHAT_TYPE_GUILD, "second");
                    member.Link.Send(ePACKET_ID.GS_NEWGUILD_CHAT_GET_REQ, new GS_NEWGUILD_CHAT_GET_REQ { i32ChatCnt = 40 });
                    Assert.Equal(2, member.Next<GS_NEWGUILD_CHAT_GET_ACK>(ePACKET_ID.GS_NEWGUILD_CHAT_GET_ACK).i32ChatCnt);
                    BaseNet_Game.GetInstance().Dispatch((int)ePACKET_ID.GS_NEWGUILD_CHAT_GET_ACK, member.Last);

                    List<string> lines = ChatLines();
                    Assert.Equal(new[] { "[#7FFF00FF]History2 : first", "[#7FFF00FF]History2 : second" }, lines.Skip(lines.Count - 2));
                }
                finally
                {
                    m_Territory.Click("TabButton_0");
                    CloseChat();
                    lock (state)
                        state.Guilds.Remove(guild);
                }
            }
        }

        /// <summary>
        /// A "/" line runs the chat command the chatcmd table names (/openconsole opens the
        /// console); it is neither shown nor passed on to the others.
        /// </summary>
        [Fact]
        public void ASlashLineRunsItsCommand()
        {
            using (Other other = new Other(m_Territory, "Cmd2"))
            {
                OpenChat();
                try
                {
                    int lines = ChatLines().Count;
                    Type("/openconsole");
                    Assert.True(Teldetec.Console.isActive);
                    Assert.Equal(lines, ChatLines().Count);
                    Assert.DoesNotContain(CHAT_TYPE.CHAT_TYPE_NORMAL, other.Lines());
                    Assert.True(m_Territory.Logged("a chat command, not passed on"));
                }
                finally
                {
                    ConsoleUI.Active(false);
                    CloseChat();
                }
            }
        }

        /// <summary>
        /// The stand-in's notices: another avatar entering the game is told as a system notice (its
        /// sender and text from the interface texts the notice names) on MAINBOTTOM; a mail it
        /// sends to Hero1 is told to Hero1 in the notice window and as a system line of the chat.
        /// </summary>
        [Fact]
        public void TheStandInsNoticesShowAsTheCodeShowsThem()
        {
            using (Other other = new Other(m_Territory, "Notice2"))
            {
                m_Territory.RunUntil(() => HudLine.Contains("Notice2"), 10, "no notice of the avatar entering");
                Assert.Equal("[#00BFFFFF]System : Notice2 has come into the world.", HudLine);

                GS_NEW_MAILBOX_SEND_REQ mail = new GS_NEW_MAILBOX_SEND_REQ { i32RecvType = 1, i32MailType = 1 };
                TKString.StringChar("Hero1", ref mail.szRecvCharName);
                TKString.StringChar("a letter", ref mail.szMSG);
                other.Link.Send(ePACKET_ID.GS_NEW_MAILBOX_SEND_REQ, mail);
                UIMgr ui = MonoBehaviour_Singleton<UIMgr>.Instance;
                m_Territory.RunUntil(() => ui.IsVisible(G_ID.NOTIFY_MESSAGE_DLG) && HudLine.Contains("mail"), 10, "no notice of the mail");
                Assert.Equal("A mail has come from Notice2.", ui.Get<DLG_Notify_Message_mobile>(G_ID.NOTIFY_MESSAGE_DLG).GetControl<UILabel>("La_Notify").text);
                Assert.Equal("[#00BFFFFF]System : A mail has come from Notice2.", HudLine);
                ui.Close(G_ID.NOTIFY_MESSAGE_DLG);
            }
        }

        /// <summary>
        /// The notice window opened with no notice, as the level-up hand-off opens it, closes when
        /// its time is up.
        /// </summary>
        [Fact]
        public void ANoticeWindowOpenedWithNoNoticeClosesWhenItsTimeIsUp()
        {
            UIMgr ui = MonoBehaviour_Singleton<UIMgr>.Instance;
            ui.Open<DLG_Notify_Message_mobile>(G_ID.NOTIFY_MESSAGE_DLG);
            try
            {
                m_Territory.RunUntil(() => ui.Get<DLG_Notify_Message_mobile>(G_ID.NOTIFY_MESSAGE_DLG) == null, 10, "the notice window stayed open");
            }
            finally
            {
                ui.Close(G_ID.NOTIFY_MESSAGE_DLG);
            }
        }

        /// <summary>
        /// A reserved word in a line is shown as the reserved word text, in the line Hero1 types
        /// and in a line that comes; the stand-in passes the line as typed.
        /// </summary>
        [Fact]
        public void AReservedWordInALineIsShownMasked()
        {
            using (Other other = new Other(m_Territory, "Word2"))
            {
                OpenChat();
                try
                {
                    Type("no badword here");
                    Assert.Equal("[#FFD700FF]Hero1 : no *** here", ChatLines().Last());
                    Assert.Equal("no badword here", TKString.NEWString(other.NextLine(CHAT_TYPE.CHAT_TYPE_NORMAL).Msg));

                    other.Say(CHAT_TYPE.CHAT_TYPE_NORMAL, "badword!");
                    m_Territory.RunUntil(() => HudLine.StartsWith("[#FFD700FF]Word2"), 10, "the other's line did not show");
                    Assert.Equal("[#FFD700FF]Word2 : ***!", ChatLines().Last());
                }
                finally
                {
                    CloseChat();
                }
            }
        }
    }
}
