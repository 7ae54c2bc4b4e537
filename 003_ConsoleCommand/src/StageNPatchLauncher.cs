using System.Collections;
using Teldetec.Framework.Stage;

/// <summary>
/// The patch step after login on a device. The data the game reads is the data folder's, with
/// nothing to fetch, so the step ends the pre-download at once (FacadeHandler.EndPreDownload)
/// with the version state the auth server reported.
/// </summary>
public class StageNPatchLauncher : AStage
{
	public override Scene.Type SceneType()
	{
		return Scene.Type.NPATCH_DOWNLOAD;
	}

	public override void OnPrepareSceneChange()
	{
		StageHelper.CharLoadTask.SetEnableLoad(false);
	}

	public override void OnEnter()
	{
		TsLog.LogWarning("====== {0}.OnEnter", GetType().FullName);

		Scene.ChangeSceneType(SceneType());

		StartTaskSerial(StageHelper.CommonTasks.InitializeChangeScene());
		StartTaskSerial(StageHelper.CommonTasks.FinalizeChangeScene(true));
		StartTaskSerial(_EndPatch());
	}

	public override void OnExit()
	{
		TsLog.LogWarning("====== {0}.OnExit", GetType().FullName);
	}

	protected override void OnUpdateAfterStagePrework()
	{
	}

	IEnumerator _EndPatch()
	{
		yield return true;

		GameMessage.Private.FacadeHandler.EndPreDownload(NrTSingleton<NrMainSystem>.Instance.IsAlreadyFinalVersion);
	}
}
