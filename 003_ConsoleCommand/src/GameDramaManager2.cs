/*
 * Drives one game drama playback from a scene object. Start configures audio downloading and
 * attaches a SequenceLoader2 whose sequence name comes from m_Sequence or, when that is empty,
 * from NrGameDramaManager. The loader reports back through three delegates: LoadCompleted opens
 * the skip form and the drama camera, LoadFail logs the failed bundles, and SequenceClose undoes
 * the audio and camera changes. Update feeds the load percentage to the loading screen until
 * PlayGameDrama is set, then destroys this object once the loader has gone.
 */
using System;
using UnityEngine;

using UnityForms;

using TsBundle;

public class GameDramaManager2 : MonoBehaviour
{
    public bool IsLoadCompleted { get; private set; }

    public string m_Sequence;
    SequenceLoader2 Loader;
    bool PlayGameDrama = false;

    void Start()
    {
        // Without the bundle URL table nothing is set up; Loader stays null, so Update does
        // nothing and the object stays in place.
        if(NrTSingleton<AssetBundleURLInfo>.Instance.IsLoad == false)
            return;

        IsLoadCompleted = false;

        // Only GAME_DRAMA audio keeps downloading during the drama; SequenceClose re-enables the
        // rest.
        TsAudio.SetDisableDownloadAllAudio(true);
        TsAudio.SetDisableDownloadAudio(EAudioType.GAME_DRAMA, false);
        TsAudio.UseReservePlay = false;

        Loader = this.gameObject.AddComponent<SequenceLoader2>();

        if (string.IsNullOrEmpty(m_Sequence))
        {
            Loader.m_SequenceName = NrTSingleton<NrGameDramaManager>.Instance.m_Sequence;
        }
        else
        {
            Loader.m_SequenceName = m_Sequence;
        }

        Loader.Completed = LoadCompleted;
        Loader.Fail = LoadFail;
        Loader.Close = SequenceClose;
    }

    private void LoadCompleted()
    {
        // Reuses a GameDramaGUICamera if one exists, otherwise adds it to the GUICamera object;
        // with neither present the drama runs without one.
        GameDramaGUICamera GameDramaCamera = FindObjectOfType(typeof(GameDramaGUICamera)) as GameDramaGUICamera;

        if (GameDramaCamera == null)
        {
            GUICamera pGUICamera = FindObjectOfType(typeof(GUICamera)) as GUICamera;
            if (pGUICamera != null)
            {
                GameDramaCamera = pGUICamera.gameObject.AddComponent<GameDramaGUICamera>();
            }
        }

        NrTSingleton<FormsManager>.Instance.LoadForm(G_ID.GAMEDRAMA_SKIP);
        PlayGameDrama = true;
        IsLoadCompleted = true;

        NrLoadPageScreen.ShowHideLoadingImg(false);
    }

    private void LoadFail()
    {
        if (Loader.m_ErrorBundleList != null)
        {
			// Debug mode is forced on so the error lines are recorded, then put back to its
			// previous value.
			bool CacheLog = NrTSingleton<NrLogSystem>.Instance.GetDebugMode();
			NrTSingleton<NrLogSystem>.Instance.SetDebugMode ( true );
            string Error = string.Empty;
            Error = string.Format("GameDrama Error\r\n[Sequence] : {0}\r\n", Loader.m_SequenceName);
            Error += string.Format("=========================================================\r\n");
            NrTSingleton<NrLogSystem>.Instance.AddString(string.Format("[GameDrama Bundle Error] : {0}", Loader.m_SequenceName), true);
            foreach (GameDramaErrorBundle2 Bundle in Loader.m_ErrorBundleList)
            {
                NrTSingleton<NrLogSystem>.Instance.AddString(string.Format("Bundle : {0}", Bundle.m_BundleName), true);
                Error += string.Format("[Bundle] : {0}\r\n{1}\r\n", Bundle.m_BundleName, Bundle.m_AssetPath);
            }
            Error += string.Format("=========================================================\r\n");
            Debug.LogWarning(Error);
            NrTSingleton<NrLogSystem>.Instance.SetDebugMode(CacheLog);

            Teldetec.Console.Print ( Error );
        }

        // Marking the drama as playing even on failure stops the progress updates and lets Update
        // destroy this object once the loader is gone.
        PlayGameDrama = true;
    }

    private void SequenceClose()
    {
        NrTSingleton<FormsManager>.Instance.CloseForm(G_ID.GAMEDRAMA_SKIP);

        GameDramaGUICamera kGameDramaCamera = FindObjectOfType(typeof(GameDramaGUICamera)) as GameDramaGUICamera;
        if (kGameDramaCamera != null)
        {
            // The camera is restored before its component is destroyed.
            kGameDramaCamera.Recevory();
            Destroy(kGameDramaCamera);
        }

        TsAudio.SetDisableDownloadAllAudio(false);
        NrTSingleton<NrQuestSystem>.Instance.EventDramaOff = true;

        if (NrTSingleton<NrQuestSystem>.Instance.m_bIsProlog)
        {
            NrTSingleton<EvraVexLogic>.Instance.SetReadyResponse(false);
        }
    }

    void Update()
    {
        if (!PlayGameDrama)
        {
            if (Loader != null)
            {
                // Scales m_LoadPercent by 0.01 for the progress bar, for example 45 becomes 0.45.
                float LoadPercent = Loader.m_LoadPercent * 0.01f;

                NrLoadPageScreen.SetLogicProgress(LoadPercent);
            }
        }
        else if (PlayGameDrama && Loader == null)
        {
            // Loader reads as null once its component has been destroyed, since Unity compares
            // destroyed objects equal to null, and only then is this object removed.
            Destroy(this.gameObject);
        }
    }
}
