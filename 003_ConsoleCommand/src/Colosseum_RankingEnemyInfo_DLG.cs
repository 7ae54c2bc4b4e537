/*
 * Shows a popup with the details of one ranked opponent: name, level, guild, ranking and rank
 * mark, total BP, win/loss record and up to five generals. OnInitComponent turns the background
 * sprite into a close button and builds five cGeneralInfo slots, so it must run before SetData,
 * which writes into those slots. SetData computes the derived values, such as the rank grade, the
 * guild text and the BP total, and then passes them to small setters that each fill one label or
 * texture. General slots are filled in list order, and any slot without an entry is reset and
 * hidden.
 */
using System.Collections.Generic;
using UnityEngine;
using Protocol;
using Protocol.Plugin;
using Protocol.Plugin.Define;

//===============================================================
// 法橇
//===============================================================
public class Colosseum_RankingEnemyInfo_DLG : Form
{
    private UILabel m_La_UserRanking;						//벰穹宮콘줬등
    private UILabel m_La_UserLevel;							//벰牀렷묑생
    private UILabel m_La_UserName;							//벰牀렷츰俚
    private UILabel m_La_WinLoseCount;						//頓궐碣토
    private UILabel m_La_GuildName;							//벰穹궐성츰俚
    private UILabel m_La_GeneralBP;

    private UITexture m_DT_RankMark;						//폭쿠헙轎
    private UISprite m_DT_BattleBRBG;						//휑퍅풀俚랗貢쭹	

    /// <summary>
    /// Five slots, one per general position, created in OnInitComponent and indexed 0 to 4 by
    /// SetData.
    /// </summary>
    public cGeneralInfo[] EnemyGeneralInfo = new cGeneralInfo[5];

    /// <summary>
    /// Holds the controls and stats of one general slot. The constructor finds the controls by
    /// index, so index 2 uses "La_MyGenName_2", "La_MyGenLevel_2", "DT_MyGen_2" and the stars
    /// "DT_MyGen_Star_2_0" through "DT_MyGen_Star_2_4".
    /// </summary>
    public class cGeneralInfo
    {
        public long GeneralID;
        public int GeneralKind;
        public int GeneralGrade;
        public int GeneralLevel;

        public UILabel La_GeneralName;
        public UILabel La_GeneralLevel;
        public UITexture DT_GeneralPot;
        public UISprite[] DT_GeneralStar = new UISprite[5];

        public cGeneralInfo(Colosseum_RankingEnemyInfo_DLG a_dlg, int index)
        {
            string strControlName = string.Empty;
            
            strControlName = string.Format("La_MyGenName_{0}", index);
            La_GeneralName = a_dlg.GetControl<UILabel>(strControlName);

            strControlName = string.Format("La_MyGenLevel_{0}", index);
            La_GeneralLevel = a_dlg.GetControl<UILabel>(strControlName);
            
            strControlName = string.Format("DT_MyGen_{0}", index);
            DT_GeneralPot = a_dlg.GetControl<UITexture>(strControlName);

            for (int i = 0; i < 5; ++i)
            {
                strControlName = string.Format("DT_MyGen_Star_{0}_{1}", index, i);
                DT_GeneralStar[i] = a_dlg.GetControl<UISprite>(strControlName);
            }
        }

        /// <summary>
        /// A null entry or one with a kind of 0 or less zeroes the slot's stats and hides all of
        /// its controls. Otherwise the slot is shown and its portrait, stars, name and level are
        /// set from the entry.
        /// </summary>
        public void SetEnemyInfo(COLOSSEUM_GENERAL_DETAIL_INFO a_DetailInfo)
        {
            if (a_DetailInfo == null || a_DetailInfo.i32GeneralKind <= 0)
            {
                InitInfo();
                SetVisibleInfo(false);
                return;
            }

            SetVisibleInfo(true);

            GeneralKind = a_DetailInfo.i32GeneralKind;
            GeneralGrade = a_DetailInfo.i32GeneralGrade;
            GeneralLevel = a_DetailInfo.i32GeneralLevel;

            SetGeneralPot(GeneralKind);
            SetGeneralGrade(GeneralGrade);
            SetGeneralName(GeneralKind);
            SetGeneralLevel(GeneralLevel);
        }



        public void SetGeneralPot(int GeneralKind)
        {
            DT_GeneralPot.mainTexture = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait(GeneralKind, eCHAR_IMG_TYPE.CROP_IMG);
        }

        public void SetGeneralGrade(int GeneralGrade)
        {
            // Each of the five star sprites gets its own key from the star position and the grade,
            // so the grade decides how the row of stars looks.
            for (int i = 0; i < 5; ++i)
            {
                DT_GeneralStar[i].spriteName = Common_General.GetGeneralStarKey(i, GeneralGrade);
            }
        }

        public void SetGeneralName(int GeneralKind)
        {
            La_GeneralName.text = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Char_Name(GeneralKind);
        }

        public void SetGeneralLevel(int GeneralLevel)
        {
            La_GeneralLevel.text = Plugin_Common.Get_Lv(GeneralLevel);
        }

        public void InitInfo()
        {
            GeneralID = 0;
            GeneralKind = 0;
            GeneralGrade = 0;
            GeneralLevel = 0;
        }

        public int GetGeneralKind()
        {
            return GeneralKind;
        }

        public long GetGeneralID()
        {
            return GeneralID;
        }

        /// <summary>
        /// Toggles the name, level, portrait and all five star objects together, so an empty slot
        /// leaves nothing visible.
        /// </summary>
        public void SetVisibleInfo(bool a_bIsShow)
        {
            La_GeneralName.gameObject.SetActive(a_bIsShow);
            La_GeneralLevel.gameObject.SetActive(a_bIsShow);
            DT_GeneralPot.gameObject.SetActive(a_bIsShow);

            for (int i = 0; i < 5; ++i)
            {
                DT_GeneralStar[i].gameObject.SetActive(a_bIsShow);
            }
        }
    }

    public Colosseum_RankingEnemyInfo_DLG()
    {
      
    }

    public override void OnInitComponent()
    {
        m_DT_BattleBRBG = GetControl<UISprite>("DT_BattleBRBG");
        // The sprite needs a collider before NGUI will deliver clicks to it, and the UIButton
        // added at runtime routes those clicks to OnClick_Close.
        NGUITools.AddWidgetCollider(m_DT_BattleBRBG.gameObject);
        UIButton btn = m_DT_BattleBRBG.gameObject.AddComponent<UIButton>();
        btn.onClick.Add(new EventDelegate(OnClick_Close));

        m_La_UserRanking = GetControl<UILabel>("La_UserRanking");
        m_La_UserLevel = GetControl<UILabel>("La_UserLevel");
        m_La_UserName = GetControl<UILabel>("La_UserName");
        m_La_WinLoseCount = GetControl<UILabel>("La_WinLoseCount");
        m_La_GuildName = GetControl<UILabel>("La_UserGuild");
        m_La_GeneralBP = GetControl<UILabel>("La_UserBP");
        
        m_DT_RankMark = GetControl<UITexture>("DT_BattleMark");

        // Creates the slots after the dialog's controls exist, because each slot looks up its
        // controls through GetControl on this dialog.
        for (int i = 0; i < 5; ++i)
        {
            EnemyGeneralInfo[i] = new cGeneralInfo(this, i);
        }
    }

    public override void OnInitData()
    {
       
    }

    public override void OnShow()
    {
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
    void OnClick_Close()
    {
        TsLog.LogError("OnClick_Close");

        Close();

        TsAudioManager.Instance.AudioContainer.RequestAudioClip("UI_SFX", "ETC", "UI_CLOSE",
            new TsBundle.PostProcPerItem(NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay));
    }

    public void SetData(COLOSSEUM_RANKING_ENEMY_DETAIL_INFO stEnemyDetailInfo, List<COLOSSEUM_GENERAL_DETAIL_INFO> listGeneralData)
    {
        int nRank = stEnemyDetailInfo.i32Ranking;
        // The rank grade depends on both the opponent's ranking and the total number of ranked
        // entries from ColosseumManager, and it selects the rank mark.
        int nRankGrade = NrTSingleton<NrTablePvpRanking>.Instance.GetRankGrade(nRank, NrTSingleton<ColosseumManager>.Instance.GetTotalRanking());
        string strName = TKString.NEWString(stEnemyDetailInfo.szCharName);
        string strGuildName = string.Empty;
        // Guild text is built only when the guild ID is positive. With a sub-name "ABC" and a name
        // "Lions", the label reads "[ABC] Lions", and without a guild the string stays empty so
        // SetGuildName shows its fallback text.
        if (stEnemyDetailInfo.i64GuildID > 0)
        {
            strGuildName = TKString.NEWString(stEnemyDetailInfo.szGuildName);

            string strGuildSubName = TKString.NEWString(stEnemyDetailInfo.strGuildSubName);
            if (strGuildSubName != string.Empty)
            {
                strGuildName = string.Format("[{0}] {1}", strGuildSubName, strGuildName);
            }
        }

        int nGeneralBP = 0;
        for (int i = 0; i < listGeneralData.Count; ++i)
        {
            // Entries past the fifth have no slot, so they are skipped and do not count toward the
            // BP total.
            if (i >= 5)
                continue;

            nGeneralBP += listGeneralData[i].i32GeneralBP;

            EnemyGeneralInfo[i].SetEnemyInfo(listGeneralData[i]);
        }

        // Hides the slots the list did not reach. With three entries, slots 3 and 4 are cleared,
        // and with five or more this loop does not run.
        for (int i = listGeneralData.Count; i < 5; ++i)
        {
            EnemyGeneralInfo[i].SetEnemyInfo(null);
        }

        SetName(strName);
        SetLevel(stEnemyDetailInfo.i32CharLevel);
        SetGuildName(strGuildName);
        SetRanking(nRank);
        SetRankMark(nRankGrade);
        SetGeneralBP(nGeneralBP);
        SetBattleCnt(stEnemyDetailInfo.i32WinCnt, stEnemyDetailInfo.i32StaticBattleCnt);
    }

    private void SetName(string a_strName)
    {
        m_La_UserName.text = a_strName;
    }

    private void SetLevel(int i32Level)
    {
        string strText = string.Empty;

        // Passes the template text followed by a key and value to ReplaceParam, which writes the
        // result into strText through ref.
        string strLv = NrTSingleton<TableText>.Instance.GetTextByInterface("155");
        var idArray = new string[] { strLv, "GLV", i32Level.ToString() };
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strText, idArray);
        m_La_UserLevel.text = strText;
    }

    private void SetGeneralBP(int i32GeneralBP)
    {
        // "n0" adds group separators and no decimals, so 12345 shows as "12,345" under a culture
        // that uses commas.
        m_La_GeneralBP.text = i32GeneralBP.ToString("n0");
    }

    private void SetGuildName(string a_strGuildName)
    {
        if (string.IsNullOrEmpty(a_strGuildName))
        {
            // An empty guild string shows table text "1478" instead.
            m_La_GuildName.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1478");
            return;
        }
        else
            m_La_GuildName.text = a_strGuildName;
    }

    private void SetRankMark(int i32RankingGrade)
    {
        string strKey = NrTSingleton<NrTablePvpRanking>.Instance.Get_RankMarkKey(i32RankingGrade);

        // The bundle path is "bundle/pvp/" plus the grade's mark key, followed by the platform
        // postfix and the asset extension.
        string path = string.Format("bundle/pvp/{0}", strKey);
        path = string.Format("{0}{1}{2}", path, TsPlatform.GetPlatformPostfix(), TsBundle.Option.extAsset);
        BundleLoadManager.Load(m_DT_RankMark, path, this);
    }

    private void SetRanking(int i32Ranking)
    {
        string strText = string.Empty;

        // A ranking of 0 or above 1000 shows table text "2084". A ranking such as 57 goes into
        // template "1933" under the "myrank" key.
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

        m_La_UserRanking.text = strText;
    }

    private void SetBattleCnt(int i32WinCnt, int i32StaticBattleCnt)
    {
        int i32WinPercent = 0;
        int i32LoseCnt = 0;

        // With no battles recorded, the rate and loss count stay 0, so the division is skipped.
        // For 7 wins in 10 battles, the rate is 70 and losses are 3, and integer truncation turns
        // 2 of 3 into 66.
        if (i32StaticBattleCnt > 0)
        {
            i32WinPercent = (int)((float)i32WinCnt / (float)i32StaticBattleCnt * 100);
            i32LoseCnt = i32StaticBattleCnt - i32WinCnt;
        }

        string strText = string.Empty;

        string strWinLose = NrTSingleton<TableText>.Instance.GetTextByInterface("2438");
        // The template is followed by three key and value pairs for wins, losses and rate.
        var idArray = new string[]{ strWinLose, 
            "WinCount", i32WinCnt.ToString(), 
            "LoseCount", i32LoseCnt.ToString(), 
            "WinRate", i32WinPercent.ToString() 
        };
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strText, idArray);
        m_La_WinLoseCount.text = strText;
    }
}
