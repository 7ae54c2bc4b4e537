/*
 * Stage for the mobile notice scene: it turns off character loading while preparing, and on entry
 * only changes the scene type and queues scene initialization and finalization, with no per-frame
 * work.
 */
using Teldetec.Framework.Stage;

/********************************************************
 
            StgMobileNotice
 
 ********************************************************/
public class StgMobileNotice : AStage
{	
	public override Scene.Type SceneType()
	{
		return Scene.Type.NOTICE_MOBILE;
	}

	public override void OnPrepareSceneChange()
	{
		StageHelper.CharLoadTask.SetEnableLoad(false);
	}
	
	public override void OnEnter()
	{
		TsLog.LogWarning ("====== {0}.OnEnter", GetType ().FullName);

		Scene.ChangeSceneType(SceneType());

		StartTaskSerial(StageHelper.CommonTasks.InitializeChangeScene());
		StartTaskSerial(StageHelper.CommonTasks.FinalizeChangeScene(true));
	}

	public override void OnExit()
	{
		TsLog.LogWarning("====== {0}.OnExit", GetType().FullName);
	}
	
	protected override void OnUpdateAfterStagePrework()
	{
	}
}
