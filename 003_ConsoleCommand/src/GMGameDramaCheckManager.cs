/*
 * A component that loads every game-drama sequence named by NrGameDramaManager, one at a time
 * through SequenceLoader2, and logs progress and failures. Start turns on debug logging and
 * remembers whether it was already on. It then destroys the object if there are no names. Update
 * adds a new loader only when none is held and moves LoadIndx forward; once the list is used up,
 * it restores the old debug mode and destroys the object. Each loader reports back through
 * LoadComplete or LoadingSystemLog.
 */
using UnityEngine;
using System;

[Serializable]
public class GMGameDramaCheck
{
    public bool m_Check = false;
    public string m_Sequence = string.Empty;
}

public class GMGameDramaCheckManager : MonoBehaviour
{
    /// <summary>
    /// Update starts the next sequence only while this is null.
    /// </summary>
    private SequenceLoader2 Loader;
    /// <summary>
    /// Index of the next name to try; it also advances past null entries, which are skipped without
    /// a loader.
    /// </summary>
    public int LoadIndx = 0;
    public string[] CheckSequnce;
    protected bool bOldDebugMode;

    void Start()
    {
        bOldDebugMode = NrTSingleton<NrLogSystem>.Instance.GetDebugMode();
        if (bOldDebugMode == false)
        {
            NrTSingleton<NrLogSystem>.Instance.SetDebugMode(true);
        }
        NrTSingleton<NrLogSystem>.Instance.AddString("GMGameDramaCheckManager Start");
        CheckSequnce = NrTSingleton<NrGameDramaManager>.Instance.GetGameDramaName();

        if (CheckSequnce == null || CheckSequnce.Length <= 0)
        {
            GameObject.Destroy(gameObject);
            return;
        }
    }

    void Update()
    {
        if (Loader == null)
        {
            if (CheckSequnce.Length > LoadIndx)
            {
                string SequenceName = CheckSequnce[LoadIndx];
                if (SequenceName != null)
                {
                    NrTSingleton<NrLogSystem>.Instance.AddString("GMGameDramaCheckManager NextSequence :" + SequenceName);
                    Loader = gameObject.AddComponent<SequenceLoader2>();
                    Loader.m_SequenceName = SequenceName;
                    Loader.Complete = LoadComplete;
                    Loader.Fail = LoadingSystemLog;

                    LoadIndx++;
                }
                else
                {
                    LoadIndx++;
                }
            }
            else
            {
                NrTSingleton<NrLogSystem>.Instance.AddString("GMGameDramaCheckManager END");
                // Debug mode is written back only if it differs from the value saved in Start.
                if (bOldDebugMode != NrTSingleton<NrLogSystem>.Instance.GetDebugMode())
                {
                    NrTSingleton<NrLogSystem>.Instance.SetDebugMode(bOldDebugMode);
                }
                GameObject.Destroy(gameObject);
            }
        }
    }

    void LoadComplete()
    {
        Loader.ClearSequence();
    }

    /// <summary>
    /// Failure handler: logs the sequence name, then the asset path of each error bundle the loader
    /// recorded.
    /// </summary>
    void LoadingSystemLog()
    {
        string SequenceName = Loader.m_SequenceName;
        string sLog = "SequenceName - " + SequenceName;
        NrTSingleton<NrLogSystem>.Instance.AddString(sLog);

        if (Loader.m_ErrorBundleList != null)
        {
            foreach (GameDramaErrorBundle2 error in Loader.m_ErrorBundleList)
            {
                sLog = string.Format("URL : {0}", error.m_AssetPath);
                NrTSingleton<NrLogSystem>.Instance.AddString(sLog);
            }
        }
    }
}
