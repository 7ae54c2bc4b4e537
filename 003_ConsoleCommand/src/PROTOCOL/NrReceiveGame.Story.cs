namespace PROTOCOL
{
	/// <summary>
	/// The challenges' answers and notices: the progress goes to UserChallengeInfo, a taken reward
	/// to ChallengeManager (whose callback lets the challenge window ask again) and its items to the
	/// inventory; the windows and the HUD's notice are refreshed from them.
	/// </summary>
	internal partial class NrReceiveGame
	{
		public static void GS_CHAR_CHALLENGE_INFO_NFY(NkDeserializePacket kDeserializePacket)
		{
			GS_CHAR_CHALLENGE_INFO_NFY packet = kDeserializePacket.GetPacket<GS_CHAR_CHALLENGE_INFO_NFY>();
			NrMyCharInfo myCharInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;
			if (packet == null || myCharInfo == null)
			{
				return;
			}
			UserChallengeInfo userChallengeInfo = myCharInfo.GetUserChallengeInfo();
			userChallengeInfo.SetInitializeTime(packet.i64NextDailyInit, packet.i64NextWeeklyInit, packet.i64NextMonthlyInit);
			for (int i = 0; i < packet.i32CompleteRewarded.Length; i++)
			{
				userChallengeInfo.SetCompleteRewardedCount((ChallengeManager.GROUP)i, packet.i32CompleteRewarded[i]);
			}
			for (int i = 0; i < packet.i32Count && kDeserializePacket.RemainSize > 0; i++)
			{
				Challenge_Info info = kDeserializePacket.GetPacket<Challenge_Info>();
				if (info == null)
				{
					break;
				}
				userChallengeInfo.SetUserChallengeInfo(info);
			}
			NrTSingleton<ChallengeManager>.Instance.DequeueAllCompleteRecommendChallenge();
			NrTSingleton<ChallengeManager>.Instance.RefreshChallenge();
		}

		/// <summary>
		/// Either way the challenge window may ask again (ChallengeManager.OnGetChallengeReward).
		/// </summary>
		public static void GS_CHAR_CHALLENGE_REWARD_ACK(NkDeserializePacket kDeserializePacket)
		{
			GS_CHAR_CHALLENGE_REWARD_ACK packet = kDeserializePacket.GetPacket<GS_CHAR_CHALLENGE_REWARD_ACK>();
			NrMyCharInfo myCharInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;
			if (packet == null || myCharInfo == null)
			{
				return;
			}
			if (packet.i32Result == 0)
			{
				myCharInfo.GetUserChallengeInfo().SetUserChallengeInfo(packet.info);
				ReadRewardItems(kDeserializePacket, packet.i32ItemCount);
				NrTSingleton<ChallengeManager>.Instance.DequeueAllCompleteRecommendChallenge();
			}
			NrTSingleton<ChallengeManager>.Instance.OnGetChallengeReward();
			NrTSingleton<ChallengeManager>.Instance.RefreshChallenge();
		}

		/// <summary>
		/// A taken completion reward closes its window, whose button asks only once.
		/// </summary>
		public static void GS_CHAR_CHALLENGE_COMPLETE_REWARD_ACK(NkDeserializePacket kDeserializePacket)
		{
			GS_CHAR_CHALLENGE_COMPLETE_REWARD_ACK packet = kDeserializePacket.GetPacket<GS_CHAR_CHALLENGE_COMPLETE_REWARD_ACK>();
			NrMyCharInfo myCharInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;
			if (packet == null || myCharInfo == null || packet.i32Result != 0)
			{
				return;
			}
			myCharInfo.GetUserChallengeInfo().SetCompleteRewardedCount((ChallengeManager.GROUP)packet.group, packet.i32RewardedCount);
			ReadRewardItems(kDeserializePacket, packet.i32ItemCount);
			Challenge_CompleteDLG dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<Challenge_CompleteDLG>(G_ID.DLG_Challenge_Complete);
			if (dlg != null)
			{
				dlg.Close();
			}
			NrTSingleton<ChallengeManager>.Instance.RefreshChallenge();
			ChallengeDlg challengeDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<ChallengeDlg>(G_ID.CHALLENGE_DLG);
			if (challengeDlg != null)
			{
				challengeDlg.RefreshCompleteAchieveInfo((ChallengeManager.GROUP)packet.group, true);
			}
		}
	}
}
