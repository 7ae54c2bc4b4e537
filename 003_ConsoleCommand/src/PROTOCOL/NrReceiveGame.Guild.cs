using Protocol.Plugin.Define;

namespace PROTOCOL
{
    /// <summary>
    /// The guild's answers from the game server: the player's own guild handed to NewGuildManager
    /// (its info, then its members, applicants, skills and calls for support), the results of
    /// making a guild, applying to one and answering an applicant, another guild's members for
    /// the member view, a research given to a guild skill, and the members' calls for support and
    /// the supports given to them. A result other than done goes to
    /// NewGuildManager.NewGuildResult, which shows the code's message for it.
    /// </summary>
    internal partial class NrReceiveGame
    {
        public static void GS_NEWGUILD_INFO_ACK(NkDeserializePacket kDeserializePacket)
        {
            GS_NEWGUILD_INFO_ACK packet = kDeserializePacket.GetPacket<GS_NEWGUILD_INFO_ACK>();
            if (packet == null)
            {
                return;
            }
            NewGuildManager guildManager = NrTSingleton<NewGuildManager>.Instance;
            guildManager.Clear();
            guildManager.AddGuildInfo(packet);
            for (int i = 0; i < packet.i32MemberNum; i++)
            {
                guildManager.AddMemberInfo(kDeserializePacket.GetPacket<NEWGUILDMEMBER_INFO>());
            }
            for (int i = 0; i < packet.i32ApplicantNum; i++)
            {
                guildManager.AddApplicantInfo(kDeserializePacket.GetPacket<NEWGUILDMEMBER_APPLICANT_INFO>());
            }
            for (int i = 0; i < packet.i32SkillNum; i++)
            {
                guildManager.AddGuildSkillInfo(kDeserializePacket.GetPacket<NEWGUILD_SKILL_DETAIL_INFO>());
            }
            for (int i = 0; i < packet.i32SupportReqNum; i++)
            {
                guildManager.SetSupportReqInfo(kDeserializePacket.GetPacket<NEWGUILD_SUPPORT_INFO>());
            }
            guildManager.NewGuildSubNameCheck();
            guildManager.Update_UI();
            if (guildManager.IsExistGuild())
            {
                NrTSingleton<GuildWarManager>.Instance.REQ_ALLYBATTLE_GATHER_COUNT();
            }
            NrTSingleton<GuildWarManager>.Instance.GuildWarCountReNew();
        }

        /// <summary>
        /// A guild made is the player's guild, which came before this answer, paid for with the
        /// gold the answer brings: the guild list window, if open, shows it no more make button.
        /// </summary>
        public static void GS_NEWGUILD_CREATE_ACK(NkDeserializePacket kDeserializePacket)
        {
            GS_NEWGUILD_CREATE_ACK packet = kDeserializePacket.GetPacket<GS_NEWGUILD_CREATE_ACK>();
            if (packet == null)
            {
                return;
            }
            if (packet.i32Result != 0)
            {
                NrTSingleton<NewGuildManager>.Instance.NewGuildResult(packet.i32Result);
                return;
            }
            NrTSingleton<ButtonClickManager>.Instance.Release_AllButtonCheck();
            LoadingSpin_Dlg.Show_LoadingSpin(false);
            Common_Item.SetItem(packet.Item);
            NewGuild_Main_Dlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<NewGuild_Main_Dlg>(G_ID.NEWGUILD_MAIN_DLG, string.Empty);
            if (dlg != null)
            {
                dlg.Update_UI();
            }
        }

        /// <summary>
        /// An application taken (a guild that takes members without asking sends the player's new
        /// guild before this answer).
        /// </summary>
        public static void GS_NEWGUILD_MEMBER_APPLY_ACK(NkDeserializePacket kDeserializePacket)
        {
            GS_NEWGUILD_MEMBER_APPLY_ACK packet = kDeserializePacket.GetPacket<GS_NEWGUILD_MEMBER_APPLY_ACK>();
            if (packet == null)
            {
                return;
            }
            if (packet.i32Result != 0)
            {
                NrTSingleton<NewGuildManager>.Instance.NewGuildResult(packet.i32Result);
                return;
            }
            LoadingSpin_Dlg.Show_LoadingSpin(false);
        }

        /// <summary>
        /// The applicant the master answered leaves the applicants; one taken in is a member now.
        /// </summary>
        public static void GS_NEWGUILD_MEMBER_JOIN_ACK(NkDeserializePacket kDeserializePacket)
        {
            GS_NEWGUILD_MEMBER_JOIN_ACK packet = kDeserializePacket.GetPacket<GS_NEWGUILD_MEMBER_JOIN_ACK>();
            if (packet == null)
            {
                return;
            }
            NewGuildManager guildManager = NrTSingleton<NewGuildManager>.Instance;
            if (packet.i32Result != 0)
            {
                guildManager.NewGuildResult(packet.i32Result);
                return;
            }
            NrTSingleton<ButtonClickManager>.Instance.Release_AllButtonCheck();
            LoadingSpin_Dlg.Show_LoadingSpin(false);
            guildManager.RemoveApplicant(packet.i64PersonID);
            if (packet.byIsJoin == 1)
            {
                guildManager.AddMemberInfo(packet.MemberInfo);
            }
            guildManager.Update_UI();
            NrTSingleton<GuildWarManager>.Instance.GuildWarCountReNew();
        }

        /// <summary>
        /// A research given to a guild skill: the skill's experience, the guild's fund and the
        /// player's item after it, and the skill windows brought up to date.
        /// </summary>
        public static void GS_NEWGUILD_SKILL_SET_ACK(NkDeserializePacket kDeserializePacket)
        {
            GS_NEWGUILD_SKILL_SET_ACK packet = kDeserializePacket.GetPacket<GS_NEWGUILD_SKILL_SET_ACK>();
            if (packet == null)
            {
                return;
            }
            NewGuildManager guildManager = NrTSingleton<NewGuildManager>.Instance;
            if (packet.i32Result != 0)
            {
                guildManager.NewGuildResult(packet.i32Result);
                return;
            }
            NrTSingleton<ButtonClickManager>.Instance.Release_AllButtonCheck();
            LoadingSpin_Dlg.Show_LoadingSpin(false);
            guildManager.AddGuildSkillInfo(packet.SkillInfo);
            guildManager.SetGuildFund(packet.i64GuildFund);
            Common_Item.SetItem(packet.Item);
            guildManager.Update_UI();
        }

        /// <summary>
        /// The members are handed to the window before it opens, which lists them as it shows.
        /// </summary>
        public static void GS_NEWGUILD_VIEW_GUILDMEMBER_GET_ACK(NkDeserializePacket kDeserializePacket)
        {
            GS_NEWGUILD_VIEW_GUILDMEMBER_GET_ACK packet = kDeserializePacket.GetPacket<GS_NEWGUILD_VIEW_GUILDMEMBER_GET_ACK>();
            LoadingSpin_Dlg.Show_LoadingSpin(false);
            if (packet == null)
            {
                return;
            }
            NewGuild_ViewMember_DLG dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Load<NewGuild_ViewMember_DLG>(G_ID.NEWGUILD_VIEWMEMBER_DLG, string.Empty);
            if (dlg == null)
            {
                return;
            }
            for (int i = 0; i < packet.i32MemberNum; i++)
            {
                dlg.AddMember(kDeserializePacket.GetPacket<NEWGUILD_VIEWMEMBER_INFO>());
            }
            MonoBehaviour_Singleton<UIMgr>.Instance.Open<NewGuild_ViewMember_DLG>(G_ID.NEWGUILD_VIEWMEMBER_DLG, string.Empty);
        }

        /// <summary>
        /// The guild's calls for support and the player's supports, in place of the ones known;
        /// asked from the territory's support menu, the support window opens and lists them.
        /// </summary>
        public static void GS_NEWGUILD_SUPPORT_INFO_GET_ACK(NkDeserializePacket kDeserializePacket)
        {
            GS_NEWGUILD_SUPPORT_INFO_GET_ACK packet = kDeserializePacket.GetPacket<GS_NEWGUILD_SUPPORT_INFO_GET_ACK>();
            if (packet == null)
            {
                return;
            }
            NewGuildManager guildManager = NrTSingleton<NewGuildManager>.Instance;
            if (packet.i32Result != 0)
            {
                guildManager.NewGuildResult(packet.i32Result);
                return;
            }
            guildManager.GetSupportReqList().Clear();
            for (int i = 0; i < packet.i32SupportReqNum; i++)
            {
                guildManager.SetSupportReqInfo(kDeserializePacket.GetPacket<NEWGUILD_SUPPORT_INFO>());
            }
            guildManager.ClearSupportInfo();
            for (int i = 0; i < packet.i32SupportNum; i++)
            {
                guildManager.AddGuildSupportInfo(kDeserializePacket.GetPacket<NEWGUILD_SUPPORT_MEMBER_INFO>());
            }
            NewGuild_Support_Dlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<NewGuild_Support_Dlg>(G_ID.NEWGUILD_SUPPORT_DLG, string.Empty);
            if (packet.byIsUIOpen == 1)
            {
                LoadingSpin_Dlg.Show_LoadingSpin(false);
                dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<NewGuild_Support_Dlg>(G_ID.NEWGUILD_SUPPORT_DLG, string.Empty);
            }
            if (dlg != null)
            {
                dlg.Update_UI();
            }
        }

        /// <summary>
        /// The player's call for support on a building, which the guild now sees (the territory's
        /// support button held its lock until this answer).
        /// </summary>
        public static void GS_NEWGUILD_SUPPORTREQ_SET_ACK(NkDeserializePacket kDeserializePacket)
        {
            GS_NEWGUILD_SUPPORTREQ_SET_ACK packet = kDeserializePacket.GetPacket<GS_NEWGUILD_SUPPORTREQ_SET_ACK>();
            if (packet == null)
            {
                return;
            }
            if (packet.i32Result != 0)
            {
                NrTSingleton<NewGuildManager>.Instance.NewGuildResult(packet.i32Result);
                return;
            }
            NrTSingleton<ButtonClickManager>.Instance.Release_AllButtonCheck();
            NrTSingleton<NewGuildManager>.Instance.SetSupportReqInfo(packet.SupportInfo);
        }

        /// <summary>
        /// A support the player gave: kept, the call it answered brought up to date, and the next
        /// support of a support-all sent (NewGuildManager.OnRecv_All_GuildSupport_Recv).
        /// </summary>
        public static void GS_NEWGUILD_SUPPORT_SET_ACK(NkDeserializePacket kDeserializePacket)
        {
            GS_NEWGUILD_SUPPORT_SET_ACK packet = kDeserializePacket.GetPacket<GS_NEWGUILD_SUPPORT_SET_ACK>();
            if (packet == null)
            {
                return;
            }
            NewGuildManager guildManager = NrTSingleton<NewGuildManager>.Instance;
            if (packet.i32Result != 0)
            {
                guildManager.NewGuildResult(packet.i32Result);
                return;
            }
            NrTSingleton<ButtonClickManager>.Instance.Release_AllButtonCheck();
            guildManager.AddGuildSupportInfo(packet.SupportMemberInfo);
            guildManager.SetSupportReqInfo(packet.SupportInfo);
            guildManager.OnRecv_All_GuildSupport_Recv(packet.IsSupportAll, packet.IsSupportEnd);
        }

        /// <summary>
        /// The guild members' castles, as many as the count after the head: the big map that asked
        /// marks them (by member, at the server's cells).
        /// </summary>
        public static void GS_NEWGUILD_CASTLE_POS_ACK(NkDeserializePacket kDeserializePacket)
        {
            GS_NEWGUILD_CASTLE_POS_ACK packet = kDeserializePacket.GetPacket<GS_NEWGUILD_CASTLE_POS_ACK>();
            System.Collections.Generic.Dictionary<long, UnityEngine.Vector2> positions = new System.Collections.Generic.Dictionary<long, UnityEngine.Vector2>();
            for (int i = 0; packet != null && i < packet.i32Count && kDeserializePacket.RemainSize > 0; i++)
            {
                NEWGUILD_CASTLE_POS pos = kDeserializePacket.GetPacket<NEWGUILD_CASTLE_POS>();
                positions[pos.i64PersonID] = new UnityEngine.Vector2(pos.i32PosX, pos.i32PosY);
            }
            DLG_World_BigMap bigMap = MonoBehaviour_Singleton<UIMgr>.Instance.Get<DLG_World_BigMap>(G_ID.DLG_World_BigMap, string.Empty);
            if (bigMap != null)
            {
                bigMap.SetGuildInfoMarkers(positions);
            }
        }
    }
}
