using System;
using System.Collections.Generic;

namespace ReplayParser
{
	/// <summary>
	/// Fetches a battle's replay, kept per server and day under replay/ at the CDN address of the
	/// game's config (TKConfig.CdnAddress), as a web file, and hands its messages on; on failure
	/// the error callback is called instead.
	/// </summary>
	public static class Replay
	{
		public static Action replayErrorCallBack;

		public static string GetReplayPath(short a_i16ServerID, int a_nYear, int a_nMonth, int a_nDay, long a_lHistoryID)
		{
			return string.Format("replay/{0}/{1:0000}{2:00}{3:00}/{4}.txt", a_i16ServerID, a_nYear, a_nMonth, a_nDay, a_lHistoryID);
		}

		public static void RequestReplay(short a_i16ServerID, int a_nYear, int a_nMonth, int a_nDay, long a_lHistoryID, Action<List<MSG>> a_fnOnReplay)
		{
			string strPath = TKConfig.I.CdnAddress.TrimEnd('/') + "/" + GetReplayPath(a_i16ServerID, a_nYear, a_nMonth, a_nDay, a_lHistoryID);
			Teldetec.Memory.ResourceCache.LoadAsyncFromWWW(strPath, _OnDownloaded, a_fnOnReplay, TsBundle.Helper.WebFileBundleStackName, TsBundle.ItemType.Text);
		}

		private static void _OnDownloaded(TsBundle.IDownloadedItem a_kItem, object a_kParam)
		{
			Action<List<MSG>> fnOnReplay = a_kParam as Action<List<MSG>>;
			if (a_kItem == null || !a_kItem.isSuccess || !a_kItem.canAccessString)
			{
				TsLog.LogWarning("Replay not loaded -> Path = {0}", (a_kItem != null) ? a_kItem.assetPath : string.Empty);
				if (replayErrorCallBack != null)
					replayErrorCallBack();
				return;
			}
			if (fnOnReplay != null)
				fnOnReplay(MSG.ParseAll(a_kItem.safeString));
		}
	}
}
