using Teldetec.Framework.Stage;

/// <summary>
/// The patch step after login on a device: the in-game patch handler brings the data folder up to
/// the CDN's patch list (or skips that when the auth server called the client final) and then
/// ends the pre-download (FacadeHandler.EndPreDownload).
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
		StartTaskSerial(NDevTool.NPatchLauncherHandler_forInGame.Run());
	}

	public override void OnExit()
	{
		TsLog.LogWarning("====== {0}.OnExit", GetType().FullName);
	}

	protected override void OnUpdateAfterStagePrework()
	{
	}
}
