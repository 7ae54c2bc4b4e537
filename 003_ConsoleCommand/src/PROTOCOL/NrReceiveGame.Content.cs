/*
 * Reads the content limits and the friend records out of game server packets. Limits are read
 * until the body is used up and handed to ContentLimitManager in one list. Friends are written
 * straight into the m_kFriendInfo of the player's own character info taken from
 * NrCharacterManager, so nothing is kept when MyCharInfo is null. A full list clears that store
 * with Init before refilling it, while login, logout and update packets each pass a single
 * FriendInfo to SetFriend.
 */
using System.Collections.Generic;
using Protocol.Plugin.Define;
using PROTOCOL.GAME;

namespace PROTOCOL
{
    /// <summary>
    /// The content managers' answers from the game server.
    /// </summary>
    internal partial class NrReceiveGame
    {
        /// <summary>
        /// The content limits: CONTENTLIMIT_INFO records, as many as the body holds.
        /// </summary>
        public static void GS_CONTENTLIMIT_INFO_NFY(NkDeserializePacket kDeserializePacket)
        {
            // No head is read, so the body holds only CONTENTLIMIT_INFO records; an empty body
            // gives an empty list, which still goes to SetContentLimit.
            List<CONTENTLIMIT_INFO> infos = new List<CONTENTLIMIT_INFO>();
            while (kDeserializePacket.RemainSize > 0)
            {
                CONTENTLIMIT_INFO info = kDeserializePacket.GetPacket<CONTENTLIMIT_INFO>();
                if (info == null)
                {
                    break;
                }
                infos.Add(info);
            }
            NrTSingleton<ContentLimitManager>.Instance.SetContentLimit(infos);
        }

        /// <summary>
        /// The friend list: byFriendInfoCount USER_FRIEND_INFO records after the head; they
        /// replace the friends kept.
        /// </summary>
        public static void GS_FRIEND_LIST_NFY(NkDeserializePacket kDeserializePacket)
        {
            GS_FRIEND_LIST_NFY packet = kDeserializePacket.GetPacket<GS_FRIEND_LIST_NFY>();
            NrMyCharInfo myCharInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;
            if (packet == null || myCharInfo == null)
            {
                return;
            }
            // Init runs before the loop so friends missing from the new list do not linger; if the
            // list is cut short by a null record, the friends read so far stay.
            myCharInfo.m_kFriendInfo.Init();
            for (int i = 0; i < packet.byFriendInfoCount; i++)
            {
                USER_FRIEND_INFO info = kDeserializePacket.GetPacket<USER_FRIEND_INFO>();
                if (info == null)
                {
                    break;
                }
                myCharInfo.m_kFriendInfo.SetFriend(info);
            }
        }

        public static void GS_FRIEND_LOGIN_NFY(NkDeserializePacket kDeserializePacket)
        {
            GS_FRIEND_LOGIN_NFY packet = kDeserializePacket.GetPacket<GS_FRIEND_LOGIN_NFY>();
            NrMyCharInfo myCharInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;
            if (packet != null && myCharInfo != null)
            {
                // Login, logout and update share SetFriend; the state change rides in the
                // FriendInfo itself, since the handler adds nothing of its own.
                myCharInfo.m_kFriendInfo.SetFriend(packet.FriendInfo);
            }
        }

        public static void GS_FRIEND_LOGOUT_NFY(NkDeserializePacket kDeserializePacket)
        {
            GS_FRIEND_LOGOUT_NFY packet = kDeserializePacket.GetPacket<GS_FRIEND_LOGOUT_NFY>();
            NrMyCharInfo myCharInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;
            if (packet != null && myCharInfo != null)
            {
                myCharInfo.m_kFriendInfo.SetFriend(packet.FriendInfo);
            }
        }

        public static void GS_FRIEND_UPDATE_NFY(NkDeserializePacket kDeserializePacket)
        {
            GS_FRIEND_UPDATE_NFY packet = kDeserializePacket.GetPacket<GS_FRIEND_UPDATE_NFY>();
            NrMyCharInfo myCharInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;
            if (packet != null && myCharInfo != null)
            {
                myCharInfo.m_kFriendInfo.SetFriend(packet.FriendInfo);
            }
        }
    }
}
