using System.Collections;
using Teldetec.Framework.Stage;

/// <summary>
/// The first stage of a run (NmMainFrameWork seeds it): checks that the device can run the game
/// and the data folder is set, starts the main system (on entering), marks the first run passed (from then on
/// NmMainFrameWork drives NrMainSystem) and moves to the login stage.
/// </summary>
public class Stg1stSystemCheck : AStage
{
	public override Scene.Type SceneType()
	{
		return Scene.Type.INITIAL;
	}

	public override void OnPrepareSceneChange()
	{
		StageHelper.CharLoadTask.SetEnableLoad(false);
	}

	public override void OnEnter()
	{
		TsLog.LogWarning("====== {0}.OnEnter", GetType().FullName);

		Scene.ChangeSceneType(SceneType());

		// NmMainFrameWork forwards OnGUI to the main system from this frame on, so it starts now.
		NrTSingleton<NrMainSystem>.Instance.Initialize();

		StartTaskSerial(StageHelper.CommonTasks.InitializeChangeScene());
		StartTaskSerial(_SystemCheck());
		StartTaskSerial(_InitializeMainSystem());
		StartTaskSerial(StageHelper.CommonTasks.FinalizeChangeScene(false));
		StartTaskSerial(_GoToLogin());
	}

	public override void OnExit()
	{
		TsLog.LogWarning("====== {0}.OnExit", GetType().FullName);
	}

	protected override void OnUpdateAfterStagePrework()
	{
	}

	IEnumerator _SystemCheck()
	{
		yield return true;

		if (!TsPlatform.Operator.CheckMobilePerfomance())
			TsLog.LogWarning("Stg1stSystemCheck: the device has less memory than the game needs");

		if (string.IsNullOrEmpty(NrGlobalReference.Instance.basePath))
			TsLog.LogError("Stg1stSystemCheck: no data folder is set");
	}

	IEnumerator _InitializeMainSystem()
	{
		yield return true;

		NmMainFrameWork.Is1stRunPassed = true;
	}

	IEnumerator _GoToLogin()
	{
		yield return true;

		GameMessage.Private.FacadeHandler.MoveStage(Scene.Type.STG_LOGIN);
	}
}
