/*
 * Pre-downloads the asset bundles of game drama sequences in the background, one sequence at a
 * time. CheckSequenceInfo picks the first main-story quest group among the user's current quests.
 * If that group ID is not yet in m_LoadedQuestGroupID, it fills m_LoadSequence with the drama
 * names for the group's chapter and page and resets the index. Each sequence's bundle info arrives
 * in _OnCompleteBundleInfoDownload, which requests all of its bundle URLs with
 * _OnCompleteAssetDownload as the callback. That callback, or a bundle info that gave nothing to
 * request, calls NextSequenceDownLoad; it advances m_CurrentLoadSequenceIndex until the list runs
 * out and then calls LoadSequenceInfo.
 */
using System.Collections.Generic;
using TsBundle;
using Define = Protocol.Plugin.Define;

public class GameDramaBackgroundPreDownLoader : NrTSingleton<GameDramaBackgroundPreDownLoader>
{
    /// <summary>
    /// True only after a pre-download request has been issued for the current sequence;
    /// NextSequenceDownLoad and each bundle-info callback first reset it to false.
    /// </summary>
    private bool _LoadComplet = false;
    /// <summary>
    /// Position in m_LoadSequence; CheckSequenceInfo sets it to 0 and NextSequenceDownLoad
    /// increments it before reading the next name.
    /// </summary>
    private byte m_CurrentLoadSequenceIndex = 0;
    private string[] m_LoadSequence;

    /// <summary>
    /// Quest group IDs whose drama names were already taken into m_LoadSequence, so each group is
    /// queued at most once.
    /// </summary>
    private List<int> m_LoadedQuestGroupID = new List<int>();

    private GameDramaBackgroundPreDownLoader()
    {
    }

    /// <summary>
    /// Reports _LoadComplet, which is true while a sequence's bundle request is outstanding, not
    /// once the whole list has finished.
    /// </summary>
    public bool LoadCompleted
    {
        get
        {
            return _LoadComplet;
        }
    }

    public void Clear()
    {
    }

    public bool Initialize()
    {
        return true;
    }

    bool LoadSequence(string SequenceName)
    {
        return true;
    }

    void _OnCompleteBundleInfoDownload(IDownloadedItem wItem, object obj)
    {
        _LoadComplet = false;

        if (wItem != null)
        {
            SequenceBundleLoad2[] Bundles = null;

            // Bundle info comes either as readable text or, failing that, as the first serialized
            // string held by a TsGameDataAdapter on the main asset GameObject.
            if (wItem.canAccessString)
            {
                Bundles = SequenceLoader2.ParseBundleInfo(wItem.safeString);
            }
            else if (wItem.mainAsset != null)
            {
                UnityEngine.GameObject BundleText = wItem.mainAsset as UnityEngine.GameObject;

                TsGameDataAdapter GameDataAdapter = BundleText.GetComponent<TsGameDataAdapter>();
                TsGameData GameData = GameDataAdapter.GameData;
                Bundles = SequenceLoader2.ParseBundleInfo(GameData.serializeGameDatas[0]);

                // The main asset is marked for immediate unload once its text has been parsed.
                wItem.unloadImmediate = true;
            }
            else if (NrGlobalReference.Instance.IsEnableLog)
            {
                TsLog.LogError("NrTableBase.cs www request error!");
            }

            if ((Bundles != null) && (Bundles.Length > 0))
            {
                TsLog.Log(string.Format("[GameDrama Predown] Bundle : {0}", (string)obj));

                List<string> urlList = new List<string>();

                foreach (SequenceBundleLoad2 BundleInfo in Bundles)
                {
                    string url = BundleInfo.GetURL();
                    if (string.IsNullOrEmpty(url))
                        continue;

                    urlList.Add(url);
                }

                // The sequence name in obj is passed through so the completion callback can log
                // it.
                TsBundle.Helper.PreDownloadRequest(urlList, (TsBundle.PostProcPerList)_OnCompleteAssetDownload, obj);

                _LoadComplet = true;
            }
        }

        // When wItem was null or parsing gave no bundles, no request is pending, so the chain
        // moves straight to the next sequence.
        if (!_LoadComplet)
            NextSequenceDownLoad();
    }

    void _OnCompleteAssetDownload(List<WWWItem> wItems, object obj)
    {
        TsLog.Log(string.Format("[GameDrama Predown] Complete : {0}", (string)obj));

        NextSequenceDownLoad();
    }

    private void NextSequenceDownLoad()
    {
        _LoadComplet = false;

        m_CurrentLoadSequenceIndex++;

        // Example: with three names, after the sequence at index 0 the calls raise the index to 1
        // and 2 and load those; the call that reaches 3 logs the summary instead.
        if (m_LoadSequence.Length > m_CurrentLoadSequenceIndex)
        {
            TsLog.Log(string.Format("[GameDrama Predown] NextSequence : {0}", m_LoadSequence[m_CurrentLoadSequenceIndex]));

            LoadSequence(m_LoadSequence[m_CurrentLoadSequenceIndex]);
        }
        else
        {
            TsLog.Log("===========================");
            TsLog.Log("GameDrama PreDownLoad Completed");
            TsLog.Log("Down Load List : " + m_LoadSequence.Length.ToString());

            foreach (string DownLoadInfo in m_LoadSequence)
            {
                TsLog.Log("- " + DownLoadInfo);
            }

            TsLog.Log("===========================");

            LoadSequenceInfo(); //다음 대사 정보 불러옴
        }
    }

    public bool LoadSequenceInfo()
    {
        return true;
    }

    private bool CheckSequenceInfo()
    {
        //현재 퀘스트 정보를 얻어옵니다.
        USER_CURRENT_QUEST_INFO[] QuestInfos = NrTSingleton<NrQuestSystem>.Instance.GetUserCurrentQuestInfo();
        if (QuestInfos != null)
        {
            //메인 스토리를 얻어 옵니다.
            CQuestGroup kMainQuestGroup = _GetCurrentMainQuest(QuestInfos);
            if (kMainQuestGroup != null)
            {
                //이미 불러온 대사일 경우 넘어갑니다.
                if (m_LoadedQuestGroupID.Contains(kMainQuestGroup.GetGroupUnique()))
                    return false;

                //대사 이름을 얻어옵니다.
                m_LoadSequence = NrTSingleton<NrGameDramaManager>.Instance.GetGameDramaName(kMainQuestGroup.GetChapterUnique(), kMainQuestGroup.GetPageUnique());
                // m_LoadSequence keeps the new array even when it is empty, but the group is
                // recorded and true returned only when it has names.
                if (m_LoadSequence.Length > 0)
                {
                    m_CurrentLoadSequenceIndex = 0;

                    m_LoadedQuestGroupID.Add(kMainQuestGroup.GetGroupUnique());
                    return true;
                }

                return false;
            }
        }

        return false;
    }

    //메인 스토리를 얻어 옵니다.
    private CQuestGroup _GetCurrentMainQuest(USER_CURRENT_QUEST_INFO[] QuestInfos)
    {
        //퀘스트 정보가 없을 경우 넘어갑니다.
        if (QuestInfos == null)
            return null;

        // Returns the first quest group, in QuestInfos order, whose importance is MAIN; quests
        // with no group are skipped, and null comes back when none match.
        foreach (USER_CURRENT_QUEST_INFO CurrentQuestInfo in QuestInfos)
        {
            //퀘스트 그룹을 얻어 옵니다.
            CQuestGroup kQuestGroup = NrTSingleton<CQuestManager>.Instance.GetQuestGroupByQuestUnique(CurrentQuestInfo.strQuestUnique);
            if (kQuestGroup == null)
                continue;

            //메인 스토리 인지 확인 합니다.
            if (kQuestGroup.GetGroupImportant() == (int)Define . QUEST_GROUP_TYPE . MAIN )
            {//메인 스토리 라면 리턴
                return kQuestGroup;
            }
        }

        return null;
    }
}
