using PROTOCOL.GAME;
using Protocol.Plugin.Define;

namespace PROTOCOL
{
	/// <summary>
	/// The events' answers and notices from the game server (the daily attendance, the events and
	/// their rewards, the rankings, coupons and friends), handed to the managers the windows read.
	/// </summary>
	internal partial class NrReceiveGame
	{
		/// <summary>
		/// The avatar's attendance on entering: the days taken, then a DAILY_REWARD_INFO for each
		/// of the seven days.
		/// </summary>
		public static void GS_CHAR_DAILY_REWARD_INFO_NFY(NkDeserializePacket kDeserializePacket)
		{
			GS_CHAR_DAILY_REWARD_INFO_NFY packet = kDeserializePacket.GetPacket<GS_CHAR_DAILY_REWARD_INFO_NFY>();
			if (packet == null)
			{
				return;
			}
			for (int day = 0; day < Daily_RewardManager.DAY_COUNT && kDeserializePacket.RemainSize > 0; day++)
			{
				DAILY_REWARD_INFO info = kDeserializePacket.GetPacket<DAILY_REWARD_INFO>();
				if (info == null)
				{
					break;
				}
				Daily_RewardManager.SetReward(day, info.rewardUnique, info.rewardNum);
			}
			Daily_RewardManager.SetData(packet.lastCheckIndex, packet.byTodayCheckEnd != 0, packet.byNewbie != 0);
		}

		/// <summary>
		/// Today's attendance taken: the day becomes the last taken and its items come after the
		/// head; a refused take changes nothing.
		/// </summary>
		public static void GS_CHAR_DAILY_REWARD_ITEM_ADD_ACK(NkDeserializePacket kDeserializePacket)
		{
			GS_CHAR_DAILY_REWARD_ITEM_ADD_ACK packet = kDeserializePacket.GetPacket<GS_CHAR_DAILY_REWARD_ITEM_ADD_ACK>();
			if (packet == null || packet.i32Result != 0)
			{
				return;
			}
			Daily_RewardManager.SetCheckToday(packet.selectIndex);
			SetChangedItems(kDeserializePacket);
			RefreshInventory();
		}

		/// <summary>
		/// The holiday attendance on entering: refused while the event cannot be used, else the
		/// days taken and a CHRISTMAS_DAILY_REWARD_INFO for each of the seven days.
		/// </summary>
		public static void GS_CHAR_CHRISTMAS_DAILY_REWARD_INFO_NFY(NkDeserializePacket kDeserializePacket)
		{
			GS_CHAR_CHRISTMAS_DAILY_REWARD_INFO_NFY packet = kDeserializePacket.GetPacket<GS_CHAR_CHRISTMAS_DAILY_REWARD_INFO_NFY>();
			if (packet == null)
			{
				return;
			}
			if (packet.i32Result != 0)
			{
				Christmas_Daily_RewardManager.SetFailed();
				return;
			}
			for (int day = 0; day < Christmas_Daily_RewardManager.DAY_COUNT && kDeserializePacket.RemainSize > 0; day++)
			{
				CHRISTMAS_DAILY_REWARD_INFO info = kDeserializePacket.GetPacket<CHRISTMAS_DAILY_REWARD_INFO>();
				if (info == null)
				{
					break;
				}
				Christmas_Daily_RewardManager.SetReward(day, info.rewardUnique, info.rewardNum);
			}
			Christmas_Daily_RewardManager.SetData(packet.lastCheckIndex, packet.byTodayCheckEnd != 0);
		}

		/// <summary>
		/// A coupon used: its result shown (its text in the Notify group under "coupon_" and the
		/// eResultCoupon name); a gift went to the mailbox, whose count is asked again, and the
		/// coupon window's field is cleared.
		/// </summary>
		public static void GS_COUPON_USE_ACK(NkDeserializePacket kDeserializePacket)
		{
			GS_COUPON_USE_ACK packet = kDeserializePacket.GetPacket<GS_COUPON_USE_ACK>();
			if (packet == null)
			{
				return;
			}
			Main_UI_SystemMessage.ADDMessage(NrTSingleton<TableText>.Instance.GetTextByNotify("coupon_" + (eResultCoupon)packet.result), SYSTEM_MESSAGE_TYPE.SHOW_CENTER_MSG);
			if (packet.result != (int)eResultCoupon.R_OK)
			{
				return;
			}
			NrTSingleton<MailBoxManager>.Instance.Check_NewMail_Count();
			DLG_Coupon coupon = MonoBehaviour_Singleton<UIMgr>.Instance.Get<DLG_Coupon>(G_ID.DLG_COUPON);
			if (coupon != null)
			{
				coupon.InitTextField();
			}
		}

		/// <summary>
		/// A friend asked by name: the request went to the avatar of that name (its name in the
		/// answer), or the result's message (no such avatar, already a friend or asked).
		/// </summary>
		public static void GS_FRIEND_SEARCH_ACK(NkDeserializePacket kDeserializePacket)
		{
			GS_FRIEND_SEARCH_ACK packet = kDeserializePacket.GetPacket<GS_FRIEND_SEARCH_ACK>();
			if (packet == null)
			{
				return;
			}
			if (packet.Result != 0)
			{
				NrTSingleton<Common_ResultCode>.Instance.show_message((eRESULT)packet.Result, 0, 0, 0L);
				return;
			}
			string text = string.Empty;
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref text, NrTSingleton<TableText>.Instance.GetTextByNotify("friend_apply_sent"), "name", TKString.NEWString(packet.Name));
			Main_UI_SystemMessage.ADDMessage(text, SYSTEM_MESSAGE_TYPE.SHOW_CENTER_MSG);
		}

		/// <summary>
		/// A friend added (a request accepted): kept with the player's friends, and the community
		/// window's friend list drawn again.
		/// </summary>
		public static void GS_ADD_FRIEND_ACK(NkDeserializePacket kDeserializePacket)
		{
			GS_ADD_FRIEND_ACK packet = kDeserializePacket.GetPacket<GS_ADD_FRIEND_ACK>();
			NrMyCharInfo myCharInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;
			if (packet == null || packet.Result != 0 || myCharInfo == null)
			{
				return;
			}
			myCharInfo.m_kFriendInfo.SetFriend(packet.pFriend);
			CommunityUI_DLG community = NrTSingleton<UnityForms.FormsManager>.Instance.GetForm(G_ID.COMMUNITY_DLG) as CommunityUI_DLG;
			if (community != null)
			{
				community.Set_FriendList();
			}
		}

		/// <summary>
		/// A friend deleted: gone from the player's friends and from the community window's list.
		/// </summary>
		public static void GS_DEL_FRIEND_ACK(NkDeserializePacket kDeserializePacket)
		{
			GS_DEL_FRIEND_ACK packet = kDeserializePacket.GetPacket<GS_DEL_FRIEND_ACK>();
			NrMyCharInfo myCharInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;
			if (packet == null || packet.Result != 0 || myCharInfo == null)
			{
				return;
			}
			myCharInfo.m_kFriendInfo.DelFriend(packet.i64FriendPersonID);
			CommunityUI_DLG community = NrTSingleton<UnityForms.FormsManager>.Instance.GetForm(G_ID.COMMUNITY_DLG) as CommunityUI_DLG;
			if (community != null)
			{
				community.Set_FriendList();
			}
		}

		/// <summary>
		/// The opening gift: when its box opens (the seconds left, kept as the local time it opens)
		/// and its items; an open gift window shows it again.
		/// </summary>
		public static void GS_OPENEVENT_INFO_NFY(NkDeserializePacket kDeserializePacket)
		{
			GS_OPENEVENT_INFO_NFY packet = kDeserializePacket.GetPacket<GS_OPENEVENT_INFO_NFY>();
			if (packet == null)
			{
				return;
			}
			NrTSingleton<OpenEventManager>.Instance.SetData(Plugin_Common.LossSecond_To_Ticks(packet.i64LeftSecond), packet.i64ItemUnique, packet.i32ItemNum);
		}

		/// <summary>
		/// The second growth event's steps taken; its window, when shown, draws them again.
		/// </summary>
		public static void GS_GROWTHEVENT2_DATA_NFY(NkDeserializePacket kDeserializePacket)
		{
			GS_GROWTHEVENT2_DATA_NFY packet = kDeserializePacket.GetPacket<GS_GROWTHEVENT2_DATA_NFY>();
			if (packet == null)
			{
				return;
			}
			NrTSingleton<GrowthEvent2Manager>.Instance.SetData(packet.checkEndIDX, packet.checkEndIDXCount);
			if (UIMgr.Instance.IsVisible(G_ID.GROWTHEVENT2_DLG))
			{
				GrowthEvent2_Dlg dlg = UIMgr.Instance.Get<GrowthEvent2_Dlg>(G_ID.GROWTHEVENT2_DLG, string.Empty);
				if (dlg != null)
				{
					dlg.SetData();
				}
			}
		}

		static readonly System.Collections.Generic.List<DLG_Ranking.RankData> s_kRankPages = new System.Collections.Generic.List<DLG_Ranking.RankData>();

		/// <summary>
		/// A page of a ranking (rankType, cnt rows of that ranking's record); on the last page the
		/// ranking window lists the rows and shows the player's own rank (its row, or none: not
		/// ranked, or for a guild ranking, no guild).
		/// </summary>
		public static void GS_RANKING_GET_ACK(NkDeserializePacket kDeserializePacket)
		{
			GS_RANKING_GET_ACK packet = kDeserializePacket.GetPacket<GS_RANKING_GET_ACK>();
			if (packet == null)
			{
				return;
			}
			eRankingType type = (eRankingType)packet.rankType;
			for (int i = 0; i < packet.cnt && kDeserializePacket.RemainSize > 0; i++)
			{
				switch (type)
				{
					case eRankingType.RT_POWER_GUILD: s_kRankPages.Add(new DLG_Ranking.RankData(kDeserializePacket.GetPacket<RANK_GUILD_MILITARY>())); break;
					case eRankingType.RT_KILL_GUILD: s_kRankPages.Add(new DLG_Ranking.RankData(kDeserializePacket.GetPacket<RANK_GUILD_KILLPOINT>())); break;
					case eRankingType.RT_POWER_PLAYER: s_kRankPages.Add(new DLG_Ranking.RankData(kDeserializePacket.GetPacket<RANK_USER_MILITARY>())); break;
					case eRankingType.RT_KILL_PLAYER: s_kRankPages.Add(new DLG_Ranking.RankData(kDeserializePacket.GetPacket<RANK_USER_KILLPOINT>())); break;
					case eRankingType.RT_CASTLE_PLAYER: s_kRankPages.Add(new DLG_Ranking.RankData(kDeserializePacket.GetPacket<RANK_USER_CASTLE_LV>())); break;
					case eRankingType.RT_LEVEL_PLAYER: s_kRankPages.Add(new DLG_Ranking.RankData(kDeserializePacket.GetPacket<RANK_USER_CHAR_LV>())); break;
				}
			}
			if (packet.isEnd == 0)
			{
				return;
			}
			DLG_Ranking dlg = UIMgr.Instance.Get<DLG_Ranking>(G_ID.DLG_RANKING, string.Empty);
			if (dlg != null)
			{
				NrMyCharInfo myCharInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;
				bool guild = type == eRankingType.RT_POWER_GUILD || type == eRankingType.RT_KILL_GUILD;
				DLG_Ranking.RankData mine = guild ? new DLG_Ranking.RankData(new RANK_GUILD_MILITARY()) : new DLG_Ranking.RankData(new RANK_USER_CHAR_LV());
				foreach (DLG_Ranking.RankData data in s_kRankPages)
				{
					dlg.AddNlbList(data);
					if (guild ? (data.guildID > 0 && data.guildID == NrTSingleton<NewGuildManager>.Instance.GetGuildID()) : data.charID == myCharInfo.m_CID)
					{
						mine = data;
					}
				}
				dlg.SetNlbList();
				dlg.SetMyRank(mine);
			}
			s_kRankPages.Clear();
		}

		/// <summary>
		/// The ranking events of the week, asked on entering the territory: kept by the event
		/// ranking window (its tabs, their ends, the next ranking).
		/// </summary>
		public static void GS_EVENT_RANKING_DATA_GET_ACK(NkDeserializePacket kDeserializePacket)
		{
			GS_EVENT_RANKING_DATA_GET_ACK packet = kDeserializePacket.GetPacket<GS_EVENT_RANKING_DATA_GET_ACK>();
			if (packet == null)
			{
				return;
			}
			DLG_EventRanking.SetRankData(packet);
		}

		/// <summary>
		/// A week's event ranking (week, its ranking event, cnt KINGEVENT_USER_RANK rows): the event
		/// ranking window lists the rows and shows the player's own rank and points (its row, or
		/// none: not ranked).
		/// </summary>
		public static void GS_EVENT_RANKING_GET_ACK(NkDeserializePacket kDeserializePacket)
		{
			GS_EVENT_RANKING_GET_ACK packet = kDeserializePacket.GetPacket<GS_EVENT_RANKING_GET_ACK>();
			if (packet == null)
			{
				return;
			}
			UnityForms.FormsManager forms = NrTSingleton<UnityForms.FormsManager>.Instance;
			DLG_EventRanking dlg = (forms.GetForm(G_ID.EVENTRANKING_DLG) ?? forms.GetForm(G_ID.DLG_EVENT_RANKINGDLG)) as DLG_EventRanking;
			if (dlg == null)
			{
				return;
			}
			dlg.SetShowNLB(packet.week, packet.rankType);
			KINGEVENT_USER_RANK mine = new KINGEVENT_USER_RANK();
			long myCID = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_CID;
			for (int i = 0; i < packet.cnt && kDeserializePacket.RemainSize > 0; i++)
			{
				KINGEVENT_USER_RANK row = kDeserializePacket.GetPacket<KINGEVENT_USER_RANK>();
				dlg.AddNlbList(row);
				if (row.charID == myCID)
				{
					mine = row;
				}
			}
			dlg.SetNlbList();
			dlg.SetMyRank(mine);
		}
	}
}
