using System.Collections.Generic;
using PROTOCOL.GAME;
using UnityForms;

namespace PROTOCOL
{
	/// <summary>
	/// The quests' answers and notices from the game server, handed to NrQuestSystem: the avatar's
	/// quests under way and its groups' records on entering, a quest accepted, a counter counted, a
	/// quest turned in (with its reward, shown, and the items it gave after the answer's head), given
	/// up, failed or timed. A refused request shows the server's result (CQuestManager.QuestErrProcess).
	/// The quest windows open are drawn again.
	/// </summary>
	internal partial class NrReceiveGame
	{
		public static void GS_CURRENT_QUEST_NFY(NkDeserializePacket kDeserializePacket)
		{
			GS_CURRENT_QUEST_NFY packet = kDeserializePacket.GetPacket<GS_CURRENT_QUEST_NFY>();
			if (packet == null)
			{
				return;
			}
			NrQuestSystem kQuestSystem = NrTSingleton<NrQuestSystem>.Instance;
			kQuestSystem.ClearCurrentQuest();
			foreach (USER_CURRENT_QUEST_INFO_PACKET kQuest in ReadRecords<USER_CURRENT_QUEST_INFO_PACKET>(kDeserializePacket, packet.i8QuestCount))
			{
				kQuestSystem.AddCurrentQuest(kQuest);
			}
			kQuestSystem.SortCurrentQuest();
			RefreshQuestWindows();
		}

		public static void GS_COMPLETED_QUEST_NFY(NkDeserializePacket kDeserializePacket)
		{
			GS_COMPLETED_QUEST_NFY packet = kDeserializePacket.GetPacket<GS_COMPLETED_QUEST_NFY>();
			if (packet == null)
			{
				return;
			}
			NrQuestSystem kQuestSystem = NrTSingleton<NrQuestSystem>.Instance;
			kQuestSystem.ClearCompleteQuest();
			foreach (USER_QUEST_COMPLETE_INFO_PACKET kGroup in ReadRecords<USER_QUEST_COMPLETE_INFO_PACKET>(kDeserializePacket, packet.i8QuestCount))
			{
				kQuestSystem.AddCompleteQuest(kGroup);
			}
			RefreshQuestWindows();
		}

		public static void GS_QUEST_ACCECPT_ACK(NkDeserializePacket kDeserializePacket)
		{
			GS_QUEST_ACCECPT_ACK packet = kDeserializePacket.GetPacket<GS_QUEST_ACCECPT_ACK>();
			if (packet == null)
			{
				return;
			}
			string strQuestUnique = TKString.NEWString(packet.strQuestUnique);
			if (packet.Result != 0)
			{
				NrTSingleton<CQuestManager>.Instance.QuestErrProcess(packet.Result, NrTSingleton<CQuestManager>.Instance.GetQuestTitle(strQuestUnique));
				return;
			}
			NrTSingleton<NrQuestSystem>.Instance.AcceptQuest(packet.i32QuestGroupUnique, strQuestUnique, packet.i32Grade, packet.i64Time, packet.i64LastTime);
			RefreshQuestWindows();
		}

		/// <summary>
		/// A counter of a quest under way, as the server now counts it: the three conditions' counts
		/// taken, the progress told and the quest menu drawn again.
		/// </summary>
		public static void GS_QUEST_PARAM_UPDATE_NFY(NkDeserializePacket kDeserializePacket)
		{
			GS_QUEST_PARAM_UPDATE_NFY packet = kDeserializePacket.GetPacket<GS_QUEST_PARAM_UPDATE_NFY>();
			if (packet == null || packet.Result != 0)
			{
				return;
			}
			string strQuestUnique = TKString.NEWString(packet.strQuestUnique);
			QUEST_CONDITION[] kCondition = new QUEST_CONDITION[QUEST_CONST.QUEST_CONDITION_MAX];
			long[] i64ParamVal = new long[] { packet.i64ParamVal1, packet.i64ParamVal2, packet.i64ParamVal3 };
			for (int i = 0; i < kCondition.Length; i++)
			{
				kCondition[i] = new QUEST_CONDITION();
				kCondition[i].i32QuestCode = packet.i32Code;
				kCondition[i].i64ParamVal = i64ParamVal[i];
			}
			NrTSingleton<NrQuestSystem>.Instance.UpdateQuestParamVal(strQuestUnique, kCondition);
			NrTSingleton<NrQuestSystem>.Instance.Update(strQuestUnique, kCondition, packet.i64Unique);
			RefreshQuestWindows();
		}

		/// <summary>
		/// A quest turned in: it leaves the quests under way for its group's record, its reward is
		/// shown, the items it gave (after the answer's head) go to the bags, and the next quest,
		/// when the request named one, is accepted.
		/// </summary>
		public static void GS_QUEST_COMPLETE_ACCEPT_ACK(NkDeserializePacket kDeserializePacket)
		{
			GS_QUEST_COMPLETE_ACCEPT_ACK packet = kDeserializePacket.GetPacket<GS_QUEST_COMPLETE_ACCEPT_ACK>();
			if (packet == null)
			{
				return;
			}
			string strQuestUnique = TKString.NEWString(packet.strQuestUnique);
			CQuest kQuest = NrTSingleton<CQuestManager>.Instance.GetQuestByQuestUnique(strQuestUnique);
			if (packet.Result != 0)
			{
				NrTSingleton<CQuestManager>.Instance.QuestErrProcess(packet.Result, (kQuest == null) ? string.Empty : kQuest.GetQuestTitle());
				return;
			}
			NrQuestSystem kQuestSystem = NrTSingleton<NrQuestSystem>.Instance;
			kQuestSystem.CompleteQuest(strQuestUnique, packet.i32GroupUnique, packet.i32Grade, packet.i32CurGrade, packet.bCleared);
			SetChangedItems(kDeserializePacket);
			RefreshInventory();
			if (kQuest != null)
			{
				kQuestSystem.SetQuestReward(kQuest, packet.i32Grade, packet.i32RewardType, packet.item);
				kQuestSystem.ShowReward();
			}
			string strQuestUniqueAccept = TKString.NEWString(packet.strQuestUniqueAccept);
			if (strQuestUniqueAccept != string.Empty && packet.i32ResultAccept == 0)
			{
				kQuestSystem.AcceptQuest(packet.i32QuestGroupUniqueAccept, strQuestUniqueAccept, packet.i32GradeAccept, packet.i64TimeAccept, packet.i64LastTimeAccept);
			}
			kQuestSystem.SortCurrentQuest();
			RefreshQuestWindows();
		}

		public static void GS_QUEST_CANCLE_ACK(NkDeserializePacket kDeserializePacket)
		{
			GS_QUEST_CANCLE_ACK packet = kDeserializePacket.GetPacket<GS_QUEST_CANCLE_ACK>();
			if (packet == null)
			{
				return;
			}
			string strQuestUnique = TKString.NEWString(packet.strQuestUnique);
			if (packet.Result != 0)
			{
				NrTSingleton<CQuestManager>.Instance.QuestErrProcess(packet.Result, NrTSingleton<CQuestManager>.Instance.GetQuestTitle(strQuestUnique));
				return;
			}
			NrTSingleton<NrQuestSystem>.Instance.CancleQuest(strQuestUnique);
			NrTSingleton<NrQuestSystem>.Instance.SortCurrentQuest();
			RefreshQuestWindows();
		}

		public static void GS_QUEST_GROUP_UPDATE_ACK(NkDeserializePacket kDeserializePacket)
		{
			GS_QUEST_GROUP_UPDATE_ACK packet = kDeserializePacket.GetPacket<GS_QUEST_GROUP_UPDATE_ACK>();
			if (packet == null || packet.Result != 0)
			{
				return;
			}
			CQuestGroup kGroup = NrTSingleton<CQuestManager>.Instance.GetQuestGroupByGroupID(packet.i32GroupUnique);
			NrTSingleton<NrQuestSystem>.Instance.SetQuestGroup(kGroup, TKString.NEWString(packet.strLastQuestUnique), packet.i32GroupUnique, packet.i32CurGrade, packet.i32LastGrade, packet.bCleard);
			RefreshQuestWindows();
		}

		/// <summary>
		/// A quest under way failed (its time ran out): marked failed, and kept as the quest the
		/// fail window offers to try again.
		/// </summary>
		public static void GS_QUEST_FAIL_NFY(NkDeserializePacket kDeserializePacket)
		{
			GS_QUEST_FAIL_NFY packet = kDeserializePacket.GetPacket<GS_QUEST_FAIL_NFY>();
			if (packet == null)
			{
				return;
			}
			string strQuestUnique = TKString.NEWString(packet.strQuestUnique);
			USER_CURRENT_QUEST_INFO kCurrent = NrTSingleton<NrQuestSystem>.Instance.GetCurrentQuest(strQuestUnique);
			if (kCurrent == null)
			{
				return;
			}
			kCurrent.bFailed = (byte)QUEST_CONST.eQuestFailed.FAILED;
			NrTSingleton<NrQuestSystem>.Instance.FailQuest = NrTSingleton<CQuestManager>.Instance.GetQuestByQuestUnique(strQuestUnique);
			RefreshQuestWindows();
		}

		public static void GS_QUEST_TIME_NFY(NkDeserializePacket kDeserializePacket)
		{
			GS_QUEST_TIME_NFY packet = kDeserializePacket.GetPacket<GS_QUEST_TIME_NFY>();
			if (packet == null)
			{
				return;
			}
			USER_CURRENT_QUEST_INFO kCurrent = NrTSingleton<NrQuestSystem>.Instance.GetCurrentQuest(TKString.NEWString(packet.strQuestUnique));
			if (kCurrent != null)
			{
				kCurrent.i64LastTime = packet.i64LastTime;
			}
		}

		public static void GS_QUEST_INIT_BY_TYPE_NFY(NkDeserializePacket kDeserializePacket)
		{
			GS_QUEST_INIT_BY_TYPE_NFY packet = kDeserializePacket.GetPacket<GS_QUEST_INIT_BY_TYPE_NFY>();
			if (packet == null)
			{
				return;
			}
			NrTSingleton<NrQuestSystem>.Instance.QuestInitByType(packet.i32Type);
			NrTSingleton<NrQuestSystem>.Instance.SortCurrentQuest();
			RefreshQuestWindows();
		}

		/// <summary>
		/// The quest windows open drawn again: the quest list's quests under way (back on its
		/// groups) and the quest menu.
		/// </summary>
		private static void RefreshQuestWindows()
		{
			FormsManager kForms = NrTSingleton<FormsManager>.Instance;
			QuestList_DLG kQuestList = kForms.GetForm(G_ID.QUESTLIST_DLG) as QuestList_DLG;
			if (kQuestList != null && kQuestList.Visible)
			{
				kQuestList.SetOngoingInfo();
			}
			NrTSingleton<NrQuestSystem>.Instance.SetCurrentSelQuest();
		}
	}
}
