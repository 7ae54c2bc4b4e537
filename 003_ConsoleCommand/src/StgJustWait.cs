using Teldetec.Framework.Stage;

/// <summary>
/// A stage that only waits: the scene shown stays as it is until a move takes the game on.
/// </summary>
public class StgJustWait : AStage
{
	public override Scene.Type SceneType()
	{
		return Scene.CurScene;
	}

	public override void OnPrepareSceneChange()
	{
		StageHelper.CharLoadTask.SetEnableLoad(false);
	}

	public override void OnEnter()
	{
		TsLog.LogWarning("====== {0}.OnEnter (scene {1})", GetType().FullName, Scene.CurScene);
	}

	public override void OnExit()
	{
		TsLog.LogWarning("====== {0}.OnExit", GetType().FullName);
	}

	protected override void OnUpdateAfterStagePrework()
	{
	}
}
