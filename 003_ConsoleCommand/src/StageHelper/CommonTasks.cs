using System;
using System.Collections;
using UnityEngine;
using Teldetec.Framework.Stage;

namespace StageHelper
{
	/// <summary>
	/// The tasks the stages queue when they enter (StartTaskSerial/StartTaskPararell): the begin
	/// and end of a scene change, memory cleaning, loading. IsEndOfPrework is false from the start
	/// of a scene change until its end, while the stage's loading tasks run.
	/// </summary>
	public static partial class CommonTasks
	{
		public const string EMPTY_MAIN_SCENE = "EmptyMain";

		public static bool IsEndOfPrework { get; private set; }

		/// <summary>The scene of the current stage has been loaded.</summary>
		public static bool IsSceneLoaded { get; private set; }

		public static IEnumerator InitializeChangeScene()
		{
			IsEndOfPrework = false;
			IsSceneLoaded = false;
			yield return true;
		}

		/// <summary>Ends the scene change; bHideLoadingImg takes the loading screen away.</summary>
		public static IEnumerator FinalizeChangeScene(bool bHideLoadingImg)
		{
			yield return true;

			if (bHideLoadingImg)
				NrLoadPageScreen.ShowHideLoadingImg(false);

			IsEndOfPrework = true;
			TsLog.Log("------ FinalizeChangeScene {0}", StageSystem.GetCurrentStageName());
		}

		/// <summary>Runs the collector once a frame, count times; bUnloadUnused also drops the assets nothing uses.</summary>
		public static IEnumerator MemoryCleaning(bool bUnloadUnused, int count)
		{
			for (int i = 0; i < count; ++i)
			{
				if (bUnloadUnused)
					Resources.UnloadUnusedAssets();
				GC.Collect();
				yield return true;
			}
		}

		/// <summary>Leaves the previous stage's scene for an empty one (the objects kept across loads stay).</summary>
		public static IEnumerator LoadEmptyMainScene()
		{
			yield return true;
			Application.LoadLevel(EMPTY_MAIN_SCENE);
			yield return true;
			IsSceneLoaded = true;
		}

		public static IEnumerator EnableCharacterLoad()
		{
			CharLoadTask.SetEnableLoad(true);
			yield return true;
		}

		/// <summary>Reads an asset bundle of the current stage and waits until the callback has had it.</summary>
		public static IEnumerator DownloadAsset(string assetPath, TsBundle.PostProcPerItem callback, object obj)
		{
			TsBundle.WWWItem item = TsBundle.Holder.TryGetOrCreateBundle(assetPath, TsBundle.Option.defaultStackName);
			item.SetItemType(TsBundle.ItemType.ASSETBUNDLE);
			item.SetCallback(callback, obj);
			TsImmortal.bundleService.RequestDownloadCoroutine(item, TsBundle.DownGroup.RUNTIME);

			while (!item.isCompleteAsyncOp)
				yield return true;
		}

		/// <summary>Reads a text file of the data folder and waits until the callback has had it.</summary>
		public static IEnumerator DonwloadStringXML(string assetPath, TsBundle.PostProcPerItem callback)
		{
			TsBundle.WWWItem item = TsBundle.Holder.TryGetOrCreateBundle(assetPath, TsBundle.Option.defaultStackName);
			item.SetItemType(TsBundle.ItemType.USER_STRING);
			item.SetCallback(callback, null);
			TsImmortal.bundleService.RequestDownloadCoroutine(item, TsBundle.DownGroup.RUNTIME);

			while (!item.isCompleteAsyncOp)
				yield return true;
		}

		/// <summary>
		/// Runs beside the stage's loading: once it is over, a battle asked for meanwhile is handed
		/// to the stage ("GotoBattleReserve").
		/// </summary>
		public static IEnumerator WaitGoToBattle()
		{
			while (!IsEndOfPrework)
				yield return true;

			StageSystem.CurrentStageHandleMessage("GotoBattleReserve");
		}
	}
}
