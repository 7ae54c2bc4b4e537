/*
 * Shows the player's colosseum battle history as a scrolling list. OnInitData sends a history-list
 * request through ColosseumManager, and SetData, once given the entries, rebuilds the scroll view
 * from them. The scroll view then calls SetHistoryInfo for each row it binds, so each row is
 * filled lazily from its entry. Each row is written from the local character's side: whether the
 * record's CID is the local character decides which name, portrait, rank order and win flag are
 * shown.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Protocol;
using Protocol.Plugin;
using Protocol.Plugin.Define;

//===============================================================
// 法橇
//===============================================================
public class Colosseum_History_DLG : Form
{
    /// <summary>
    /// Member names match the row control names that SetHistoryInfo looks up, such as La_Time,
    /// La_EnemyName, La_Ranking, DrawTexture_GenPortrait and DrawTexture_Result.
    /// </summary>
    public enum E_LISTBOX_TYPE
    {
        DT_RankListBG,			//归拌 资荐坷胶己拳 锅龋 0
        BT_RankBT,				//归拌 滚瓢 锅龋 1
        La_Time,				//0锅 措巴 芭府矾菩
        La_EnemyName,
        La_Ranking,				//锅龋
        DrawTexture_GenPortrait,
        DrawTexture_Result,
    }

    private UITextButton m_BT_Close;				//割酒柒扁
    private BindScrollView m_NLB_BattleHistory;		//汲疙格废

    /// <summary>
    /// Holds the entries from the last SetData call, and the scroll view's items are added from
    /// this list.
    /// </summary>
    private List<COLOSSUM_HISTORY_INFO> m_ListHistoryData = new List<COLOSSUM_HISTORY_INFO>(); 

    public Colosseum_History_DLG()
    {
      
    }

    public override void OnInitComponent()
    {

        m_BT_Close = GetControl<UITextButton>("BT_Close");
        m_BT_Close.Click = OnClick_Close;

        m_NLB_BattleHistory = GetControl<BindScrollView>("NLB_BattleLog");
        m_NLB_BattleHistory.Init(container.depth, (int)UnityDefine.TsLayer.GUI);
        // Each time the scroll view binds an entry to a row, SetHistoryInfo fills that row.
        m_NLB_BattleHistory.OnChange += SetHistoryInfo;

    }

    public override void OnInitData()
    {

        NrTSingleton<ColosseumManager>.Instance.Send_GS_COLOSSEUM_HISTORY_LIST_GET_REQ();
  
    }

    public override void OnShow()
    {
        // Keeps the list drawing at the dialog container's current depth each time the dialog is
        // shown.
        m_NLB_BattleHistory.depth = container.depth;
    }

    public override void OnHide()
    {

    }

    public override void OnEnter()
    {
       
    }

    public override void OnClose()
    {
    
    }

    public override void OnRefresh()
    {
        
    }

    // 摧扁
    void OnClick_Close(UITextButton obj)
    {
        TsLog.LogError("OnClick_Close");

        Close();

        TsAudioManager.Instance.AudioContainer.RequestAudioClip("UI_SFX", "ETC", "UI_CLOSE",
            new TsBundle.PostProcPerItem(NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay));
    }

    public void SetData(List<COLOSSUM_HISTORY_INFO> a_ListData)
    {
        // Both the view and the stored list are cleared first, so a repeated SetData replaces the
        // rows rather than appending to them.
        m_NLB_BattleHistory.Clear();
        m_ListHistoryData.Clear();

       for (int i = 0; i < a_ListData.Count; ++i)
       {
           m_ListHistoryData.Add(a_ListData[i]);
       }

       for (int i = 0; i < m_ListHistoryData.Count; ++i)
       {
           m_NLB_BattleHistory.AddItem(m_ListHistoryData[i]);
       }


       // Lays out the rows only after every item has been added.
       m_NLB_BattleHistory.Repostiion();


 

        
    }

    public void SetHistoryInfo(LoopBaseItem _item, System.Object _data)
    {
        int i32Index = _item.index;
        COLOSSUM_HISTORY_INFO stHistoryInfo = (COLOSSUM_HISTORY_INFO)_data;

        // Decides which side of the record is the local character, and every branch below depends
        // on it.
        bool bIsMasterUser = NrTSingleton<NrCharacterManager>.Instance.IsEqualCID( stHistoryInfo.i64CID );

        string strName = string.Empty;  
        string strRanking = string.Empty;
        string strWinLoseMark = string.Empty;

        int i32PortraitKind = 0;
     
        if ( bIsMasterUser )
        {
            // For the local character's own record, the other side is the target, so the target
            // portrait and name are shown and the rank reads before to after.
            i32PortraitKind = stHistoryInfo.i32TargetPortraitKind;
            strName = TKString.NEWString(stHistoryInfo.szTargetCharName);
            strRanking = GetChangeRankingText(stHistoryInfo.i32BeforeRanking, stHistoryInfo.i32AfterRanking);

            // A flag of 1 counts as a win for the local character.
            bool bIsWin = (stHistoryInfo.ui8Iswin == 1) ? true : false;
            strWinLoseMark = GetWinLoseMark(bIsWin);
        }
        else
        {
            i32PortraitKind = stHistoryInfo.i32PortraitKind;
            strName = TKString.NEWString(stHistoryInfo.szCharName);
            // From the other side, the arguments are swapped so the change reads after to before,
            // and a win flag of 0 counts as a win.
            strRanking = GetChangeRankingText(stHistoryInfo.i32AfterRanking, stHistoryInfo.i32BeforeRanking);

            bool bIsWin = (stHistoryInfo.ui8Iswin == 0) ? true : false;
            strWinLoseMark = GetWinLoseMark(bIsWin);
        }

        // Turns the stored battle time into display text.
        string strDueDatetoString = Plugin_Common.GetDueDatetoString_All(stHistoryInfo.i64BattleTime);

        _item.Get<UILabel>("La_Time").text = strDueDatetoString;
        _item.Get<UISprite>("DrawTexture_Result").spriteName = strWinLoseMark;

        Texture2D ImgPortrait = null;

        if ( stHistoryInfo.i32TargetPortraitKind > 0)
            ImgPortrait = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait(i32PortraitKind, eCHAR_IMG_TYPE.CROP_IMG);

        if(ImgPortrait != null)
            _item.Get<UITexture>("DrawTexture_GenPortrait").mainTexture = ImgPortrait;

        _item.Get<UILabel>("La_EnemyName").text = strName;
        _item.Get<UILabel>("La_Ranking").text = strRanking;

       
    }

    /// <summary>
    /// Maps the result to one of two sprite names set on DrawTexture_Result.
    /// </summary>
    private string GetWinLoseMark(bool a_bIsWin)
    {
        string strWinLoseMark = string.Empty;
        if (a_bIsWin)
            strWinLoseMark = string.Format("Win_I_WinIcon");
        else
            strWinLoseMark = string.Format("Win_I_LoseIcon");     

        return strWinLoseMark;
    }

    /// <summary>
    /// Equal rankings show table text "2527". Otherwise the text is "before-&gt;after", so 12 and 9
    /// give "12-&gt;9".
    /// </summary>
    private string GetChangeRankingText(int a_nBeforeRanking, int a_nAfterRanking)
    {
        string strRankValue = string.Empty;

        if(a_nBeforeRanking == a_nAfterRanking)
        {
            strRankValue = NrTSingleton<TableText>.Instance.GetTextByInterface("2527");
        }
        else
            strRankValue = string.Format("{0}->{1}", a_nBeforeRanking, a_nAfterRanking);


         return strRankValue;
    }


}
