using System.Collections;
using System.IO;
using UnityEngine;

namespace StageHelper
{
	/// <summary>The common tasks that reach into the game's systems (GUI, sound, characters, event triggers).</summary>
	public static partial class CommonTasks
	{
		/// <summary>Sets the GUI behaviour up for the new scene.</summary>
		public static IEnumerator SetGUIBehaviourScene()
		{
			yield return true;
			NrTSingleton<NrMainSystem>.Instance.GetGUIBehaviour().ResetScene();
		}

		/// <summary>Unloads the current stage's bundles; bAll also the effects and the characters.</summary>
		public static void ClearAssetBundleResources(bool bAll)
		{
			TsBundle.Holder.UnloadBundleGroup(TsBundle.Option.currentStackName);
			if (bAll)
			{
				TsBundle.Holder.UnloadBundleGroup(TBSUTIL.EffectBundleStackName);
				TsBundle.Holder.UnloadBundleGroup(Nr3DCharPreLoader.MonarchBundleStackName);
				TsBundle.Holder.UnloadBundleGroup(Nr3DCharPreLoader.MobBundleStackName);
			}
		}

		public static void MuteAudioOnOff(bool bMute)
		{
			TsAudio.SetMuteAllAudio(bMute);
		}

		public static IEnumerator MuteAudio(bool bMute)
		{
			MuteAudioOnOff(bMute);
			yield return true;
		}

		public static IEnumerator WaitMyCharacterReadyToAction()
		{
			while (NrTSingleton<NrCharacterManager>.Instance.GetMyCharObject() == null)
				yield return true;
		}

		/// <summary>Loads the event triggers of the dungeon section, then the trigger file set for it.</summary>
		public static IEnumerator LoadEventTrigger(short dungeonID, byte sectionID)
		{
			EventTriggerDungeonManager.Instance.LoadDungeonTrigger(dungeonID, sectionID);
			yield return EventTriggerLoader.LoadEventTrigger();
		}

		/// <summary>Reads the bundle of a map scene and adds the scene to the one shown.</summary>
		public static IEnumerator LoadLevelSubScene(string assetPath, string stackName)
		{
			NrLoadPageScreen.AddLoadingItemCnt(1);

			TsBundle.WWWItem item = TsBundle.Holder.TryGetOrCreateBundle(assetPath, stackName);
			item.SetItemType(TsBundle.ItemType.ASSETBUNDLE);
			item.SetCallback(null, null);
			TsImmortal.bundleService.RequestDownloadCoroutine(item, TsBundle.DownGroup.RUNTIME);

			while (!item.isCompleteAsyncOp)
				yield return true;

			if (item.isSuccess)
			{
				UnityEngine.SceneManagement.SceneManager.LoadScene(Path.GetFileNameWithoutExtension(assetPath), UnityEngine.SceneManagement.LoadSceneMode.Additive);
				IsSceneLoaded = true;
			}
			else
			{
				TsLog.LogError("LoadLevelSubScene: {0} failed", assetPath);
			}

			NrLoadPageScreen.IncreaseProgress(1f);
		}
	}
}
