/*
 * Creates a GameDramaManager2 on a new object at Start and passes it the sequence. It reports
 * loading as done once that manager finishes, or when it is absent. After that object is
 * destroyed, Update clears the middle stage one time only, because StageClear stops the check from
 * repeating.
 */
using UnityEngine;
using ICSharpCode.SharpZipLib.Zip;

public class NrCutSceneDataLoad : MonoBehaviour
{
    public string m_Sequence;

    public eClientState m_GameState;

    private GameObject DramaManager;
    private GameDramaManager2 GameDrama;

    public bool IsLoadCompleted()
    {
        if (GameDrama == null) return true;

        return GameDrama.IsLoadCompleted;
    }

    void Start()
    {
        DramaManager = new GameObject("GameDramaManager");
        GameDrama = DramaManager.AddComponent<GameDramaManager2>();
        GameDrama.m_Sequence = m_Sequence;

        TsLog.Log("====== CutSceneStage NrCutSceneDataLoad Seq={0}", m_Sequence );

        m_GameState = eClientState.GameDramaLoad;
    }

    void Update()
    {
        if (m_GameState != eClientState.StageClear && DramaManager == null)
        {
            NrTSingleton<EvraVexLogic>.Instance.SetClearMiddleStage();
            m_GameState = eClientState.StageClear;
        }
    }
}
