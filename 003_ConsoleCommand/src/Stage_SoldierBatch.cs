using System.Collections;
using UnityEngine;
using Teldetec.Framework.Stage;
using StageHelper;

/// <summary>
/// The stage where the player places soldiers on the battle map before a battle (the soldier
/// batch scene that InputModule drives). It leaves the previous scene for the battle map, puts the
/// batch camera (CameraSoldierBatch) on the main camera and releases it again on exit.
/// </summary>
public class Stage_SoldierBatch : AStage
{
	public override Scene.Type SceneType()
	{
		return Scene.Type.SOLDIER_BATCH;
	}

	public override void OnPrepareSceneChange()
	{
		NrLoadPageScreen.DecideLoadingType(Scene.CurScene, SceneType());
		NrLoadPageScreen.StepUpMain(1);
		NrLoadPageScreen.ShowHideLoadingImg(true);

		CharLoadTask.SetEnableLoad(false);
	}

	public override void OnEnter()
	{
		TsLog.LogWarning("--- {0}.OnEnter", GetType().FullName);

		Scene.ChangeSceneType(SceneType());

		CommonTasks.ClearAssetBundleResources(false);

		StartTaskSerial(CommonTasks.InitializeChangeScene());
		StartTaskSerial(CommonTasks.MuteAudio(true));
		StartTaskSerial(CommonTasks.LoadEmptyMainScene());
		StartTaskSerial(CommonTasks.MemoryCleaning(true, 1));
		StartTaskSerial(SceneSwitch.CollectAndSwitch(TsSceneSwitcher.ESceneType.Battle, true, true, false));
		StartTaskSerial(_SetBatchCamera());
		StartTaskSerial(CommonTasks.EnableCharacterLoad());
		StartTaskSerial(CommonTasks.SetGUIBehaviourScene());
		StartTaskSerial(CommonTasks.MuteAudio(false));
		StartTaskSerial(CommonTasks.FinalizeChangeScene(true));
	}

	public override void OnExit()
	{
		TsLog.LogWarning("--- {0}.OnExit", GetType().FullName);

		CameraSoldierBatch.Release();
	}

	protected override void OnUpdateAfterStagePrework()
	{
	}

	IEnumerator _SetBatchCamera()
	{
		NrLoadPageScreen.AddLoadingItemCnt(1);
		yield return true;

		Camera mainCam = Camera.main;
		if (mainCam != null)
		{
			// The field's camera control gives way to the batch camera while soldiers are placed.
			WorldCameraController worldCam = mainCam.GetComponent<WorldCameraController>();
			if (worldCam != null)
				worldCam.enabled = false;

			if (mainCam.GetComponent<CameraSoldierBatch>() == null)
				mainCam.gameObject.AddComponent<CameraSoldierBatch>();
		}
		else
		{
			TsLog.LogError("Stage_SoldierBatch: no main camera for the batch camera");
		}

		NrLoadPageScreen.IncreaseProgress(1f);
	}
}
