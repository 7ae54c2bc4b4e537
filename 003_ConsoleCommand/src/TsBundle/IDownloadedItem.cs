using UnityEngine;

namespace TsBundle
{
	/// <summary>What a download callback may read of the item it is handed.</summary>
	public interface IDownloadedItem
	{
		string assetPath { get; }
		UnityEngine.Object mainAsset { get; }
		AssetBundle safeBundle { get; }
		string safeString { get; }
		bool canAccessAssetBundle { get; }
		bool canAccessString { get; }
		bool isSuccess { get; }
		bool isCanceled { get; }
		bool isCompleteAsyncOp { get; }
		/// <summary>Set by a callback that has taken what it needs: the bundle is unloaded once the callbacks are done.</summary>
		bool unloadImmediate { get; set; }
		void SafeBundleUnload(bool unloadAllLoadedObjects);
	}
}
