// Stand-in for the game's servers: what a guild member in the game is told of another's doing.
// The guild's master and sub-master are sent the guild with a new applicant; an applicant the
// master took in is sent its guild at once (as on entering), as are the other members when one
// changes the guild's fund (a skill research, a guild building); a member whose call for support
// another member answered is sent the guild's calls and supports as they now stand (the
// background form of the support list's answer, which the client takes with no window asked
// for) and its buildings as on entering, the supported one's work shortened by the support.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using NEWGUILD;
using PROTOCOL;
using PROTOCOL.GAME.ID;

namespace GameServer
{
    public sealed partial class WorldService
    {
        /// <summary>An avatar applied to the guild: its master and sub-master in the game get the guild with its applicants.</summary>
        void ApplicantCame(Guild guild)
        {
            foreach (GuildMember officer in guild.Members.Where(m => m.Rank >= (byte)NewGuildDefine.eNEWGUILD_MEMBER_RANK.eNEWGUILD_MEMBER_RANK_SUB_MASTER).ToList())
                SendGuildTo(officer.CID);
        }

        /// <summary>The avatar's guild changed by another's hand (taken in by the master): if it is in the game, it gets its guild now.</summary>
        void SendGuildTo(long cid)
        {
            Avatar avatar = State.FindAvatar(cid);
            foreach (GameLink link in InGame(a => a.CID == cid).ToList())
                SendOrForget(link, () => SendGuildInfo(link, avatar));
        }

        /// <summary>A member changed the guild's fund: the other members in the game get their guild with it.</summary>
        void FundChanged(Guild guild, long cid)
        {
            foreach (GuildMember member in guild.Members.Where(m => m.CID != cid).ToList())
                SendGuildTo(member.CID);
        }

        /// <summary>A member answered the avatar's call: if it is in the game, it gets its guild's calls and supports as they stand, and its buildings (the one supported with its shorter work).</summary>
        void SupportArrived(Guild guild, GuildSupportReq call)
        {
            Avatar avatar = State.FindAvatar(call.CID);
            foreach (GameLink link in InGame(a => a.CID == call.CID).ToList())
                SendOrForget(link, () => { SendSupportInfo(link, guild, avatar, 0); SendBuildings(link, avatar); });
        }

        /// <summary>The guild's open calls and the avatar's supports to them, as GS_NEWGUILD_SUPPORT_INFO_GET_ACK lists them.</summary>
        void SendSupportInfo(GameLink link, Guild guild, Avatar avatar, byte isUIOpen)
        {
            GS_NEWGUILD_SUPPORT_INFO_GET_ACK ack = new GS_NEWGUILD_SUPPORT_INFO_GET_ACK { byIsUIOpen = isUIOpen };
            List<GuildSupportReq> calls = OpenSupportReqs(guild).ToList();
            List<object> records = calls.Select(r => (object)SupportInfo(guild, r)).ToList();
            ack.i32SupportReqNum = calls.Count;
            List<GuildSupportReq> given = calls.Where(r => r.Supporters.Contains(avatar.CID)).ToList();
            records.AddRange(given.Select(r => (object)SupportMemberInfo(guild, r, avatar.CID)));
            ack.i32SupportNum = given.Count;
            link.Send(ePACKET_ID.GS_NEWGUILD_SUPPORT_INFO_GET_ACK, ack, records.ToArray());
        }

        /// <summary>Sends on the connection; one that has gone is forgotten.</summary>
        void SendOrForget(GameLink link, Action send)
        {
            try
            {
                send();
            }
            catch (Exception e) when (e is IOException || e is SocketException || e is ObjectDisposedException)
            {
                m_InGame.Remove(link);
            }
        }
    }
}
