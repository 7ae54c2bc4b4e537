/*
 * Takes the game server's challenge and story-mode packets, reads each head and then any records
 * that follow it, stores them in the player's info or the managers, and then refreshes the open
 * windows. Challenge records go into UserChallengeInfo, after which ChallengeManager drops its
 * queued completed recommendations and refreshes. A story battle opens the battle window with the
 * server's attack list, and that window's end callback opens the result window before storing the
 * new story record. Every handler returns early on a null packet.
 */
using System.Collections.Generic;
using PROTOCOL.GAME;
using UnityEngine;

namespace PROTOCOL
{
	/// <summary>
	/// The challenges' answers and notices: the progress goes to UserChallengeInfo, a taken reward
	/// to ChallengeManager (whose callback lets the challenge window ask again) and its items to the
	/// inventory; the windows and the HUD's notice are refreshed from them. Story mode's: the
	/// stories to UserStoryModeInfo, a battle fought by the server played in the battle window
	/// (then its result window, and the story's record after it), reward cards and sweeps to the
	/// result windows; the action power to the player's info.
	/// </summary>
	internal partial class NrReceiveGame
	{
		/// <summary>
		/// Reads a head carrying the next daily, weekly and monthly reset times, one completion
		/// count per group, and i32Count challenge records that follow it in the same packet.
		/// </summary>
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
			// The array index is cast straight to GROUP, so entry 0 is the count for group 0, and
			// the array's order must follow the enum's.
			for (int i = 0; i < packet.i32CompleteRewarded.Length; i++)
			{
				userChallengeInfo.SetCompleteRewardedCount((ChallengeManager.GROUP)i, packet.i32CompleteRewarded[i]);
			}
			// Stops at i32Count or when no bytes remain, so a short body stores only what came; a
			// count of 5 with 3 records in the body stores 3.
			for (int i = 0; i < packet.i32Count && kDeserializePacket.RemainSize > 0; i++)
			{
				Challenge_Info info = kDeserializePacket.GetPacket<Challenge_Info>();
				if (info == null)
				{
					break;
				}
				userChallengeInfo.SetUserChallengeInfo(info);
			}
			// Runs once, after every record is stored, so the queue is cleared and the windows
			// refreshed once per packet rather than once per record.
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
			// Only a result of 0 stores the challenge and reads the reward items; a refusal skips
			// straight to the callback and the refresh.
			if (packet.i32Result == 0)
			{
				myCharInfo.GetUserChallengeInfo().SetUserChallengeInfo(packet.info);
				// The items follow the head in the body, so they must be read before anything else
				// is read from the packet.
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
			// A refusal returns before the completion window is touched, so that window stays
			// open.
			if (packet == null || myCharInfo == null || packet.i32Result != 0)
			{
				return;
			}
			// The count from the packet replaces the stored count for that group; it is not added
			// to it.
			myCharInfo.GetUserChallengeInfo().SetCompleteRewardedCount((ChallengeManager.GROUP)packet.group, packet.i32RewardedCount);
			ReadRewardItems(kDeserializePacket, packet.i32ItemCount);
			Challenge_CompleteDLG dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<Challenge_CompleteDLG>(G_ID.DLG_Challenge_Complete);
			if (dlg != null)
			{
				dlg.Close();
			}
			// The challenges are refreshed before the challenge window rereads the completion info
			// of the group just rewarded.
			NrTSingleton<ChallengeManager>.Instance.RefreshChallenge();
			ChallengeDlg challengeDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<ChallengeDlg>(G_ID.CHALLENGE_DLG);
			if (challengeDlg != null)
			{
				challengeDlg.RefreshCompleteAchieveInfo((ChallengeManager.GROUP)packet.group, true);
			}
		}

		public static void GS_CHAR_STORYMODE_INFO_NFY(NkDeserializePacket kDeserializePacket)
		{
			GS_CHAR_STORYMODE_INFO_NFY packet = kDeserializePacket.GetPacket<GS_CHAR_STORYMODE_INFO_NFY>();
			NrMyCharInfo myCharInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;
			if (packet == null || myCharInfo == null)
			{
				return;
			}
			// This uses the same loop bound as the challenge records, so a short body stores only
			// the story records that arrived.
			for (int i = 0; i < packet.i32Count && kDeserializePacket.RemainSize > 0; i++)
			{
				StoryMode_User_Info info = kDeserializePacket.GetPacket<StoryMode_User_Info>();
				if (info == null)
				{
					break;
				}
				myCharInfo.GetUserStoryModeInfo().SetStoryModeInfo(info);
			}
		}

		public static void GS_NEW_ACTIONPOWER_UPDATE_NFY(NkDeserializePacket kDeserializePacket)
		{
			GS_NEW_ACTIONPOWER_UPDATE_NFY packet = kDeserializePacket.GetPacket<GS_NEW_ACTIONPOWER_UPDATE_NFY>();
			NrMyCharInfo myCharInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;
			if (packet == null || myCharInfo == null)
			{
				return;
			}
			// The power and its time are both stored before the story window redraws its action
			// power.
			myCharInfo.SetNewActionPow(packet.i64ActionPower);
			myCharInfo.SetNewActionPowTime(packet.i64ActionPowerTime);
			StoryModeDlg storyModeDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<StoryModeDlg>(G_ID.DLG_StoryMode_Main);
			if (storyModeDlg != null)
			{
				storyModeDlg.ActionPowerRefresh();
			}
		}

		/// <summary>
		/// The answer ends the general window's start (it may start again, as the result window's
		/// retry does). A fought battle plays in the battle window with the story window's effects,
		/// the player's generals against the mission's boss; at its end the result window shows it,
		/// and then the story's record after it is kept (the result reads a first clear from the
		/// record before).
		/// </summary>
		public static void GS_CHAR_STORYMODE_BATTLE_ACK(NkDeserializePacket kDeserializePacket)
		{
			GS_CHAR_STORYMODE_BATTLE_ACK packet = kDeserializePacket.GetPacket<GS_CHAR_STORYMODE_BATTLE_ACK>();
			// The flag is cleared before any return, so a null packet, a missing story window or a
			// refusal all let the start button be pressed again.
			StoryModeGeneralDlg generalDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<StoryModeGeneralDlg>(G_ID.DLG_StoryMode_General);
			if (generalDlg != null)
			{
				generalDlg.isBusyOnClickStart = false;
			}
			StoryModeDlg storyModeDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<StoryModeDlg>(G_ID.DLG_StoryMode_Main);
			if (packet == null || storyModeDlg == null)
			{
				return;
			}
			// Any result other than SUCCESS shows the notify text and opens no battle.
			if (packet.i32Result != (int)eStoryModeResult.SUCCESS)
			{
				Main_UI_SystemMessage.ADDMessage(NrTSingleton<TableText>.Instance.GetText("Notify", "805"), SYSTEM_MESSAGE_TYPE.CENTER_1);
				return;
			}
			// The attack records follow the head and are collected first, before any window is set
			// up.
			List<StoryMode_AttackInfo> attacks = new List<StoryMode_AttackInfo>();
			for (int i = 0; i < packet.i32AttackCount && kDeserializePacket.RemainSize > 0; i++)
			{
				StoryMode_AttackInfo info = kDeserializePacket.GetPacket<StoryMode_AttackInfo>();
				if (info == null)
				{
					break;
				}
				attacks.Add(info);
			}

			StoryModeManager.eDifficulty difficulty = (StoryModeManager.eDifficulty)packet.difficulty;
			int generalKind = (int)NrTSingleton<StoryModeManager>.Instance.GetGeneralKind(packet.unique, packet.index);
			// This is read from the record as it stood before this battle, because packet.info is
			// stored only in the end callback; a first clear therefore still shows as not cleared
			// here.
			bool isCleared = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.GetUserStoryModeInfo().IsClearMission(difficulty, packet.unique, packet.index);
			StoryModeBattleDlg battleDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<StoryModeBattleDlg>(G_ID.DLG_StoryMode_Battle);
			battleDlg.SetEffectPreloadInfo(storyModeDlg.EffectManager, storyModeDlg.m_PL_EffectPanel);
			battleDlg.SetDefaultInfo(StoryModeBattleDlg.eMode.FIVE_VS_ONE, NrTSingleton<NrCharKindInfoManager>.Instance.Get_Char_Name(generalKind),
				NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait(generalKind, eCHAR_IMG_TYPE.FACEICON),
				NrTSingleton<StoryModeManager>.Instance.GetBGImg(packet.unique, packet.index), isCleared);
			// Built now and handed to the callback as its object, which the callback casts back to
			// ResultInfo for the result window.
			StoryModeBattleResultDlg.ResultInfo resultInfo = new StoryModeBattleResultDlg.ResultInfo(difficulty, packet.unique, packet.index,
				(StoryModeBattleDlg.eTeam)packet.stResultInfo.winSide, packet.stResultInfo.clearTime, packet.rewards);
			battleDlg.SetBattleEndCallback(delegate(StoryModeBattleDlg dlg, object obj)
			{
				StoryModeBattleResultDlg resultDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<StoryModeBattleResultDlg>(G_ID.DLG_StoryMode_Battle_Result);
				if (resultDlg != null)
				{
					resultDlg.SetResultData((StoryModeBattleResultDlg.ResultInfo)obj);
				}
				// The new story record is stored only after the result window has its data, so the
				// result is worked out against the old record.
				NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.GetUserStoryModeInfo().SetStoryModeInfo(packet.info);
			}, resultInfo);

			// The length comes from FULL_GENERAL_NUM, so every per-general array in the packet
			// needs at least that many entries; index i is the slot number passed as a short.
			StoryModeBattleDlg.General[] generals = new StoryModeBattleDlg.General[NrTSingleton<StoryModeManager>.Instance.FULL_GENERAL_NUM];
			for (int i = 0; i < generals.Length; i++)
			{
				generals[i] = new StoryModeBattleDlg.General();
				generals[i].InitDefaultInfo(battleDlg, (short)i, packet.stBattleInfo.i32GeneralKind[i], packet.stResultInfo.ap[i], packet.stResultInfo.hp[i],
					packet.stResultInfo.statusBonus[i], packet.stBattleInfo.fDecreseAttackDamage[i], packet.stBattleInfo.fDecreseMagicDamage[i],
					(short)packet.stBattleInfo.i32General_MagicLevel[i]);
			}
			// The server's outcome, winning side, clear time and attack list go to the battle
			// window together with the generals, after its end callback has been set above.
			StoryModeBattleDlg.ServerBattleInfo serverInfo = new StoryModeBattleDlg.ServerBattleInfo();
			serverInfo.battleResult = (eStoryModeResult)packet.stResultInfo.battleResult;
			serverInfo.winSide = (StoryModeBattleDlg.eTeam)packet.stResultInfo.winSide;
			serverInfo.clearTime = packet.stResultInfo.clearTime;
			serverInfo.list = attacks;
			battleDlg.InitAttackInfoList(serverInfo, generals);
		}

		public static void GS_CHAR_STORYMODE_REWARD_ACK(NkDeserializePacket kDeserializePacket)
		{
			GS_CHAR_STORYMODE_REWARD_ACK packet = kDeserializePacket.GetPacket<GS_CHAR_STORYMODE_REWARD_ACK>();
			// A refusal is silent: no items are read and the result window is not told.
			if (packet == null || packet.i32Result != (int)eStoryModeResult.SUCCESS)
			{
				return;
			}
			// The items are read before the result window is told, so they are taken from the body
			// first.
			ReadRewardItems(kDeserializePacket, packet.i32ItemCount);
			StoryModeBattleResultDlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<StoryModeBattleResultDlg>(G_ID.DLG_StoryMode_Battle_Result);
			if (dlg != null)
			{
				// i32RewardIndex tells the result window which reward card was taken.
				dlg.OnReceiveReward(packet.i32RewardIndex);
			}
		}

		public static void GS_CHAR_STORYMODE_REWARDALL_ACK(NkDeserializePacket kDeserializePacket)
		{
			GS_CHAR_STORYMODE_REWARDALL_ACK packet = kDeserializePacket.GetPacket<GS_CHAR_STORYMODE_REWARDALL_ACK>();
			if (packet == null || packet.i32Result != (int)eStoryModeResult.SUCCESS)
			{
				return;
			}
			ReadRewardItems(kDeserializePacket, packet.i32ItemCount);
			StoryModeBattleResultDlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<StoryModeBattleResultDlg>(G_ID.DLG_StoryMode_Battle_Result);
			if (dlg != null)
			{
				// Unlike a single reward, no index is passed; the window handles every card at
				// once.
				dlg.OnReceiveRewardAll();
			}
		}

		/// <summary>
		/// The answer ends the sweep's start. The sweep's rewards, already given, are shown after the
		/// sweep's battle plays; a refused sweep closes the panel.
		/// </summary>
		public static void GS_CHAR_STORYMODE_SWEEP_ACK(NkDeserializePacket kDeserializePacket)
		{
			GS_CHAR_STORYMODE_SWEEP_ACK packet = kDeserializePacket.GetPacket<GS_CHAR_STORYMODE_SWEEP_ACK>();
			StoryModeDlg storyModeDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<StoryModeDlg>(G_ID.DLG_StoryMode_Main);
			if (packet == null || storyModeDlg == null)
			{
				return;
			}
			// This is cleared only once the story window exists; a null packet or a missing window
			// leaves the sweep button blocked.
			storyModeDlg.sweep.isBusyOnClickSweep = false;
			if (packet.i32Result != 0)
			{
				// On a refusal, the panel is ended without reading any items.
				storyModeDlg.sweep.PostProcessOnSweepEnd();
				return;
			}
			ReadRewardItems(kDeserializePacket, packet.i32ItemCount);
			// The reward indexes and counts from the head go to the sweep, which shows them as it
			// plays.
			storyModeDlg.sweep.StartAutoSweep(packet.rewardIndexes, packet.rewardCounts);
		}
	}
}
