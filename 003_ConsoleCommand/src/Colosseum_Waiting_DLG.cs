/*
 * Shows the player's colosseum ranking, rank mark and a countdown to the next opening.
 * OnInitComponent loads the background once, and OnShow fills the ranking, the mark and the first
 * countdown value. After that, Update refreshes only the countdown, at most once per GetCurTime
 * unit, using m_next_update_time. Once the remaining time reaches zero or less, the dialog calls
 * Close, and OnClose also closes the GAMBLE_COLOSSEUM_WAITING_DLG entry through UIMgr.
 */
using UnityEngine;
using Protocol;
using Protocol.Plugin;
using Protocol.Plugin.Define;

//===============================================================
// 法橇
//===============================================================
public class Colosseum_Waiting_DLG : Form , IUpdateable
{
    private UITextButton m_BT_Close;
    private UITexture m_DT_BG;                      //硅凯腮拜腮
    private UILabel m_La_Ranking;					//角力芭府
    private UILabel m_La_ResetTime;					//府悸矫埃 皋技瘤 (砍 0档 档理腮)
    private UITexture m_DT_RankMark;				//腮农付胶(噶)付农付胶 (碍)付农付胶
    /// <summary>
    /// The next time Update may refresh the countdown, measured on Plugin_Common.GetCurTime's
    /// scale. It starts at 0, so the first Update call refreshes at once.
    /// </summary>
    private long m_next_update_time;

    public Colosseum_Waiting_DLG()
    {
      
    }

    public override void OnInitComponent()
    {

        m_BT_Close = GetControl<UITextButton>("BT_Close");
        m_BT_Close.Click = OnClick_Close;

        m_DT_BG = GetControl<UITexture>("DrawTexture_BGIMG");
        // The background bundle path gets the platform postfix and the asset extension appended,
        // just like the rank mark paths.
        string path = "bundle/ui_image/storymode_bg_24";
        path = string.Format("{0}{1}{2}", path, TsPlatform.GetPlatformPostfix(), TsBundle.Option.extAsset);
        BundleLoadManager.Load(m_DT_BG, path, this);

        m_La_Ranking = GetControl<UILabel>("Label_MyRanking_2");
        m_La_ResetTime = GetControl<UILabel>("Label_ReSetTime");

        m_DT_RankMark = GetControl<UITexture>("DrawTexture_MyRankingMark");

    }

    public override void OnInitData()
    {
       
    }

    public override void OnShow()
    {
        Update_RankingInfo_UI();

        TsAudioManager.Container.RequestAudioClip("UI_SFX", "ETC", "UI_OPEN",
          new TsBundle.PostProcPerItem(NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay));
    }

    public override void OnHide()
    {

    }

    public override void OnEnter()
    {
       
    }

    public override void OnClose()
    {
        // Also asks UIMgr to close the dialog registered under this ID, so closing this dialog
        // takes that entry down with it.
        UIMgr.Instance.Close(G_ID.GAMBLE_COLOSSEUM_WAITING_DLG, string.Empty);
    }

    public override void OnRefresh()
    {
        
    }

    public void Update()
    {
        // Returns until the stored time is reached. The next line then moves it one unit ahead,
        // which limits refreshes to one per unit however often Update runs.
        if (m_next_update_time > Plugin_Common.GetCurTime())
            return;

        m_next_update_time = Plugin_Common.GetCurTime() + 1;
        //1檬俊 茄锅究 角青

        Update_NextOpenTime();
    }

    // 摧扁
    void OnClick_Close(UITextButton obj)
    {
        TsLog.LogError("OnClick_Close");

        Close();

        TsAudioManager.Instance.AudioContainer.RequestAudioClip("UI_SFX", "ETC", "UI_CLOSE",
            new TsBundle.PostProcPerItem(NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay));
    }

    private void Update_NextOpenTime()
    {
        // Remaining time is the next open time minus the current time. With an opening at 1000 and
        // a current time of 940, 60 is passed to ConvertTime.
        long i64NextOpenTime = NrTSingleton<ColosseumManager>.Instance.GetNextOpenTime() - Plugin_Common.GetCurTime();
        if (i64NextOpenTime <= 0)
            Close();

        string stringCoolTime = Plugin_Common.ConvertTime(i64NextOpenTime);
        m_La_ResetTime.text = stringCoolTime;
    }

    private void Update_RankingInfo_UI()
    {
        int i32Ranking = NrTSingleton<ColosseumManager>.Instance.GetRanking();
        // The grade comes from the ranking and the total ranked count, and SetRankMark uses it to
        // choose the mark bundle.
        int i32RankingGrade = NrTSingleton<NrTablePvpRanking>.Instance.GetRankGrade(i32Ranking, NrTSingleton<ColosseumManager>.Instance.GetTotalRanking());

        SetRankingText(i32Ranking);
        SetRankMark(i32RankingGrade);
        Update_NextOpenTime();
    }

    private void SetRankMark(int i32RankingGrade)
    {
        string strKey = NrTSingleton<NrTablePvpRanking>.Instance.Get_RankMarkKey(i32RankingGrade);

        string path = string.Format("bundle/pvp/{0}", strKey);
        path = string.Format("{0}{1}{2}", path, TsPlatform.GetPlatformPostfix(), TsBundle.Option.extAsset);
        BundleLoadManager.Load(m_DT_RankMark, path, this);
    }

    private void SetRankingText(int i32Ranking)
    {
        string strText = string.Empty;

        // Uses the same rule as the other colosseum dialogs: 0 or above 1000 shows text "2084",
        // and any other ranking is placed in template "1933".
        if (i32Ranking == 0 || i32Ranking > 1000)
        {
            strText = NrTSingleton<TableText>.Instance.GetTextByInterface("2084");
        }
        else
        {
            string strRank = NrTSingleton<TableText>.Instance.GetTextByInterface("1933");
            var idArray = new string[] { strRank, "myrank", i32Ranking.ToString() };
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strText, idArray);
        }

        m_La_Ranking.text = strText;
    }
}
