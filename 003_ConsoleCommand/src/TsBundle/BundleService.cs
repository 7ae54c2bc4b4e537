using System.Collections.Generic;
using UnityEngine;

namespace TsBundle
{
	/// <summary>Runs the loads of items as coroutines of the game's immortal object (TsImmortal.bundleService).</summary>
	public class BundleService : MonoBehaviour
	{
		/// <summary>isProgressive: the download's size counts in the download total (WWWItem.OnIncreaseSizeOfDownload).</summary>
		public void RequestDownloadCoroutine(WWWItem item, DownGroup group = DownGroup.Default, bool isProgressive = false)
		{
			StartCoroutine(item.Load(group, isProgressive));
		}

		public WWWProgress RequestDownloadCoroutine(List<WWWItem> items, DownGroup group, bool isProgressive, PostProcPerList callback, object obj)
		{
			foreach (WWWItem item in items)
				StartCoroutine(item.Load(group, isProgressive));

			WWWProgress progress = new WWWProgress(items, callback, obj);
			StartCoroutine(progress.WaitAll());
			return progress;
		}
	}
}
