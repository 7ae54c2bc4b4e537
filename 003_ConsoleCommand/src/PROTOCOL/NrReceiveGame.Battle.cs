/*
 * Each handler reads its fixed head with GetPacket and returns at once when that head is null;
 * most then stop at a non-success result, though the info and history answers check no result.
 * Variable-length tails are read one record at a time, each loop bounded by a count (a constant or
 * a head field) and by RemainSize, and broken at the first null record, so reading ends early when
 * data runs out. Two handlers chain requests: the info answer asks for enemies while the main
 * window is open, and the battle enemy answer at once sends the result request whose answer starts
 * the fight. ReadRewardItems serves both reward answers.
 */
using System.Collections.Generic;
using Protocol.Plugin.Define;

namespace PROTOCOL
{
	/// <summary>
	/// The colosseum's answers, handed to ColosseumManager: the player's record and team, the
	/// enemies and the picked enemy's team, the fight (its two teams, then its resolution, which
	/// starts the battle window), the reward cards taken (the items they gave go to the inventory)
	/// and the history. An answer with a result other than success goes to the manager's result
	/// notice instead.
	/// </summary>
	internal partial class NrReceiveGame
	{
		/// <summary>
		/// The player's team, one COLOSSEUM_GENERAL_DETAIL_INFO a slot, follows the head.
		/// </summary>
		public static void GS_COLOSSEUM_INFO_GET_ACK(NkDeserializePacket kDeserializePacket)
		{
			GS_COLOSSEUM_INFO_GET_ACK packet = kDeserializePacket.GetPacket<GS_COLOSSEUM_INFO_GET_ACK>();
			// Hidden before the null check, so a head that fails to read still takes the spinner
			// down.
			LoadingSpin_Dlg.Show_LoadingSpin(false);
			if (packet == null)
			{
				return;
			}
			ColosseumManager manager = NrTSingleton<ColosseumManager>.Instance;
			manager.SetData(packet);
			// Cleared before the loop, so slots the packet does not refill are left empty rather
			// than holding an earlier team.
			manager.ClearGeneralInfo();
			// At most five slots, and the loop also stops when no bytes remain or a record fails;
			// a tail with three records fills slots 0 to 2 and leaves 3 and 4 cleared.
			for (int i = 0; i < 5 && kDeserializePacket.RemainSize > 0; i++)
			{
				COLOSSEUM_GENERAL_DETAIL_INFO info = kDeserializePacket.GetPacket<COLOSSEUM_GENERAL_DETAIL_INFO>();
				if (info == null)
				{
					break;
				}
				manager.SetGeneralInfo(i, info);
			}
			manager.Update_UI();
			// The colosseum's window, opened with this request, then asks for its enemies.
			if (MonoBehaviour_Singleton<UIMgr>.Instance.Get<Colosseum_Main_DLG>(G_ID.COLOSSEUM_MAIN_DLG) != null)
			{
				manager.Send_GS_COLOSSEUM_ENEMYINFO_GET_REQ();
			}
		}

		public static void GS_COLOSSEUM_ENEMYINFO_GET_ACK(NkDeserializePacket kDeserializePacket)
		{
			GS_COLOSSEUM_ENEMYINFO_GET_ACK packet = kDeserializePacket.GetPacket<GS_COLOSSEUM_ENEMYINFO_GET_ACK>();
			LoadingSpin_Dlg.Show_LoadingSpin(false);
			if (packet == null)
			{
				return;
			}
			ColosseumManager manager = NrTSingleton<ColosseumManager>.Instance;
			if (packet.i32Result != (int)E_COLOSSEUM_RESULT.E_COLO_RESULT_SUCCESS)
			{
				manager.OnRecv_ResultNotify((E_COLOSSEUM_RESULT)packet.i32Result);
				return;
			}
			// The old list is cleared only after the success check, so a failed answer keeps the
			// enemies already stored.
			manager.ClearEnemyData();
			// Rankers come first in the tail, then random enemies: with i32RankerCount 3 and
			// i32RandomCount 2, records 0 to 2 go to SetRankerEnemyData and 3 to 4 to
			// SetRandomEnemyData.
			for (int i = 0; i < packet.i32RankerCount + packet.i32RandomCount && kDeserializePacket.RemainSize > 0; i++)
			{
				COLOSSEUM_ENEMY_INFO info = kDeserializePacket.GetPacket<COLOSSEUM_ENEMY_INFO>();
				if (info == null)
				{
					break;
				}
				if (i < packet.i32RankerCount)
				{
					manager.SetRankerEnemyData(info);
				}
				else
				{
					manager.SetRandomEnemyData(info);
				}
			}
			manager.Update_EnemyUI();
		}

		public static void GS_COLOSSEUM_ENEMYINFO_DETAIL_GET_ACK(NkDeserializePacket kDeserializePacket)
		{
			GS_COLOSSEUM_ENEMYINFO_DETAIL_GET_ACK packet = kDeserializePacket.GetPacket<GS_COLOSSEUM_ENEMYINFO_DETAIL_GET_ACK>();
			LoadingSpin_Dlg.Show_LoadingSpin(false);
			if (packet == null)
			{
				return;
			}
			ColosseumManager manager = NrTSingleton<ColosseumManager>.Instance;
			if (packet.i32Result != (int)E_COLOSSEUM_RESULT.E_COLO_RESULT_SUCCESS)
			{
				manager.OnRecv_ResultNotify((E_COLOSSEUM_RESULT)packet.i32Result);
				return;
			}
			manager.ClearEnemyDetailInfo();
			manager.SetEnemyDetailInfo(packet.stEnemyInfo);
			// The enemy's team arrives inside the head as an array, so every element is stored by
			// index with no RemainSize check.
			for (int i = 0; i < packet.stGeneralInfo.Length; i++)
			{
				manager.SetEnemyGeneralDetailInfo(i, packet.stGeneralInfo[i]);
			}
			manager.Update_UI();
			manager.Update_EnemyDetailUI();
		}

		/// <summary>
		/// The two teams are kept, then the fight is reported for the server to resolve (its answer
		/// starts the battle).
		/// </summary>
		public static void GS_COLOSSEUM_BATTLE_ENEMYINFO_GET_ACK(NkDeserializePacket kDeserializePacket)
		{
			// This handler leaves the loading spinner as it is; the result answer that follows
			// hides it.
			GS_COLOSSEUM_BATTLE_ENEMYINFO_GET_ACK packet = kDeserializePacket.GetPacket<GS_COLOSSEUM_BATTLE_ENEMYINFO_GET_ACK>();
			if (packet == null)
			{
				return;
			}
			ColosseumManager manager = NrTSingleton<ColosseumManager>.Instance;
			if (packet.i32Result != (int)E_COLOSSEUM_RESULT.E_COLO_RESULT_SUCCESS)
			{
				manager.OnRecv_ResultNotify((E_COLOSSEUM_RESULT)packet.i32Result);
				return;
			}
			// Old battle info is cleared only after success, and the new pair is stored before the
			// result request goes out, so it is in place when that answer arrives.
			manager.ClearBattleInfo();
			manager.SetBattleInfo(packet.stBattleInfo);
			manager.Send_GS_COLOSSEUM_BATTLE_RESULT_SET_REQ();
		}

		/// <summary>
		/// The fight as resolved: the record after it, the rewards and the attack list, then the
		/// battle window plays it.
		/// </summary>
		public static void GS_COLOSSEUM_BATTLE_RESULT_SET_ACK(NkDeserializePacket kDeserializePacket)
		{
			GS_COLOSSEUM_BATTLE_RESULT_SET_ACK packet = kDeserializePacket.GetPacket<GS_COLOSSEUM_BATTLE_RESULT_SET_ACK>();
			LoadingSpin_Dlg.Show_LoadingSpin(false);
			if (packet == null)
			{
				return;
			}
			ColosseumManager manager = NrTSingleton<ColosseumManager>.Instance;
			if (packet.i32Result != (int)E_COLOSSEUM_RESULT.E_COLO_RESULT_SUCCESS)
			{
				manager.OnRecv_ResultNotify((E_COLOSSEUM_RESULT)packet.i32Result);
				return;
			}
			// The record fields are stored before the attack tail is read, so they are set even
			// when the tail is short.
			manager.SetRanking(packet.i32Ranking);
			manager.SetBattleCnt(packet.i32BattleCnt);
			manager.SetStaticBattleCnt(packet.i32StaticBattleCnt);
			manager.SetWinCnt(packet.i32WinCount);
			manager.SetBattleResultInfo(packet.stResultInfo);
			for (int i = 0; i < packet.stRewardInfo.Length; i++)
			{
				manager.SetBattleRewardInfo(i, packet.stRewardInfo[i]);
			}
			// Attacks are appended in packet order; i32AttackCount bounds the read, and RemainSize
			// or a null record ends it early.
			for (int i = 0; i < packet.i32AttackCount && kDeserializePacket.RemainSize > 0; i++)
			{
				StoryMode_AttackInfo info = kDeserializePacket.GetPacket<StoryMode_AttackInfo>();
				if (info == null)
				{
					break;
				}
				manager.AddBattleAttackInfo(info);
			}
			// Called last, once the record, rewards and every attack read have been stored.
			manager.Start_ColosseumBattle();
		}

		public static void GS_COLOSSEUM_BATTLE_REWARD_ACK(NkDeserializePacket kDeserializePacket)
		{
			GS_COLOSSEUM_BATTLE_REWARD_ACK packet = kDeserializePacket.GetPacket<GS_COLOSSEUM_BATTLE_REWARD_ACK>();
			if (packet == null)
			{
				return;
			}
			if (packet.i32Result != (int)E_COLOSSEUM_RESULT.E_COLO_RESULT_SUCCESS)
			{
				NrTSingleton<ColosseumManager>.Instance.OnRecv_ResultNotify((E_COLOSSEUM_RESULT)packet.i32Result);
				return;
			}
			// Items are stored before the dialog is told, so they are already held when
			// OnReceiveReward runs.
			ReadRewardItems(kDeserializePacket, packet.i32ItemCount);
			// A closed result dialog is simply skipped; the items stay stored either way.
			StoryModeBattleResultDlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<StoryModeBattleResultDlg>(G_ID.DLG_StoryMode_Battle_Result);
			if (dlg != null)
			{
				dlg.OnReceiveReward(packet.i32RewardIndex);
			}
		}

		public static void GS_COLOSSEUM_BATTLE_REWARDALL_ACK(NkDeserializePacket kDeserializePacket)
		{
			GS_COLOSSEUM_BATTLE_REWARDALL_ACK packet = kDeserializePacket.GetPacket<GS_COLOSSEUM_BATTLE_REWARDALL_ACK>();
			if (packet == null)
			{
				return;
			}
			if (packet.i32Result != (int)E_COLOSSEUM_RESULT.E_COLO_RESULT_SUCCESS)
			{
				NrTSingleton<ColosseumManager>.Instance.OnRecv_ResultNotify((E_COLOSSEUM_RESULT)packet.i32Result);
				return;
			}
			// The same item read as the single reward; only the dialog call differs.
			ReadRewardItems(kDeserializePacket, packet.i32ItemCount);
			StoryModeBattleResultDlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<StoryModeBattleResultDlg>(G_ID.DLG_StoryMode_Battle_Result);
			if (dlg != null)
			{
				dlg.OnReceiveRewardAll();
			}
		}

		/// <summary>
		/// The items a reward gave, each as the avatar now holds it, into the inventory.
		/// </summary>
		private static void ReadRewardItems(NkDeserializePacket kDeserializePacket, int count)
		{
			// Reads up to count items; a count of 0 or below reads none, and the loop ends early
			// when bytes run out or a record fails.
			for (int i = 0; i < count && kDeserializePacket.RemainSize > 0; i++)
			{
				Plugin_Item.GameItem item = kDeserializePacket.GetPacket<Plugin_Item.GameItem>();
				if (item == null)
				{
					break;
				}
				Common_Item.SetItem(item);
			}
		}

		public static void GS_COLOSSEUM_GENERAL_SET_ACK(NkDeserializePacket kDeserializePacket)
		{
			GS_COLOSSEUM_GENERAL_SET_ACK packet = kDeserializePacket.GetPacket<GS_COLOSSEUM_GENERAL_SET_ACK>();
			if (packet == null)
			{
				return;
			}
			ColosseumManager manager = NrTSingleton<ColosseumManager>.Instance;
			if (packet.i32Result != (int)E_COLOSSEUM_RESULT.E_COLO_RESULT_SUCCESS)
			{
				manager.OnRecv_ResultNotify((E_COLOSSEUM_RESULT)packet.i32Result);
				return;
			}
			// The team arrives in the head's array and each element is stored by index with no
			// clear first; only the own-team UI is refreshed.
			for (int i = 0; i < packet.stGeneralInfo.Length; i++)
			{
				manager.SetGeneralInfo(i, packet.stGeneralInfo[i]);
			}
			manager.Update_General_Mine_UI();
		}

		public static void GS_COLOSSEUM_HISTORY_LIST_GET_ACK(NkDeserializePacket kDeserializePacket)
		{
			GS_COLOSSEUM_HISTORY_LIST_GET_ACK packet = kDeserializePacket.GetPacket<GS_COLOSSEUM_HISTORY_LIST_GET_ACK>();
			LoadingSpin_Dlg.Show_LoadingSpin(false);
			if (packet == null)
			{
				return;
			}
			// Built fresh for each answer and handed to the dialog whole; if that dialog is not
			// open, the list is dropped.
			List<COLOSSUM_HISTORY_INFO> list = new List<COLOSSUM_HISTORY_INFO>();
			// No result check here: the head's i32Count, with RemainSize and a null record, alone
			// bounds the read.
			for (int i = 0; i < packet.i32Count && kDeserializePacket.RemainSize > 0; i++)
			{
				COLOSSUM_HISTORY_INFO info = kDeserializePacket.GetPacket<COLOSSUM_HISTORY_INFO>();
				if (info == null)
				{
					break;
				}
				list.Add(info);
			}
			Colosseum_History_DLG dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<Colosseum_History_DLG>(G_ID.COLOSSEUM_HISTORY_DLG);
			if (dlg != null)
			{
				dlg.SetData(list);
			}
		}
	}
}
