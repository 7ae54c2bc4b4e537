// Stand-in for the game's world and game server (PROTOCOL.BaseNet_Game connects to it at the
// world server address of the client's settings; the game server is the same connection): it
// greets a connection with its keys, logs the account in with the key of its sign-in, lists,
// names, makes and deletes its avatars, connects one to the game and checks the game's session.
// Requests are read into the client's own packet classes; the ones of the game server whose
// classes the client build does not hold yet are looked up by name (Packets) when they come.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using PROTOCOL;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;
using PROTOCOL.WORLD;

namespace GameServer
{
    public sealed partial class WorldService : Service
    {
        /// <summary>What one connection has done so far.</summary>
        sealed class Session
        {
            public Account Account;
            public string CheckedName;
            public Avatar Avatar;
        }

        readonly int m_WorldID;
        readonly Dictionary<int, Action<GameLink, Session, NkDeserializePacket>> m_Handlers = new Dictionary<int, Action<GameLink, Session, NkDeserializePacket>>();
        readonly HashSet<int> m_Notices = new HashSet<int>();
        readonly Random m_Random = new Random();

        // WS_CHARLIST_ACK, WS_CREATE_CHAR_ACK and WS_DELETE_CHAR_ACK read 0 as done.
        const byte OK = 0;
        const byte FAIL = 1;

        public WorldService(StandIn server, int worldID) : base(server, "world " + worldID)
        {
            m_WorldID = worldID;

            On<WS_USER_LOGIN_REQ>(ePACKET_ID.WS_USER_LOGIN_REQ, UserLogin);
            On<WS_USER_RELOGIN_REQ>(ePACKET_ID.WS_USER_RELOGIN_REQ, Relogin);
            On<WS_USER_LOGOUT_REQ>(ePACKET_ID.WS_USER_LOGOUT_REQ, (link, s, req) =>
            {
                int result = s.Account != null ? OK : FAIL;
                s.Account = null;
                s.Avatar = null;
                link.Send(ePACKET_ID.WS_USER_LOGOUT_ACK, new WS_USER_LOGOUT_ACK { i64PacketKey = req.i64PacketKey, Result = result });
            });
            On<WS_CHARLIST_REQ>(ePACKET_ID.WS_CHARLIST_REQ, CharList);
            On<WS_NAME_DUPLICATION_CHECK_REQ>(ePACKET_ID.WS_NAME_DUPLICATION_CHECK_REQ, NameCheck);
            On<WS_CREATE_CHAR_REQ>(ePACKET_ID.WS_CREATE_CHAR_REQ, CreateChar);
            On<WS_DELETE_CHAR_REQ>(ePACKET_ID.WS_DELETE_CHAR_REQ, DeleteChar);
            On<WS_CONNECT_GAMESERVER_REQ>(ePACKET_ID.WS_CONNECT_GAMESERVER_REQ, ConnectGameServer);
            OnNotice(ePACKET_ID.WS_KEEPALIVE_NFY);
            OnNotice(ePACKET_ID.WS_CHECK_CLIENTSESSION_ALIVE_NFY);

            On<GS_AUTH_SESSION_REQ>(ePACKET_ID.GS_AUTH_SESSION_REQ, AuthSession);
            OnNotice(ePACKET_ID.GS_LOAD_COMPLETED_NFY);
            // The territory's first frame (UserData.SendLoginEnter) tells the server, which keeps nothing of it.
            OnNotice(ePACKET_ID.GAME_GS_ENTER_TERRITORY_NFY);
            OnNotice(ePACKET_ID.GAME_GS_EVENT_RANKING_RANK_REWARD_GET_NFY);
            OnMail();
            OnContent();
            OnGuild();
            OnGuildFlag();
            OnGuildBuilding();
            OnGuildBattle();
            OnAvatar();
            OnItems();
            OnForge();
            OnBattle();
            OnTerritory();
            OnTriggers();
            OnGenerals();
            OnSystem();
            OnWorld();
            OnScout();
            OnEnthrone();
            OnStory();
            OnExpedition();
            OnDungeon();
            OnRaid();
            OnEvents();
            OnEventRewards();
            OnRankings();
            OnStore();
            OnTrade();
            OnExchange();
            OnBilling();
            OnGoldReward();
            OnQuests();
            OnChat();
            OnMedi();
        }

        void On<TRequest>(ePACKET_ID id, Action<GameLink, Session, TRequest> handler) =>
            m_Handlers[(int)id] = (link, s, packet) => handler(link, s, Packets.Body(packet.GetPacket<TRequest>(), typeof(TRequest)));

        /// <summary>
        /// A request named by its id, whose class is looked up when it comes; one whose id the
        /// client build does not hold yet cannot come, and is not registered.
        /// </summary>
        void OnNamed(string name, Action<GameLink, Session, dynamic> handler)
        {
            if (Enum.TryParse(name, false, out ePACKET_ID id))
                m_Handlers[(int)id] = (link, s, packet) => handler(link, s, Packets.Read(id, packet));
        }

        void OnNotice(ePACKET_ID id)
        {
            m_Handlers[(int)id] = (link, s, packet) => { };
            m_Notices.Add((int)id);
        }

        protected override void Serve(Socket client)
        {
            using GameLink link = new GameLink(client);
            Session session = new Session();

            // A new connection is greeted with the keys of its session (the client answers with its login).
            byte[] keys = new byte[4];
            lock (m_Random)
                m_Random.NextBytes(keys);
            link.Send(ePACKET_ID.WS_ENCRYPTKEY_NFY, new WS_ENCRYPTKEY_NFY { ui8Key1_recv = keys[0], ui8Key2_recv = keys[1], ui8Key1_send = keys[2], ui8Key2_send = keys[3] });

            while (link.Receive(out int id, out byte[] body))
            {
                string name = Enum.GetName(typeof(ePACKET_ID), id) ?? id.ToString();
                if (!m_Handlers.TryGetValue(id, out Action<GameLink, Session, NkDeserializePacket> handler))
                {
                    Log("{0} ({1}) has no handler here: logged, not answered", name, id);
                    continue;
                }
                if (!m_Notices.Contains(id))
                    Log("{0} from {1}", name, link.Peer);
                try
                {
                    lock (State)
                        handler(link, session, new NkDeserializePacket(id, body));
                }
                catch (UnansweredException e)
                {
                    Log("{0}: {1}: not answered", name, e.Message);
                }
            }
        }

        static long WorldInfoKey(Account account) => account.SN * 1000 + account.WorldID;

        /// <summary>The account signs in with the key its auth-server sign-in gave it.</summary>
        void UserLogin(GameLink link, Session s, WS_USER_LOGIN_REQ req)
        {
            WS_USER_LOGIN_ACK ack = new WS_USER_LOGIN_ACK { i64PacketKey = req.i64PacketKey, eCountryCode = req.eCountryCode };
            Account account = State.FindAccount(req.i64SN);
            string key = TKString.NEWString(req.szSSOKey);
            if (account == null || string.IsNullOrEmpty(key) || account.AuthKey != key)
            {
                Log("login of account {0} with a key it was not given: refused", req.i64SN);
                ack.Result = FAIL;
                link.Send(ePACKET_ID.WS_USER_LOGIN_ACK, ack);
                return;
            }

            s.Account = account;
            s.Avatar = null;
            lock (m_Random)
                account.SessionKey = m_Random.Next(1, int.MaxValue);
            account.WorldID = m_WorldID;
            State.Save();
            ack.Result = OK;
            ack.UID = account.SN;
            ack.SessionKey = account.SessionKey;
            ack.i64AccountWorldInfoKey = WorldInfoKey(account);
            TKString.StringChar(account.AuthKey, ref ack.szSSOKey);
            link.Send(ePACKET_ID.WS_USER_LOGIN_ACK, ack);
        }

        /// <summary>
        /// A client whose connection was lost comes back on a new one with the account and world
        /// key of its login, and goes on with the avatar it played.
        /// </summary>
        void Relogin(GameLink link, Session s, WS_USER_RELOGIN_REQ req)
        {
            Account account = State.FindAccount(req.UID);
            bool ok = account != null && WorldInfoKey(account) == req.i64AccountWorldInfoKey;
            if (ok)
            {
                s.Account = account;
                s.Avatar = account.Avatars.FirstOrDefault(c => c.CID == account.LastCID);
            }
            link.Send(ePACKET_ID.WS_USER_RELOGIN_ACK, new WS_USER_RELOGIN_ACK { Result = ok ? OK : FAIL });
        }

        void CharList(GameLink link, Session s, WS_CHARLIST_REQ req)
        {
            if (s.Account == null)
            {
                link.Send(ePACKET_ID.WS_CHARLIST_ACK, new WS_CHARLIST_ACK { Result = FAIL });
                return;
            }
            List<Avatar> avatars = s.Account.Avatars.OrderBy(c => c.Slot).ToList();
            WS_CHARLIST_ACK ack = new WS_CHARLIST_ACK { Result = OK, NumChars = avatars.Count, charID = s.Account.LastCID };
            link.Send(ePACKET_ID.WS_CHARLIST_ACK, ack, avatars.Select(CharInfo).ToArray());
        }

        static NEW_CHAR_INFO CharInfo(Avatar avatar)
        {
            NEW_CHAR_INFO info = new NEW_CHAR_INFO
            {
                CID = avatar.CID,
                Level = avatar.Level,
                Country = avatar.Country,
                CharIdx = avatar.Slot,
                CharKind = avatar.CharKind,
                LastLoginTime = avatar.LastLoginTime,
            };
            TKString.StringChar(avatar.Name, ref info.szCharName);
            return info;
        }

        /// <summary>A name no avatar has is kept as the one the next make request takes.</summary>
        void NameCheck(GameLink link, Session s, WS_NAME_DUPLICATION_CHECK_REQ req)
        {
            string name = TKString.NEWString(req.szCharName).Trim();
            WS_NAME_DUPLICATION_CHECK_ACK ack = new WS_NAME_DUPLICATION_CHECK_ACK();
            TKString.StringChar(name, ref ack.szCharName);
            if (s.Account == null || name.Length == 0)
                ack.Result = (byte)WS_NAME_DUPLICATION_CHECK_ACK.eRESULT.R_FAIL;
            else if (State.IsNameTaken(name))
                ack.Result = (byte)WS_NAME_DUPLICATION_CHECK_ACK.eRESULT.R_CHARMAKE_DUPLICATION_NAME;
            else
            {
                ack.Result = (byte)WS_NAME_DUPLICATION_CHECK_ACK.eRESULT.R_OK;
                s.CheckedName = name;
            }
            link.Send(ePACKET_ID.WS_NAME_DUPLICATION_CHECK_ACK, ack);
        }

        void CreateChar(GameLink link, Session s, WS_CREATE_CHAR_REQ req)
        {
            WS_CREATE_CHAR_ACK ack = new WS_CREATE_CHAR_ACK { Result = FAIL, ui8Country = req.ui8Country };
            int slot = s.Account == null ? 0 : Enumerable.Range(1, NrCharAccountInfo.MAX_CHAR_SLOT).FirstOrDefault(i => s.Account.Avatars.All(c => c.Slot != i));
            if (s.Account == null || s.CheckedName == null || State.IsNameTaken(s.CheckedName) || slot == 0)
            {
                Log("make request without a checked free name or a free slot: refused");
                link.Send(ePACKET_ID.WS_CREATE_CHAR_ACK, ack);
                return;
            }

            Avatar avatar = new Avatar
            {
                CID = State.NextCID++,
                Name = s.CheckedName,
                Country = req.ui8Country,
                CharKind = m_Server.Config.NewAvatarKind,
                Slot = slot,
                Level = 1,
                CreateDate = DateTimeOffset.UtcNow.ToUnixTimeSeconds(),
            };
            s.Account.Avatars.Add(avatar);
            s.Account.LastCID = avatar.CID;
            s.CheckedName = null;
            State.Save();
            Log("account {0} made avatar {1} \"{2}\"", s.Account.SN, avatar.CID, avatar.Name);

            ack.Result = OK;
            ack.CID = avatar.CID;
            ack.i32CharKind = avatar.CharKind;
            TKString.StringChar(avatar.Name, ref ack.szCharName);
            link.Send(ePACKET_ID.WS_CREATE_CHAR_ACK, ack);
        }

        void DeleteChar(GameLink link, Session s, WS_DELETE_CHAR_REQ req)
        {
            WS_DELETE_CHAR_ACK ack = new WS_DELETE_CHAR_ACK { Result = FAIL, i64Cid = req.i64Cid, RequireType = req.RequireType };
            Avatar avatar = s.Account?.Avatars.FirstOrDefault(c => c.CID == req.i64Cid);
            if (avatar != null)
            {
                ack.Result = OK;
                if (req.RequireType == (int)WS_DELETE_CHAR_REQ.eRequireType.Delete)
                {
                    s.Account.Avatars.Remove(avatar);
                    if (s.Account.LastCID == avatar.CID)
                        s.Account.LastCID = 0;
                    if (s.Avatar == avatar)
                        s.Avatar = null;
                    State.Save();
                }
            }
            link.Send(ePACKET_ID.WS_DELETE_CHAR_ACK, ack);
        }

        /// <summary>
        /// A CID of 0 asks for the avatar played last. The avatar choice's enter sends 0 too: its
        /// pick comes with the connect after the sign-in that follows, so with none played last (it
        /// was deleted) an account that has an avatar is let on, none connected yet.
        /// </summary>
        void ConnectGameServer(GameLink link, Session s, WS_CONNECT_GAMESERVER_REQ req)
        {
            long cid = req.CID > 0 ? req.CID : s.Account?.LastCID ?? 0;
            Avatar avatar = s.Account?.Avatars.FirstOrDefault(c => c.CID == cid);
            if (avatar != null)
            {
                s.Avatar = avatar;
                s.Account.LastCID = avatar.CID;
                avatar.LastLoginTime = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                State.Save();
            }
            bool ok = avatar != null || cid == 0 && s.Account?.Avatars.Count > 0;
            link.Send(ePACKET_ID.WS_CONNECT_GAMESERVER_ACK, new WS_CONNECT_GAMESERVER_ACK { i64PacketKey = req.i64PacketKey, Result = ok ? OK : FAIL });
        }

        /// <summary>
        /// The game server checks the session the world login gave for the connected avatar; a
        /// good one is answered, then sent the avatar's own data, then told that its first data
        /// has all been sent.
        /// </summary>
        void AuthSession(GameLink link, Session s, GS_AUTH_SESSION_REQ req)
        {
            bool ok = s.Account != null && s.Avatar != null && req.UID == s.Account.SN && req.SessionKey == s.Account.SessionKey
                && (req.CID == 0 || req.CID == s.Avatar.CID);
            link.Send(ePACKET_ID.GS_AUTH_SESSION_ACK, new GS_AUTH_SESSION_ACK { i64PacketKey = req.i64PacketKey, Result = ok ? OK : FAIL });
            if (!ok)
                return;
            EnterGame(link, s);
            link.Send(ePACKET_ID.GS_LOAD_CHAR_NFY, LoadChar(req.i64PacketKey, s.Avatar));
            SendGuildInfo(link, s.Avatar);
            SendGenerals(link, s.Avatar);
            SendAvatar(link, s.Avatar);
            SendWorld(link, s.Avatar);
            SendStory(link, s.Avatar);
            SendExpeditions(link, s.Avatar);
            SendStore(link, s.Avatar);
            SendTrade(link, s.Avatar);
            SendVip(link, s.Avatar);
            SendCashStore(link, s.Avatar);
            SendGoldReward(link, s.Avatar);
            SendTriggers(link, s.Avatar);
            SendEvents(link, s.Avatar);
            link.Send(ePACKET_ID.GS_CLIENT_INIT_END_NFY, Packets.New("GS_CLIENT_INIT_END_NFY"));
        }

        /// <summary>What the stand-in keeps of the avatar; the rest is what a new avatar starts with (0).</summary>
        GS_LOAD_CHAR_NFY LoadChar(long packetKey, Avatar avatar)
        {
            GS_LOAD_CHAR_NFY nfy = new GS_LOAD_CHAR_NFY
            {
                i64PacketKey = packetKey,
                WorldID = (short)m_WorldID,
                CID = avatar.CID,
                nServerTime = DateTimeOffset.UtcNow.ToUnixTimeSeconds(),
                m_lLoginTime = avatar.LastLoginTime,
                m_CreateDate = avatar.CreateDate,
                country = avatar.Country,
                i32Level = avatar.Level,
                i32GeneralCharKind = avatar.CharKind,
            };
            string server = m_Server.Config.Worlds.FirstOrDefault(w => w.Id == m_WorldID)?.Name ?? string.Empty;
            TKString.StringChar(server, ref nfy.ServerName);
            return nfy;
        }
    }
}
