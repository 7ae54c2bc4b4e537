using System.Collections.Generic;

namespace TsBundle
{
	/// <summary>Short forms of the usual requests.</summary>
	public static class Helper
	{
		/// <summary>The group of files fetched from web pages.</summary>
		public static readonly string WebFileBundleStackName = "WebFileStack";

		/// <summary>Loads an asset bundle of the current stage and hands it to the callback.</summary>
		public static void REQ_ASSETBUNDLE(string assetPath, PostProcPerItem callback, object obj = null)
		{
			WWWItem item = Holder.TryGetOrCreateBundle(assetPath, Option.defaultStackName);
			item.SetItemType(ItemType.ASSETBUNDLE);
			item.SetCallback(callback, obj);
			TsImmortal.bundleService.RequestDownloadCoroutine(item, DownGroup.RUNTIME);
		}

		/// <summary>Loads the files ahead of need, kept whatever stage runs; the callback runs once all are read.</summary>
		public static WWWProgress PreDownloadRequest(List<string> assetPaths, PostProcPerList callback, object obj)
		{
			List<WWWItem> items = new List<WWWItem>();
			foreach (string assetPath in assetPaths)
			{
				WWWItem item = Holder.TryGetOrCreateBundle(assetPath, Option.IndependentFromStageStackName);
				item.SetItemType(ItemType.ASSETBUNDLE);
				items.Add(item);
			}
			return TsImmortal.bundleService.RequestDownloadCoroutine(items, DownGroup.NORMAL, false, callback, obj);
		}
	}
}
