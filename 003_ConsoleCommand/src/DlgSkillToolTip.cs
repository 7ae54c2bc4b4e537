using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine;
using Protocol.Plugin.Define;

/// <summary>
/// Tooltip for one skill in the skill tree. It edits only the temporary skill levels and temporary
/// point pool, so changes stay pending until the tree dialog confirms them.
/// </summary>
public class DlgSkillToolTip : Form
{
    #region var

    private UILabel m_La_Skillexplain;

    private UISprite m_DT_Skillicon;
    private UISprite m_DT_Tier;
    private UISprite m_DT_ResourceIcon;

    private UILabel m_La_Level;
    private UISlider m_PB_SkillProgress;
    private UILabel m_La_SkillProgress;
    private UISprite m_DT_Skillprogress;

    private UITextButton m_BT_UseAllPoint;
    private UITextButton m_BT_SkillBefore;
    private UITextButton m_BT_SkillAfter;

    private UILabel m_La_SkillName;
    private UILabel m_La_SkillLearn;

    private int m_i32SkillKind = 0;

    private System.Text.StringBuilder m_sbTemp = new System.Text.StringBuilder();

    private string m_strFormat = string.Empty;
    private string m_strContents = string.Empty;

    #endregion

    /// <summary>
    /// Key is the kind of a condition skill that is not yet at max level, and the value is its
    /// SKILL_GRADE_DETAIL. It is a sorted map so duplicate condition kinds collapse to one entry.
    /// CheckGoonzuSkill refills it on every call.
    /// </summary>
    private System.Collections.Generic.SortedDictionary< int, int > m_listErrorSkillKind = new System.Collections.Generic.SortedDictionary< int, int >();

    #region System / callback

    public override void OnInitComponent()
    {
        container.isFormBg = false;

        UISprite tooltip_BG = GetControl< UISprite >( "DT_Skilltooltip_BG" );

        // The background gets a collider and a button so that tapping anywhere on it closes the
        // tooltip.
        NGUITools.AddWidgetCollider( tooltip_BG.gameObject );

        UITextButton button = tooltip_BG.gameObject.AddComponent< UITextButton >();
        button.tweenTarget = tooltip_BG.gameObject;

        button.onClick.Add( new EventDelegate( () =>
        {
            Close();
        } ) );


        m_La_Skillexplain = GetControl< UILabel >( "La_Skillexplain" );

        m_DT_Skillicon = GetControl< UISprite >( "DT_Skillicon" );
        m_DT_Tier = GetControl< UISprite >( "DT_Tier" );
        m_DT_ResourceIcon = GetControl< UISprite >( "DT_Resourceicon" );

        m_La_Level = GetControl< UILabel >( "La_Level" );

        m_PB_SkillProgress = GetControl< UISlider >( "PB_Skillprogress" );
        m_La_SkillProgress = GetControl< UILabel >( "La_Skillprogress" );
        m_DT_Skillprogress = GetControl< UISprite >( "DT_Skillprogress" );

        m_BT_UseAllPoint = GetControl< UITextButton >( "BT_Useallpoint" );
        m_BT_UseAllPoint.Click = OnClickUseAllPoint;

        m_BT_SkillBefore = GetControl< UITextButton >( "BT_Skillbefore" );
        m_BT_SkillBefore.Click = OnClickSkillBefore;

        m_BT_SkillAfter = GetControl< UITextButton >( "BT_Skillafter" );
        m_BT_SkillAfter.Click = OnClickSkillAfter;

        m_La_SkillName = GetControl< UILabel >( "La_SkillName" );
        m_La_SkillLearn = GetControl< UILabel >( "La_SkillLearn" );
    }
    public override void OnInitData(){}
    public override void OnShow(){}
    public override void OnHide(){}
    public override void OnEnter() { }
    public override void OnClose() { }

    public override void OnRefresh()
    {}

    #endregion

    #region public logic
    /// <summary>
    /// Stores the skill kind and redraws the tooltip at once. Every button handler reads this kind,
    /// so it must be set before the dialog is used.
    /// </summary>
    public void SetData(int i32SkillKInd)
    {
        m_i32SkillKind = i32SkillKInd;
        UpdateData();
    }
    #endregion

    #region internal func

    /// <summary>
    /// Redraws the whole tooltip from the skill table and the player's temporary skill state. It
    /// returns early, leaving the old content in place, if the skill, the character, the level-1
    /// detail or its buff data is missing.
    /// </summary>
    private void UpdateData()
    {
        GOONZU_SKILL_KIND goonzuSkillInfo = NrTSingleton<NrGoonzuSkillManager>.Instance.Get(m_i32SkillKind);
        if (goonzuSkillInfo == null)
            return;

        NrMyCharInfo charInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;

        if (charInfo == null)
            return;

        m_DT_Skillicon.spriteName = goonzuSkillInfo.ICON_PATH;

        GoonzuSkill skillInfo = charInfo.GetGoonzuSkillTemp( m_i32SkillKind );
        if ( skillInfo != null )
        {
            if ( 0 < skillInfo.GetLevel() )
            {
                m_DT_Skillicon.color = Color.white;
            }
            else
            {
                m_DT_Skillicon.color = Color.white;
            }
            m_La_Level.text = skillInfo.GetLevel().ToString();

            m_sbTemp.Length = 0;
            m_sbTemp.AppendFormat("{0}{1}/{2}", skillInfo.GetColorString(), skillInfo.GetLevel(), goonzuSkillInfo.SKILL_MAX_POINT );
            m_La_SkillLearn.text = m_sbTemp.ToString();
        }
        else
        {
            m_La_Level.text = "0";

            m_sbTemp.Length = 0;
            m_sbTemp.AppendFormat("[7F7F7F]0/{0}", goonzuSkillInfo.SKILL_MAX_POINT );
            m_La_SkillLearn.text = m_sbTemp.ToString();
        }

        // A skill the player has never learned counts as level 0.
        int pSkillLevel = ( skillInfo != null ) ? skillInfo.GetLevel() : 0;

        m_DT_Tier.spriteName = goonzuSkillInfo.TIER;
        if ( 0 < pSkillLevel )
        {
            m_DT_Tier.color = Color.white;
        }
        else
        {
            m_DT_Tier.color = Color.white;
        }
        
        m_DT_ResourceIcon.spriteName = goonzuSkillInfo.RESOURCE_ICON;
        if ( 0 < pSkillLevel )
        {
            m_DT_ResourceIcon.color = Color.white;
        }
        else
        {
            m_DT_ResourceIcon.color = Color.white;
        }

        // The next point is capped at the maximum. Example: max 5, level 5 gives next 5 and
        // pIsMaxPoint true, so only the "current value" text is shown.
        int pNowPoint = pSkillLevel;
        int pNextPoint = pSkillLevel + 1;
        bool pIsMaxPoint = false;
        if (goonzuSkillInfo.SKILL_MAX_POINT < pNextPoint)
        {
            pNextPoint = goonzuSkillInfo.SKILL_MAX_POINT;
            pIsMaxPoint = true;
        }

        BUFF_DETAIL pDetailInfoNow = null;
        GOONZU_SKILL_DETAIL pDetailNow = NrTSingleton<NrGoonzuSkillManager>.Instance.GetDetailInfo(goonzuSkillInfo.SKILL_KIND, pNowPoint);
        if (null != pDetailNow)
            pDetailInfoNow = NrTSingleton<TableBuff_Manager>.Instance.GetDetailData(pDetailNow.BUFF_KIND);

        BUFF_DETAIL pDetailInfoNext = null;
        GOONZU_SKILL_DETAIL pDetailNext = NrTSingleton<NrGoonzuSkillManager>.Instance.GetDetailInfo(goonzuSkillInfo.SKILL_KIND, pNextPoint);
        if ( null != pDetailNext )
            pDetailInfoNext = NrTSingleton<TableBuff_Manager>.Instance.GetDetailData(pDetailNext.BUFF_KIND);

        // The level-1 detail decides the display kind for every level, so all levels of a skill
        // are assumed to share one buff function.
        BUFF_KIND pBuffkind = null;
        GOONZU_SKILL_DETAIL pDetail = NrTSingleton<NrGoonzuSkillManager>.Instance.GetDetailInfo(goonzuSkillInfo.SKILL_KIND, 1);
        if( null != pDetail )
        {
            pBuffkind = NrTSingleton<TableBuff_Manager>.Instance.GetBuffData(pDetail.BUFF_FUNCTION);
            if (null == pBuffkind)
                return;
        }
        else
        {
            return;
        }

        string pFormat = string.Empty;

        int pValueNow = 0;
        int pValueNext = 0;
        string pStrValue = string.Empty;
        // Integer points are cast to float before dividing. Example: 3 of 5 gives 0.6, where
        // integer division would give 0. A SKILL_MAX_POINT of 0 would divide by zero.
        float pPercent = (float)pNowPoint / (float)goonzuSkillInfo.SKILL_MAX_POINT;
        m_PB_SkillProgress.value = pPercent;

        // IsPercent 0 shows PARAM1 divided by 100 as whole numbers, 1 shows PARAM1 with digit
        // grouping, and 2 hides the text and keeps only the bar. Any other value leaves the
        // widgets as they were last set.
        if (0 == pBuffkind.IsPercent)
        {
            m_PB_SkillProgress.gameObject.SetActive(true);
            m_La_SkillProgress.gameObject.SetActive(true);
            m_DT_Skillprogress.gameObject.SetActive(true);

            if (false == pIsMaxPoint)
            {
                pFormat = NrTSingleton<TableText>.Instance.GetTextByInterface("999");
                if (null != pDetailInfoNow)
                    pValueNow = (int)(pDetailInfoNow.PARAM1 / 100);

                if (null != pDetailInfoNext)
                    pValueNext = (int)(pDetailInfoNext.PARAM1 / 100);

                NrTSingleton<CTextParser>.Instance.ReplaceParam(ref pStrValue, pFormat, "num1", pValueNow, "num2", pValueNext);
                m_La_SkillProgress.text = pStrValue;
            }
            else
            {
                pFormat = NrTSingleton<TableText>.Instance.GetTextByInterface("809");
                if (null != pDetailInfoNow)
                    pValueNow = (int)(pDetailInfoNow.PARAM1 / 100);

                NrTSingleton<CTextParser>.Instance.ReplaceParam(ref pStrValue, pFormat, "num", pValueNow);
                m_La_SkillProgress.text = pStrValue;
            }
        }
        else if( 1 == pBuffkind.IsPercent )
        {
            m_PB_SkillProgress.gameObject.SetActive(true);
            m_La_SkillProgress.gameObject.SetActive(true);
            m_DT_Skillprogress.gameObject.SetActive(true);

            if (false == pIsMaxPoint)
            {
                pFormat = NrTSingleton<TableText>.Instance.GetTextByInterface("998");
                if (null != pDetailInfoNow)
                    pValueNow = (int)pDetailInfoNow.PARAM1;

                if (null != pDetailInfoNext)
                    pValueNext = (int)pDetailInfoNext.PARAM1;

                NrTSingleton<CTextParser>.Instance.ReplaceParam(ref pStrValue, pFormat, "num1", pValueNow.ToString("N0"), "num2", pValueNext.ToString("N0"));
                m_La_SkillProgress.text = pStrValue;
            }
            else
            {
                pFormat = NrTSingleton<TableText>.Instance.GetTextByInterface("810");
                if (null != pDetailInfoNow)
                    pValueNow = (int)pDetailInfoNow.PARAM1;

                NrTSingleton<CTextParser>.Instance.ReplaceParam(ref pStrValue, pFormat, "num", pValueNow.ToString("N0"));
                m_La_SkillProgress.text = pStrValue;
            }
        }
        else if(2 == pBuffkind.IsPercent)
        {
            m_La_SkillProgress.gameObject.SetActive(false);
            m_PB_SkillProgress.gameObject.SetActive(true);
            m_DT_Skillprogress.gameObject.SetActive(true);
        }


        m_La_SkillName.text = NrTSingleton<TableText>.Instance.GetText(goonzuSkillInfo.LANG_TYPE, goonzuSkillInfo.LANG_IDX );


        // A passive skill (SKILL_ACTIVE 0) shows its fixed explain text. An active skill builds
        // its text from the detail at the current level.
        if (0 == goonzuSkillInfo.SKILL_ACTIVE)
        {
            m_La_Skillexplain.text = NrTSingleton<TableText>.Instance.GetText(goonzuSkillInfo.LANG_TYPE_EXPLAIN, goonzuSkillInfo.LANG_IDX_EXPLAIN);
        }
        else
        {
            m_strFormat = string.Empty;
            m_strContents = string.Empty;

            BUFF_DETAIL pDefaultBuff = null;
            GOONZU_SKILL_DETAIL pGoonzuDetail = NrTSingleton<NrGoonzuSkillManager>.Instance.GetDetailInfo(goonzuSkillInfo.SKILL_KIND, pSkillLevel);
            // At level 0 there may be no detail, so the level-1 detail is used instead and the
            // tooltip previews the first level.
            if( null == pGoonzuDetail )
                pGoonzuDetail = NrTSingleton<NrGoonzuSkillManager>.Instance.GetDetailInfo(goonzuSkillInfo.SKILL_KIND, 1 );

            

            pDefaultBuff = NrTSingleton<TableBuff_Manager>.Instance.GetDetailData(pGoonzuDetail.BUFF_KIND);
            if (null != pDefaultBuff)
            {
                // Each buff function value picks its own tooltip template and parameters. A
                // function not listed here leaves the explain text empty.
                if (17000 == pGoonzuDetail.BUFF_FUNCTION)
                {
                    m_strFormat = NrTSingleton<TableText>.Instance.GetTextByToolTip("1100004");
                    NrTSingleton<CTextParser>.Instance.ReplaceParam(ref m_strContents, m_strFormat, "TIME", pDefaultBuff.PARAM1, "COOLTIME", Plugin_Common.TimeToText_Normal((long)pGoonzuDetail.COOLTIME), "NUM1", goonzuSkillInfo.GOONZU_LEVEL_LIMIT);
                }
                else if (17200 == pGoonzuDetail.BUFF_FUNCTION)
                {
                    m_strFormat = NrTSingleton<TableText>.Instance.GetTextByToolTip("1100016");
                    // This template scales PARAM1 by 0.01. Example: 1500 shows as 15. The time
                    // comes from PARAM[0], not from the buff.
                    NrTSingleton<CTextParser>.Instance.ReplaceParam(ref m_strContents, m_strFormat, "TIME", Plugin_Common.TimeToText_Normal((long)pGoonzuDetail.PARAM[0]),
                        "NUM", ((float)pDefaultBuff.PARAM1 * 0.01f), "COOLTIME", Plugin_Common.TimeToText_Simple((long)pGoonzuDetail.COOLTIME), "NUM1", goonzuSkillInfo.GOONZU_LEVEL_LIMIT);
                }
                else if (32800 == pGoonzuDetail.BUFF_FUNCTION)
                {
                    m_strFormat = NrTSingleton<TableText>.Instance.GetTextByToolTip("1100030");
                    NrTSingleton<CTextParser>.Instance.ReplaceParam(ref m_strContents, m_strFormat, "NUM", ((float)pDefaultBuff.PARAM1 * 0.01f), "COOLTIME", Plugin_Common.TimeToText_Normal((long)pGoonzuDetail.COOLTIME), "NUM1", goonzuSkillInfo.GOONZU_LEVEL_LIMIT);
                }
                else if (17400 == pGoonzuDetail.BUFF_FUNCTION)
                {
                    m_strFormat = NrTSingleton<TableText>.Instance.GetTextByToolTip("1100103");
                    NrTSingleton<CTextParser>.Instance.ReplaceParam(ref m_strContents, m_strFormat, "NUM", pDefaultBuff.PARAM1, "COOLTIME", Plugin_Common.TimeToText_Normal((long)pGoonzuDetail.COOLTIME), "NUM1", goonzuSkillInfo.GOONZU_LEVEL_LIMIT);
                }
                else if (20400 == pGoonzuDetail.BUFF_FUNCTION)
                {
                    m_strFormat = NrTSingleton<TableText>.Instance.GetTextByToolTip("1100114");
                    NrTSingleton<CTextParser>.Instance.ReplaceParam(ref m_strContents, m_strFormat, "NUM", pDefaultBuff.PARAM1, "COOLTIME", Plugin_Common.TimeToText_Normal((long)pGoonzuDetail.COOLTIME), "NUM1", goonzuSkillInfo.GOONZU_LEVEL_LIMIT);
                }
                else if (21200 == pGoonzuDetail.BUFF_FUNCTION )
                {
                    m_strFormat = NrTSingleton<TableText>.Instance.GetTextByToolTip("1100126");
                    NrTSingleton<CTextParser>.Instance.ReplaceParam(ref m_strContents, m_strFormat, "NUM", pDefaultBuff.PARAM1, "COOLTIME", Plugin_Common.TimeToText_Normal((long)pGoonzuDetail.COOLTIME), "NUM1", goonzuSkillInfo.GOONZU_LEVEL_LIMIT);
                }
                else if (42200 == pGoonzuDetail.BUFF_FUNCTION)
                {
                    m_strFormat = NrTSingleton<TableText>.Instance.GetTextByToolTip("1100233");
                    NrTSingleton<CTextParser>.Instance.ReplaceParam(ref m_strContents, m_strFormat, "NUM", pDefaultBuff.PARAM1, "COOLTIME", Plugin_Common.TimeToText_Normal((long)pGoonzuDetail.COOLTIME), "NUM1", goonzuSkillInfo.GOONZU_LEVEL_LIMIT);
                }
            }           

            m_La_Skillexplain.text = m_strContents;
        }
    }
    

    /// <summary>
    /// Spends as many pending points as the skill can still take. This is the lesser of the points
    /// still needed to reach max and the temporary points the player has.
    /// </summary>
    private void OnClickUseAllPoint( UITextButton obj )
    {
        GameMessage.MsgHandler.Handle("Sound_RequestAudioClipImmedatePlay", new object[] { "UI_SFX", "ETC", "SKILL_TREE" });

        NrMyCharInfo myCharInfo = NrTSingleton< NrCharacterManager >.Instance.MyCharInfo;
        if ( myCharInfo == null )
            return;

        // Prerequisites are checked first. On failure, CheckGoonzuSkill may make the tree blink
        // the missing nodes.
        if ( CheckGoonzuSkill( m_i32SkillKind ) == false )
            return;

        GoonzuSkill skillInfo = myCharInfo.GetGoonzuSkillTemp( m_i32SkillKind );
        if ( skillInfo == null )
            return;

        GOONZU_SKILL_KIND goonzuSkillInfo = NrTSingleton< NrGoonzuSkillManager >.Instance.Get( m_i32SkillKind );
        if ( goonzuSkillInfo == null )
            return;

        if( myCharInfo.GetLevel() < goonzuSkillInfo.GOONZU_LEVEL_LIMIT )
        {
            string msg = NrTSingleton<TableText>.Instance.GetTextByNotify("7");
            Main_UI_SystemMessage.ADDMessage(msg, SYSTEM_MESSAGE_TYPE.NOTIFY_1);
            return;
        }

        if ( goonzuSkillInfo.SKILL_MAX_POINT <= skillInfo.GetLevel() )
            return;

        if ( myCharInfo.GetSkillPointTemp() <= 0 )
            return;

        int pUsePoint = 0;
        // Example: max 10, level 4, 3 points held gives need 6, so 3 points are used. With 8
        // points held, 6 are used.
        int pNeedPoint = goonzuSkillInfo.SKILL_MAX_POINT - skillInfo.GetLevel();
        int pHave = myCharInfo.GetSkillPointTemp();
        if (0 > pHave - pNeedPoint)
        {
            pUsePoint = pHave;
        }
        else
        {
            pUsePoint = pNeedPoint;
        }

        if (0 > pUsePoint)
        {
            
            return;
        }
            

        skillInfo.SetLevel( skillInfo.GetLevel() + pUsePoint );
        myCharInfo.SetSkillPointTemp( myCharInfo.GetSkillPointTemp() - pUsePoint );

        // The OK/Cancel buttons show only while the temporary pool differs from the committed
        // pool, meaning some edit is pending.
        bool bShowOkCancelBtn = !( myCharInfo.GetSkillPoint() == myCharInfo.GetSkillPointTemp() );
        DlgGoonzuSkillTree pGoonzuSkillTree =
            MonoBehaviour_Singleton< UIMgr >.Instance.Get< DlgGoonzuSkillTree >( G_ID.DLG_GOONZU_SKILL_TREE );
        if( pGoonzuSkillTree != null )
        {
            pGoonzuSkillTree.UpdateData();
            pGoonzuSkillTree.UpdateCurTabData();
            pGoonzuSkillTree.SetOkCancelButton( bShowOkCancelBtn );
        }

        myCharInfo.SetGoonzuSkillModified( bShowOkCancelBtn );

        UpdateData();
        NrTSingleton<EventConditionHandler>.Instance.FormButtonClick.OnTrigger(G_ID.TOOLTIP_SKILL, "BT_Useallpoint", null);
    }

    /// <summary>
    /// Removes one pending point. It is blocked below the committed level and while any dependent
    /// skill holds points.
    /// </summary>
    private void OnClickSkillBefore( UITextButton obj )
    {
        GameMessage.MsgHandler.Handle("Sound_RequestAudioClipImmedatePlay", new object[] { "UI_SFX", "ETC", "SKILL_CLICK" });

        NrMyCharInfo myCharInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;
        if (myCharInfo == null)
            return;

        int oilginalPoint = 0;
        GoonzuSkill orgSkillInfo = myCharInfo.GetGoonzuSkill(m_i32SkillKind);
        if (orgSkillInfo != null)
        {
            oilginalPoint = orgSkillInfo.GetLevel();
        }

        GoonzuSkill tempSkillInfo = myCharInfo.GetGoonzuSkillTemp( m_i32SkillKind );
        if ( tempSkillInfo == null )
            return;

        GOONZU_SKILL_KIND goonzuSkillInfo = NrTSingleton< NrGoonzuSkillManager >.Instance.Get( m_i32SkillKind );
        if ( goonzuSkillInfo == null )
            return;

        if (myCharInfo.GetLevel() < goonzuSkillInfo.GOONZU_LEVEL_LIMIT)
        {
            string msg = NrTSingleton<TableText>.Instance.GetTextByNotify("7");
            Main_UI_SystemMessage.ADDMessage(msg, SYSTEM_MESSAGE_TYPE.NOTIFY_1);
            return;
        }

        if ( 0 >= tempSkillInfo.GetLevel() )
            return;

        // A skill cannot drop below its committed (server) level. Only points added in this
        // session can be taken back.
        if ( 0 < oilginalPoint )
        {
            if (oilginalPoint > tempSkillInfo.GetLevel() - 1)
            {
                string message = NrTSingleton<TableText>.Instance.GetTextByNotify("774");

                DLG_Notify_Message_mobile dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_Notify_Message_mobile>(G_ID.NOTIFY);
                if (dlg != null)
                    dlg.Set_MessageType(eCOMMON_NOTIFY_MESSAGE_TYPE.eONLY_TEXT_MESSAGE, message);

                return;
            }
        }

        bool bConditionAny = false;
        GoonzuSkill aftSkill = null;
        // Undoing is refused if any skill that lists this one as a condition has a temporary level
        // above 0, so a prerequisite is never removed from under a dependent skill.
        for (int i = 0; i < goonzuSkillInfo.NEXT_CONDITION.Length; i++)
        {
            aftSkill = myCharInfo.GetGoonzuSkillTemp(goonzuSkillInfo.NEXT_CONDITION[i]);
            if (null != aftSkill && 0 < aftSkill.GetLevel())
            {
                bConditionAny = true;
                break;
            }
        }

        if (bConditionAny)
        {
            string message = NrTSingleton<TableText>.Instance.GetTextByNotify("823");

            DLG_Notify_Message_mobile dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_Notify_Message_mobile>(G_ID.NOTIFY);
            if (dlg != null)
                dlg.Set_MessageType(eCOMMON_NOTIFY_MESSAGE_TYPE.eONLY_TEXT_MESSAGE, message);

            return;
        }

        tempSkillInfo.SetLevel( tempSkillInfo.GetLevel() - 1 );

        int pSkillPoint = myCharInfo.GetSkillPointTemp();
        myCharInfo.SetSkillPointTemp( pSkillPoint + 1 );

        DlgGoonzuSkillTree pGoonzuSkillTree =
            MonoBehaviour_Singleton< UIMgr >.Instance.Get< DlgGoonzuSkillTree >( G_ID.DLG_GOONZU_SKILL_TREE );

        bool bShowOkCancelBtn = !( myCharInfo.GetSkillPoint() == myCharInfo.GetSkillPointTemp() );

        if( pGoonzuSkillTree != null )
        {
            pGoonzuSkillTree.UpdateData();
            pGoonzuSkillTree.UpdateCurTabData();
            pGoonzuSkillTree.SetOkCancelButton( bShowOkCancelBtn );
        }

        myCharInfo.SetGoonzuSkillModified( bShowOkCancelBtn );

        UpdateData();
    }

    /// <summary>
    /// Adds one pending point. It needs the prerequisites, the character level, room below max, and
    /// at least one temporary point.
    /// </summary>
    private void OnClickSkillAfter( UITextButton obj )
    {
        GameMessage.MsgHandler.Handle("Sound_RequestAudioClipImmedatePlay", new object[] { "UI_SFX", "ETC", "SKILL_CLICK" });

        NrMyCharInfo myCharInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;
        if (myCharInfo == null)
            return;

        if ( CheckGoonzuSkill( m_i32SkillKind ) == false )
            return;

        GoonzuSkill tempSkillInfo = myCharInfo.GetGoonzuSkillTemp(m_i32SkillKind);
        if ( tempSkillInfo == null )
            return;

        GOONZU_SKILL_KIND goonzuSkillInfo = NrTSingleton< NrGoonzuSkillManager >.Instance.Get( m_i32SkillKind );
        if ( goonzuSkillInfo == null )
            return;

        if(myCharInfo.GetLevel() < goonzuSkillInfo.GOONZU_LEVEL_LIMIT)
        {
            string msg = NrTSingleton<TableText>.Instance.GetTextByNotify("7");
            Main_UI_SystemMessage.ADDMessage(msg, SYSTEM_MESSAGE_TYPE.NOTIFY_1);
            return;
        }

        if ( goonzuSkillInfo.SKILL_MAX_POINT <= tempSkillInfo.GetLevel() )
            return;

        if ( myCharInfo.GetSkillPointTemp() <= 0 )
            return;

        tempSkillInfo.SetLevel(tempSkillInfo.GetLevel() + 1);
        // A second sound plays when this point brings the skill to its maximum.
        if (tempSkillInfo.GetLevel() == goonzuSkillInfo.SKILL_MAX_POINT)
            GameMessage.MsgHandler.Handle("Sound_RequestAudioClipImmedatePlay", new object[] { "UI_SFX", "ETC", "SKILL_TREE" });

        int pSkillPoint = myCharInfo.GetSkillPointTemp();
        myCharInfo.SetSkillPointTemp( pSkillPoint - 1 );

        bool bShowOkCancelBtn = !( myCharInfo.GetSkillPoint() == myCharInfo.GetSkillPointTemp() );
        DlgGoonzuSkillTree pGoonzuSkillTree =
            MonoBehaviour_Singleton< UIMgr >.Instance.Get< DlgGoonzuSkillTree >( G_ID.DLG_GOONZU_SKILL_TREE );
        if( pGoonzuSkillTree != null )
        {
            pGoonzuSkillTree.UpdateData();
            pGoonzuSkillTree.UpdateCurTabData();
            pGoonzuSkillTree.SetOkCancelButton( bShowOkCancelBtn );
        }

        myCharInfo.SetGoonzuSkillModified( bShowOkCancelBtn );

        UpdateData();
    }

    /// <summary>
    /// Returns true when the skill has no conditions, or when at least one condition skill is at
    /// max level (any one is enough). Otherwise it fills m_listErrorSkillKind and asks the tree to
    /// blink those nodes.
    /// </summary>
    private bool CheckGoonzuSkill( int i32SkillKind )
    {
        m_listErrorSkillKind.Clear();

        NrMyCharInfo myCharInfo = NrTSingleton< NrCharacterManager >.Instance.MyCharInfo;
        if ( myCharInfo == null )
            return false;

        GOONZU_SKILL_KIND goonzuSkillInfo = NrTSingleton< NrGoonzuSkillManager >.Instance.Get( i32SkillKind );
        if ( goonzuSkillInfo == null )
            return false;

        GOONZU_SKILL_KIND goonzuCondSkillInfo = null;

        // 조건 스킬 없음
        if (0 >= goonzuSkillInfo.SKILL_CONDITION[0] 
            && 0 >= goonzuSkillInfo.SKILL_CONDITION[1]
            && 0 >= goonzuSkillInfo.SKILL_CONDITION[2])
            return true;

        int TabIdx = 0;

        bool bMaxLevel = false;	// 조건 스킬 중 1개라도 만료치에 도달하면 찍을수 있도록한다.
        GoonzuSkill tempGoonzuSkill = null;

        for ( int i = 0; i < goonzuSkillInfo.SKILL_CONDITION.Length; i++ )
        {
            // A condition skill with no temporary entry is skipped. It neither satisfies the
            // condition nor gets blinked.
            tempGoonzuSkill = myCharInfo.GetGoonzuSkillTemp( goonzuSkillInfo.SKILL_CONDITION[i] );
            if (tempGoonzuSkill != null)
            {
                if (tempGoonzuSkill.IsMaxLevel() == true)
                {
                    bMaxLevel = true;
                }
                else
                {
                    goonzuCondSkillInfo = NrTSingleton< NrGoonzuSkillManager >.Instance.Get( goonzuSkillInfo.SKILL_CONDITION[i] );
                    if( goonzuCondSkillInfo != null )
                    {
                        if( !m_listErrorSkillKind.ContainsKey( goonzuSkillInfo.SKILL_CONDITION[i] ) )
                        {
                            m_listErrorSkillKind[ goonzuSkillInfo.SKILL_CONDITION[i] ] = goonzuCondSkillInfo.SKILL_GRADE_DETAIL;
                            // TabIdx is taken from the checked skill itself, not the condition
                            // skill, so the blink targets the checked skill's tab.
                            TabIdx = goonzuSkillInfo.TAB_IDX;
                        }
                    }
                }
            }
        }
        
        if(bMaxLevel == false && 0 < m_listErrorSkillKind.Keys.Count )
        {
            DlgGoonzuSkillTree pGoonzuSkillTree =
                MonoBehaviour_Singleton< UIMgr >.Instance.Get< DlgGoonzuSkillTree >( G_ID.DLG_GOONZU_SKILL_TREE );

            if( pGoonzuSkillTree != null )
            {
                pGoonzuSkillTree.BlinkErrorNode( (eGOONZU_SKILL_TAB_TYPE)TabIdx, m_listErrorSkillKind );
            }
        }

        // Returns false when conditions exist but none is maxed, even if no error node could be
        // listed.
        return bMaxLevel;
    }
    #endregion
}
