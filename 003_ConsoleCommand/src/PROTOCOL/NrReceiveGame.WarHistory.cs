/*
 * Each war history answer follows one pattern: read the head with GetPacket, hide the spinner,
 * then read the trailing records from the same deserializer right after the head with ReadRecords.
 * List and delete answers change the WarHistoryManager singleton's titles, and then RefreshMailBox
 * copies its unread count to MailBoxManager and redraws an open mailbox. Detail answers first add
 * or gather their records. SetRead then marks the report read and refreshes the mailbox, and only
 * after that is the manager's window shown, so it opens on counts that are already updated.
 */
using System.Collections.Generic;
using PROTOCOL.GAME;
using Protocol.Plugin.Define;

namespace PROTOCOL
{
	/// <summary>
	/// The war history's answers, handed to WarHistoryManager: the list of reports (which the
	/// mailbox's war category shows), a report's sides and its soldiers, the resource, throne,
	/// hospital and scout reports, a report deleted, all deleted or read. A list answer carries its
	/// records after its head, as many as its count. Each answer ends the loading spinner its
	/// request started.
	/// </summary>
	internal partial class NrReceiveGame
	{
		/// <summary>
		/// Reads up to count records of type T. It stops early when no bytes remain or a record
		/// fails to read, so a count larger than what was sent gives a shorter list instead of an
		/// error, and a count of zero or below gives an empty list. Example: count 5 with three
		/// records left returns three.
		/// </summary>
		private static List<T> ReadRecords<T>(NkDeserializePacket kDeserializePacket, int count) where T : class, new()
		{
			List<T> records = new List<T>();
			for (int i = 0; i < count && kDeserializePacket.RemainSize > 0; i++)
			{
				T record = kDeserializePacket.GetPacket<T>();
				// A record that fails to read ends the list here; the records read before it are
				// kept.
				if (record == null)
				{
					break;
				}
				records.Add(record);
			}
			return records;
		}

		/// <summary>
		/// A report's soldiers, count of them after the answer's head, shown under its id.
		/// </summary>
		private static void ShowSoldiers(NkDeserializePacket kDeserializePacket, long warHistoryId, int count)
		{
			WarHistoryManager manager = NrTSingleton<WarHistoryManager>.Instance;
			foreach (WAR_HISTORY_SOLDIER soldier in ReadRecords<WAR_HISTORY_SOLDIER>(kDeserializePacket, count))
			{
				manager.add_soldier_detail(soldier);
			}
			// Shown once, after all soldiers are added, and also when none could be read, so the
			// window opens in every case under the answer's id.
			manager.Show_WAR_HISTORY_SOLDIER_DETAIL(warHistoryId);
		}

		/// <summary>
		/// The report marked read and the mailbox's counts drawn again; the manager, to show it.
		/// </summary>
		private static WarHistoryManager SetRead(long warHistoryId)
		{
			WarHistoryManager manager = NrTSingleton<WarHistoryManager>.Instance;
			// Marked read before the refresh, so the unread count it takes already leaves this
			// report out.
			manager.set_read(warHistoryId);
			RefreshMailBox();
			return manager;
		}

		private static void RefreshMailBox()
		{
			MailBox_Dlg dlg = UIMgr.Instance.Get<MailBox_Dlg>(G_ID.MAILBOX_DLG, string.Empty);
			// The count is copied even when the mailbox window is closed; only the redraw needs
			// the window.
			NrTSingleton<MailBoxManager>.Instance.SetWarHistoryCount(NrTSingleton<WarHistoryManager>.Instance.get_unread_count());
			if (dlg != null)
			{
				dlg.Refresh_Page();
				dlg.Set_MailCount();
			}
		}

		public static void GS_WAR_HISTORY_LIST_ACK(NkDeserializePacket kDeserializePacket)
		{
			GS_WAR_HISTORY_LIST_ACK packet = kDeserializePacket.GetPacket<GS_WAR_HISTORY_LIST_ACK>();
			// Hidden before the null check, so an answer that fails to read still ends the
			// spinner.
			LoadingSpin_Dlg.Show_LoadingSpin(false);
			if (packet == null)
			{
				return;
			}
			WarHistoryManager manager = NrTSingleton<WarHistoryManager>.Instance;
			// Cleared first so the answer replaces the whole title list rather than adding to it;
			// with cnt 0 the list ends empty.
			manager.clear_all();
			foreach (WAR_HISTORY_LIST title in ReadRecords<WAR_HISTORY_LIST>(kDeserializePacket, packet.cnt))
			{
				manager.add_title(title);
			}
			RefreshMailBox();
		}

		public static void GS_WAR_HISTORY_INFO_ACK(NkDeserializePacket kDeserializePacket)
		{
			GS_WAR_HISTORY_INFO_ACK packet = kDeserializePacket.GetPacket<GS_WAR_HISTORY_INFO_ACK>();
			LoadingSpin_Dlg.Show_LoadingSpin(false);
			if (packet == null)
			{
				return;
			}
			WarHistoryManager manager = NrTSingleton<WarHistoryManager>.Instance;
			// Details go in before SetRead and Show_WAR_HISTORY_INFO, which shows them under the
			// same id.
			foreach (WAR_HISTORY_INFO info in ReadRecords<WAR_HISTORY_INFO>(kDeserializePacket, packet.cnt))
			{
				manager.add_detail(info);
			}
			SetRead(packet.war_history_id).Show_WAR_HISTORY_INFO(packet.war_history_id);
		}

		public static void GS_WAR_HISTORY_SOLDIER_ACK(NkDeserializePacket kDeserializePacket)
		{
			GS_WAR_HISTORY_SOLDIER_ACK packet = kDeserializePacket.GetPacket<GS_WAR_HISTORY_SOLDIER_ACK>();
			LoadingSpin_Dlg.Show_LoadingSpin(false);
			if (packet != null)
			{
				ShowSoldiers(kDeserializePacket, packet.war_history_id, packet.cnt);
			}
		}

		public static void GS_WARRESOURCE_HISTORY_INFO_ACK(NkDeserializePacket kDeserializePacket)
		{
			GS_WARRESOURCE_HISTORY_INFO_ACK packet = kDeserializePacket.GetPacket<GS_WARRESOURCE_HISTORY_INFO_ACK>();
			LoadingSpin_Dlg.Show_LoadingSpin(false);
			if (packet == null)
			{
				return;
			}
			// The records are gathered into an array and passed to the show call with the id;
			// unlike the war report, they are not stored through add calls here.
			SetRead(packet.war_history_id).Show_WARRESOURCE_HISTORY_INFO(packet.war_history_id, ReadRecords<WARRESOURCE_HISTORY_INFO>(kDeserializePacket, packet.cnt).ToArray());
		}

		public static void GS_WARRESOURCE_HISTORY_SOLDIER_ACK(NkDeserializePacket kDeserializePacket)
		{
			GS_WARRESOURCE_HISTORY_SOLDIER_ACK packet = kDeserializePacket.GetPacket<GS_WARRESOURCE_HISTORY_SOLDIER_ACK>();
			LoadingSpin_Dlg.Show_LoadingSpin(false);
			if (packet != null)
			{
				ShowSoldiers(kDeserializePacket, packet.war_history_id, packet.cnt);
			}
		}

		public static void GS_WARENTHRONE_HISTORY_INFO_ACK(NkDeserializePacket kDeserializePacket)
		{
			GS_WARENTHRONE_HISTORY_INFO_ACK packet = kDeserializePacket.GetPacket<GS_WARENTHRONE_HISTORY_INFO_ACK>();
			LoadingSpin_Dlg.Show_LoadingSpin(false);
			if (packet == null)
			{
				return;
			}
			SetRead(packet.war_history_id).Show_WARENTHRONE_HISTORY_INFO(packet.war_history_id, ReadRecords<WARENTHRONE_HISTORY_INFO>(kDeserializePacket, packet.cnt).ToArray());
		}

		public static void GS_WARENTHRONE_HISTORY_SOLDIER_ACK(NkDeserializePacket kDeserializePacket)
		{
			GS_WARENTHRONE_HISTORY_SOLDIER_ACK packet = kDeserializePacket.GetPacket<GS_WARENTHRONE_HISTORY_SOLDIER_ACK>();
			LoadingSpin_Dlg.Show_LoadingSpin(false);
			if (packet != null)
			{
				ShowSoldiers(kDeserializePacket, packet.war_history_id, packet.cnt);
			}
		}

		public static void GS_HOSPITAL_FULL_INFO_ACK(NkDeserializePacket kDeserializePacket)
		{
			GS_HOSPITAL_FULL_INFO_ACK packet = kDeserializePacket.GetPacket<GS_HOSPITAL_FULL_INFO_ACK>();
			LoadingSpin_Dlg.Show_LoadingSpin(false);
			if (packet == null)
			{
				return;
			}
			// The hospital report is marked read by its id, but the show call gets only the
			// soldiers.
			SetRead(packet.war_history_id).Show_HOSPITAL_FULL_HISTORY(ReadRecords<HOSPITAL_FULL_HISTORY_SOLDIER>(kDeserializePacket, packet.cnt).ToArray());
		}

		/// <summary>
		/// The soldiers seen at the target, SolListCount of them, follow the head.
		/// </summary>
		public static void GS_SCOUT_HISTORY_ACK(NkDeserializePacket kDeserializePacket)
		{
			GS_SCOUT_HISTORY_ACK packet = kDeserializePacket.GetPacket<GS_SCOUT_HISTORY_ACK>();
			LoadingSpin_Dlg.Show_LoadingSpin(false);
			if (packet == null)
			{
				return;
			}
			// Here the report's id comes from HistoryInfo and the record count from SolListCount,
			// not from war_history_id and cnt.
			SetRead(packet.HistoryInfo.WarHistoryID).Show_SCOUT_HISTORY(packet.HistoryInfo, ReadRecords<SOLDIER_INFO>(kDeserializePacket, packet.SolListCount).ToArray());
		}

		public static void GS_SCOUT_TRY_HISTORY_ACK(NkDeserializePacket kDeserializePacket)
		{
			GS_SCOUT_TRY_HISTORY_ACK packet = kDeserializePacket.GetPacket<GS_SCOUT_TRY_HISTORY_ACK>();
			LoadingSpin_Dlg.Show_LoadingSpin(false);
			if (packet == null)
			{
				return;
			}
			// No records follow this answer's head; Info alone is shown.
			SetRead(packet.Info.WarHistoryID).Show_SCOUT_TRY_HISTORY(packet.Info);
		}

		public static void GS_WAR_HISTORY_DELETE_ACK(NkDeserializePacket kDeserializePacket)
		{
			GS_WAR_HISTORY_DELETE_ACK packet = kDeserializePacket.GetPacket<GS_WAR_HISTORY_DELETE_ACK>();
			LoadingSpin_Dlg.Show_LoadingSpin(false);
			// Any result other than 0 leaves the list and the mailbox as they were.
			if (packet == null || packet.result != 0)
			{
				return;
			}
			NrTSingleton<WarHistoryManager>.Instance.del_title(packet.war_history_id);
			RefreshMailBox();
		}

		public static void GS_WAR_HISTORY_DELETE_ALL_ACK(NkDeserializePacket kDeserializePacket)
		{
			GS_WAR_HISTORY_DELETE_ALL_ACK packet = kDeserializePacket.GetPacket<GS_WAR_HISTORY_DELETE_ALL_ACK>();
			// A nonzero result changes nothing; on 0 every title is dropped and the counts are
			// redrawn.
			if (packet == null || packet.result != 0)
			{
				return;
			}
			NrTSingleton<WarHistoryManager>.Instance.clear_all();
			RefreshMailBox();
		}

		public static void GS_WAR_HISTORY_READ_ALL_ACK(NkDeserializePacket kDeserializePacket)
		{
			GS_WAR_HISTORY_READ_ALL_ACK packet = kDeserializePacket.GetPacket<GS_WAR_HISTORY_READ_ALL_ACK>();
			if (packet == null || packet.result != 0)
			{
				return;
			}
			// On result 0 the manager is handed the answer's latest id, and the mailbox count is
			// then recomputed from it.
			NrTSingleton<WarHistoryManager>.Instance.set_all_read(packet.latest_war_history_id);
			RefreshMailBox();
		}

		/// <summary>
		/// A new report came: the unread counts are asked again.
		/// </summary>
		public static void GS_WAR_HISTORY_RECEIVE_NFY(NkDeserializePacket kDeserializePacket)
		{
			GS_WAR_HISTORY_RECEIVE_NFY packet = kDeserializePacket.GetPacket<GS_WAR_HISTORY_RECEIVE_NFY>();
			// Only a successful read triggers the recount; the notification's fields are not used.
			if (packet != null)
			{
				NrTSingleton<MailBoxManager>.Instance.Check_NewMail_Count();
			}
		}
	}
}
