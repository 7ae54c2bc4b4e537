using Teldetec.Framework.Stage;

/// <summary>
/// The stage the game stops at after an error it cannot go on from; it reports the error on
/// entry and does nothing more.
/// </summary>
public class StgError : AStage
{
	private readonly string m_strLogMessage;

	public StgError(string logMessage)
	{
		m_strLogMessage = logMessage;
	}

	public override Scene.Type SceneType()
	{
		return Scene.Type.None;
	}

	public override void OnPrepareSceneChange()
	{
		StageHelper.CharLoadTask.SetEnableLoad(false);
	}

	public override void OnEnter()
	{
		Scene.ChangeSceneType(SceneType());
		TsLog.LogError("====== {0} (from {1}): {2}", GetType().FullName, Scene.PreScene, m_strLogMessage);
	}

	public override void OnExit()
	{
	}

	protected override void OnUpdateAfterStagePrework()
	{
	}
}
