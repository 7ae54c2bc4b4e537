/*
 * Restores the game once a movie has finished: StopMovie reports the viewing, unmutes audio, and
 * brings back the frame rate, main camera and hidden scene root. It then either rebuilds the quest
 * NPC talk dialog with its sub NPCs or shows every form, and finally destroys the audio, trigger
 * and its own objects. StopMovie only reads the cached fields _MainCamera, _OldFPS, _SceneRoot,
 * ReverbZone and Audio; nothing here assigns them. OnDestroy then frees unused assets and asks for
 * a garbage collection.
 */
using System.Collections;
using UnityEngine;
using UnityForms;

public class MoviePlay : MonoBehaviour
{
    public string FileName = string.Empty;
    public bool StreamingPlay = true;

    public EventTrigger Trigger;

    Camera _MainCamera;		            // Player가 진행 했던 씬의 메인 카메라
    int _OldFPS;				        // 이전 FPS 값

    GameObject _SceneRoot;		        // 잠시 숨겨 놨던 씬의 메인 루트(숨길거만 실질적인 Active 조정하고 캐싱)

    AudioReverbZone ReverbZone;
    AudioSource Audio;
    public bool StartPlay = false;
    float _StartTime = 0.0f;            // 무비 PLay 시작시간 (초)

    /// <summary>
    /// Uses real time since startup, so Time.timeScale does not affect it; for example a start of
    /// 10.0 s read at 12.5 s gives 2.5 s.
    /// </summary>
    public float PlayTime
    {
        get { return (Time.realtimeSinceStartup - _StartTime); }
    }

    IEnumerator Start()
    {
        // Waits one frame and ends; no setup happens here.
        yield return true;
    }

	/// <summary>
	/// Runs as a coroutine so it can wait across frames while the sub NPC is being built.
	/// </summary>
	IEnumerator StopMovie()
	{
        //재생했다는 사실 보고
        NrTSingleton<NrGameDramaManager>.Instance.WatchedGameDrama();

        //캐릭터 다시 보이기
        NrTSingleton<NrCharacterManager>.Instance.ShowHideAll(true);

        //전역 사운드 설정 
        TsAudio.SetMuteAllAudio(false);
        // The mute flag is cleared first so that the refresh applies the unmuted state to every
        // source.
        TsAudio.RefreshAllMuteAudio();

        // Puts back the frame rate saved in _OldFPS.
        Application.targetFrameRate = _OldFPS;
        if (_MainCamera != null)
        {
            _MainCamera.enabled = true;
        }

        if (_SceneRoot != null)
        {
            _SceneRoot.SetActive(true);
        }

        if (NrTSingleton<NrQuestSystem>.Instance.IsShowNPCDialog)
        {
            NrQuestDlgCurrentInfo tempQuestDlgInfo = NrTSingleton<NrQuestSystem>.Instance.GetTempInfo();
            QUEST_NPC_POS_INFO kQuestNPCPosInfo = NrTSingleton<NrBaseTableManager>.Instance.GetQuestNPCPosInfo(tempQuestDlgInfo.strDlgIndex);

            if (kQuestNPCPosInfo != null)
            {
                NrCharBase kMainNpc = NrTSingleton<NrCharacterManager>.Instance.GetCharByCharUnique(tempQuestDlgInfo.i16CharUnique);
                // Falls back to the character with ID 1 when the quest's character unique is not
                // found.
                if (kMainNpc == null)
                    kMainNpc = NrTSingleton<NrCharacterManager>.Instance.GetChar(1);

                // Reuses an existing holder object; a new one is registered with the scene
                // switcher as a Field object so it goes away with that scene.
                GameObject kMakeSubNpcObj = GameObject.Find("goMakeSubChar");
                if (kMakeSubNpcObj == null)
                {
                    kMakeSubNpcObj = new GameObject("goMakeSubChar");
                    TsSceneSwitcher.Instance.Collect(TsSceneSwitcher.ESceneType.Field, kMakeSubNpcObj);
                }
                // AddComponent runs on every call, so repeated runs stack more MakeSubNPC
                // components on the same holder.
                MakeSubNPC cmMakeSubNPC = kMakeSubNpcObj.AddComponent<MakeSubNPC>();
                if (cmMakeSubNPC.SetMakeChar(kMainNpc, kQuestNPCPosInfo.CHAR_CODE, null))
                {
                    cmMakeSubNPC.MakeChar();
                    // Yields one frame per pass until the sub NPC reports it is built.
                    while (cmMakeSubNPC.MakeComplete == false)
                        yield return true;
                }

                CQuest pQuest = NrTSingleton<CQuestManager>.Instance.GetQuestByQuestUnique(tempQuestDlgInfo.state.kQuest.GetQuestUnique());
                if (pQuest != null)
                {
                    CHARKIND_INFO CharKindInfo = NrTSingleton<NrCharKindInfoManager>.Instance.GetCHARKIND_INFO(pQuest.GetQuestNpcCharKind());
                    if (CharKindInfo != null)
                    {
                        // NrQuestSystem::UpdateQuestTargetCharByMessage에서 msg 통해서 만들어지는  QUEST_DlG_INFO를 적용해주기 위해 NpcTalkUI_DLG dlg 활성화를 이곳으로 옮김.
                        NpcTalkUI_DLG npcTalkUI_Dlg = (NpcTalkUI_DLG)NrTSingleton<FormsManager>.Instance.LoadForm(G_ID.NPCTALK_DLG);
                        // The MakeSubNPC component is handed over even when SetMakeChar returned
                        // false.
                        npcTalkUI_Dlg.SubNPCList = cmMakeSubNPC;

                        NrTSingleton<NrQuestSystem>.Instance.ShowQuestDlg();
                    }
                }

            }
        }
        else
        {
            // When no NPC dialog was pending, every form hidden for the movie is shown again.
            NrTSingleton<FormsManager>.Instance.ShowAll();
        }

        NrTSingleton<FormsManager>.Instance.CloseForm((int)G_ID.GAME_PAUSE_DLG);
        NrTSingleton<FormsManager>.Instance.CloseForm((int)G_ID.GAME_COMMUNITY_DLG);
        EventTriggerDungeonManager.Instance.SetTriggerActive(true);

        if (ReverbZone != null)
        {
            ReverbZone.enabled = true;
        }
        // Destroys itself last; OnDestroy then runs its cleanup.
        Destroy(Audio.gameObject);
        Destroy(Trigger.gameObject);
   		Destroy( gameObject );
		yield return true;
	}

    private void Update()
    {
    }

    public void Stop()
    {
    }

    void OnDestroy()
    {
        Resources.UnloadUnusedAssets();
        NrTSingleton<NrMainSystem>.Instance.GarbageCollection();
    }
}
