// Stand-in for the game's servers: the game server's chat and notices. It knows the connections
// whose avatar is in the game, and passes a chat line on to the others: a normal or world line to
// every avatar in the game, a guild line to the guild's members in the game (and keeps it with the
// guild, whose last lines GS_NEWGUILD_CHAT_GET_REQ reads). The sender shows its own line as it
// sends it, so it is not sent back; a "/" line is a command, not passed on. An avatar entering the
// game is told to the others in it by a system notice (a chat line of CHAT_TYPE_NOTICE); a mail
// come for an avatar in the game is told to it as a notice (GS_COMMON_NOTIFY_NFY, with the Notify
// text MAIL_NOTICE_TEXT and the sender's name).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using PROTOCOL;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;
using Protocol.Plugin.Define;

namespace GameServer
{
    public sealed partial class WorldService
    {
        // The guild chat's lines kept with a guild, the newest.
        const int GUILD_CHATS_KEPT = 100;
        // The Notify text (text_notify) of a mail come; val1 is the sender's name.
        const int MAIL_NOTICE_TEXT = 83001;
        // A system notice's sender and text are Interface texts named by key after this mark.
        const string NOTICE = "!@INT@!";
        // The system's name (Interface 3077), and the Interface text of an avatar come into the game.
        const int SYSTEM_SENDER_TEXT = 3077;
        const int ENTER_NOTICE_TEXT = 83002;

        /// <summary>The connections whose avatar has entered the game, and their sessions.</summary>
        readonly Dictionary<GameLink, Session> m_InGame = new Dictionary<GameLink, Session>();

        void OnChat()
        {
            On<GS_CHAT_REQ>(ePACKET_ID.GS_CHAT_REQ, (link, s, req) =>
            {
                if (s.Avatar == null)
                    throw new UnansweredException("no avatar in the game");
                string text = TKString.NEWString(req.szChatStr);
                if (text.Length == 0)
                    throw new UnansweredException("an empty line");
                // A "/" line is a command, which the sender's chat runs itself.
                if (text.StartsWith("/"))
                    throw new UnansweredException("a chat command, not passed on");
                CHAT_TYPE type = (CHAT_TYPE)req.byChatType;
                CChatMsg msg = new CChatMsg
                {
                    ChatType = req.byChatType,
                    RoomUnique = req.i64RoomUnique,
                    SenderCID = s.Avatar.CID,
                    Color = req.i16Color,
                    LinkItem = req.LinkItem,
                };
                Fill(msg.SenderName, s.Avatar.Name);
                Fill(msg.Msg, text);

                IEnumerable<GameLink> to;
                if (type == CHAT_TYPE.CHAT_TYPE_NORMAL || type == CHAT_TYPE.CHAT_TYPE_WORLD)
                    to = InGame(a => true);
                else if (type == CHAT_TYPE.CHAT_TYPE_GUILD)
                {
                    Guild guild = State.GuildOf(s.Avatar.CID) ?? throw new UnansweredException("avatar " + s.Avatar.CID + " is in no guild");
                    msg.SenderGuildID = guild.ID;
                    guild.Chats.Add(new GuildChat { CID = s.Avatar.CID, Name = s.Avatar.Name, Time = DateTimeOffset.UtcNow.ToUnixTimeSeconds(), Type = (int)type, Text = text });
                    guild.Chats.RemoveRange(0, Math.Max(guild.Chats.Count - GUILD_CHATS_KEPT, 0));
                    State.Save();
                    to = InGame(a => guild.Members.Any(m => m.CID == a.CID));
                }
                else
                    throw new UnansweredException("chat type " + type + " is not passed on");

                List<GameLink> others = to.Where(l => l != link).ToList();
                Log("{0} line of {1} to {2} avatar(s) in the game", type, s.Avatar.Name, others.Count);
                SendTo(others, ePACKET_ID.GS_CHAT_ACK, new GS_CHAT_ACK { ChatMsg = msg });
            });

            // The guild's last lines, the newest first (the chat manager reads them back to front).
            On<PROTOCOL.GS_NEWGUILD_CHAT_GET_REQ>(ePACKET_ID.GS_NEWGUILD_CHAT_GET_REQ, (link, s, req) =>
            {
                Guild guild = s.Avatar == null ? null : State.GuildOf(s.Avatar.CID);
                List<GuildChat> lines = (guild?.Chats ?? new List<GuildChat>()).AsEnumerable().Reverse().Take(Math.Max(req.i32ChatCnt, 0)).ToList();
                link.Send(ePACKET_ID.GS_NEWGUILD_CHAT_GET_ACK, new PROTOCOL.GS_NEWGUILD_CHAT_GET_ACK { i32ChatCnt = lines.Count }, lines.Select(c =>
                {
                    NEWGUILD_CHAT_INFO info = new NEWGUILD_CHAT_INFO { i64CID = c.CID, i64MsgTime = c.Time, i32ChatType = c.Type };
                    Fill(info.szSenderName, c.Name);
                    Fill(info.szMsg, c.Text);
                    return (object)info;
                }).ToArray());
            });
        }

        /// <summary>
        /// The connection's avatar has entered the game: chat and notices reach it from now on, and
        /// the others in the game are told of it by a system notice (its sender and text named by
        /// their Interface keys, the avatar's name put in as the code reads such a notice).
        /// </summary>
        void EnterGame(GameLink link, Session s)
        {
            List<GameLink> others = InGame(a => a.CID != s.Avatar.CID).ToList();
            m_InGame[link] = s;
            CChatMsg msg = new CChatMsg { ChatType = (byte)CHAT_TYPE.CHAT_TYPE_NOTICE };
            Fill(msg.SenderName, NOTICE + "_" + SYSTEM_SENDER_TEXT);
            Fill(msg.Msg, NOTICE + "_" + ENTER_NOTICE_TEXT + "_username=" + s.Avatar.Name);
            SendTo(others, ePACKET_ID.GS_CHAT_ACK, new GS_CHAT_ACK { ChatMsg = msg });
        }

        /// <summary>The connections whose avatar is in the game and is one of those asked for.</summary>
        IEnumerable<GameLink> InGame(Func<Avatar, bool> which) =>
            m_InGame.Where(e => e.Value.Avatar != null && which(e.Value.Avatar)).Select(e => e.Key);

        /// <summary>Sends the packet on each connection; one that has gone is forgotten.</summary>
        void SendTo(IEnumerable<GameLink> links, ePACKET_ID id, object packet)
        {
            foreach (GameLink link in links.ToList())
            {
                try
                {
                    link.Send(id, packet);
                }
                catch (Exception e) when (e is IOException || e is SocketException || e is ObjectDisposedException)
                {
                    m_InGame.Remove(link);
                }
            }
        }

        /// <summary>A mail has come for the avatar: it is told so if it is in the game.</summary>
        void MailArrived(Avatar recipient, string from)
        {
            GS_COMMON_NOTIFY_NFY nfy = new GS_COMMON_NOTIFY_NFY
            {
                notiType = (int)GS_COMMON_NOTIFY_NFY.eNOTI_TYPE.Type_Old,
                langType = (int)ConstTextGroup.Const_TextGroupType.Notify,
                langIdx = MAIL_NOTICE_TEXT,
            };
            Fill(nfy.strValue1, from);
            List<GameLink> to = InGame(a => a.CID == recipient.CID).ToList();
            Log("a mail from {0} for {1}: told to {2} connection(s) in the game", from, recipient.Name, to.Count);
            SendTo(to, ePACKET_ID.GS_COMMON_NOTIFY_NFY, nfy);
        }
    }
}
