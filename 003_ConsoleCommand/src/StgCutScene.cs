using System.Collections;
using UnityEngine;
using Teldetec.Framework.Stage;
using StageHelper;

/// <summary>
/// The stage that plays a game drama (cut scene) between two stages: it puts an NrCutSceneDataLoad
/// for the sequence NrGameDramaManager has chosen into the scene, shows the loading screen until
/// the drama has loaded, and leaves (pops back to the stage below it) once the drama is over and
/// the loader has reached StageClear.
/// </summary>
public class StgCutScene : AStage
{
	static readonly string DataLoad_Name = "CutSceneDataLoad";

	GameObject m_goDataLoad;
	NrCutSceneDataLoad m_DataLoad;
	bool m_bLeaving;

	public override Scene.Type SceneType()
	{
		return Scene.Type.CUTSCENE;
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
		TsLog.LogWarning("====== {0}.OnEnter", GetType().FullName);

		Scene.ChangeSceneType(SceneType());

		m_bLeaving = false;

		StartTaskSerial(CommonTasks.InitializeChangeScene());
		StartTaskSerial(_LoadCutScene());
		StartTaskSerial(CommonTasks.FinalizeChangeScene(true));
	}

	public override void OnExit()
	{
		TsLog.LogWarning("====== {0}.OnExit", GetType().FullName);

		if (m_goDataLoad != null)
			Destroy(m_goDataLoad);

		m_goDataLoad = null;
		m_DataLoad = null;

		NrTSingleton<NrGameDramaManager>.Instance.WatchedGameDrama();
	}

	protected override void OnUpdateAfterStagePrework()
	{
		if (m_bLeaving || m_DataLoad == null)
			return;

		if (m_DataLoad.m_GameState == eClientState.StageClear)
		{
			m_bLeaving = true;
			GameMessage.Private.FacadeHandler.PopStage();
		}
	}

	IEnumerator _LoadCutScene()
	{
		NrLoadPageScreen.AddLoadingItemCnt(1);
		yield return true;

		m_goDataLoad = new GameObject(DataLoad_Name);
		m_DataLoad = m_goDataLoad.AddComponent<NrCutSceneDataLoad>();
		m_DataLoad.m_Sequence = NrTSingleton<NrGameDramaManager>.Instance.m_Sequence;

		// The loader makes the drama manager in its Start, a frame later; until then and until the
		// drama has loaded the loading screen stays.
		yield return true;

		while (!m_DataLoad.IsLoadCompleted() && m_DataLoad.m_GameState != eClientState.StageClear)
			yield return true;

		NrLoadPageScreen.IncreaseProgress(1f);

		TsLog.Log("------ StgCutScene._LoadCutScene() Done ({0})", m_DataLoad.m_Sequence);
	}
}
