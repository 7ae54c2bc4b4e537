/*
 * Shows the popup for a newly acquired general. Setup loads the layout, centers it, dims the
 * background and requests the "GENERAL-PROMOTION" sound, which plays on download. Both SetInfo
 * overloads look up the character kind and fill in the portrait, name and description; one sets
 * the six grade icons from the general's grade, and the other hides them. Both buttons close the
 * form. Close destroys the effect object, shows the quest form again and unmutes BGM and ambient
 * audio, and Update hands a pending send flag to the quest system once.
 */
using System;
using System.Collections.Generic;
using PROTOCOL.GAME;
using UnityEngine;
using UnityForms;
using TsBundle;

public class GeneralRecruit_DLG : EzForm
{
    // Effect
    private GameObject m_gobjUseRecruitAroundEffect;

    private Dictionary<int, short> m_dicCurrentWaitingSoldier;

    private int m_nCharKind = 0;
    private int m_SelectedSoldierKind;

    // 장수 초상화
    private DrawTexture m_recruit_General_Icon;
    /// <summary>
    /// Six grade icons, bound to DrawTexture_Grade1 to DrawTexture_Grade6.
    /// </summary>
    private DrawTexture[] m_DrawTexture_Grade = new DrawTexture[6];
    private CheckBox m_Ckb_Recruit_Soldier;
    private Button m_Button_Apply;
    private Label m_lbName;
    private Label m_lbGeneralExplain;


    private Button m_btGeneralCollection;
    private Button m_btClose;
    private bool m_bSend;

    public GeneralRecruit_DLG()
    {
    }

    public override void InitializeComponent()
    {
        m_dicCurrentWaitingSoldier = new Dictionary<int, short>();

        EzForm form = this;
        NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll(eUIOsType.MOBILE, ref form, "GeneralRecruit/DLG_GeneralRecruit_mobile", G_ID.GENERALRECRUIT_DLG, false);
        SetScreenCenter();

        TsAudioManager.Container.RequestAudioClip("UI_SFX", "ETC", "GENERAL-PROMOTION"
                                            , new TsBundle.PostProcPerItem(NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay));
    }

    public override void SetComponent()
    {
        //장수 초상화
        m_recruit_General_Icon = GetControl("DrawTexture_Portrait") as DrawTexture;

        m_lbName = GetControl("Label_Name") as Label;
        m_lbGeneralExplain = GetControl("Label_Exolain") as Label;

        //장수 컬렉션 버튼
        m_btGeneralCollection = GetControl("Button_G_Collection") as Button;
        m_btGeneralCollection.Click = OnGeneralCollection;

        //닫기 버튼
        m_btClose = GetControl("Button_Close") as Button;
        m_btClose.Click = OnCloseButton;

        for (int i = 0; i < m_DrawTexture_Grade.Length; i++)
        {            
            string temp = string.Format("DrawTexture_Grade{0}", i + 1);
            m_DrawTexture_Grade[i] = GetControl(temp) as DrawTexture;
        }

        SetScreenCenter();
        ShowBlackBG();
    }

    public void OnCloseButton(IUIObject obj)
    {
        Close();
    }
    
    public void OnGeneralCollection(IUIObject obj)
    {
        Close();
    }

    public override void Update()
    {
        if (m_bSend == true)
        {
            // The flag is cleared before the quest system call, so the notification runs once each
            // time m_bSend is set.
            NrTSingleton<NrQuestSystem>.Instance.IsGeneral = false;
            m_bSend = false;
            NrTSingleton<NrQuestSystem>.Instance.OnClose(m_Button_Apply);
        }

        base.Update();
    }

    private void SetGeneralTexture(int charKind)
    {
        // Draws the battle portrait on the EFFECT_MIDDLE layer with default Spine options.
        NrTSingleton<NrCharKindInfoManager>.Instance.Set_Portrait(ref m_recruit_General_Icon, charKind,
                        eCHAR_IMG_TYPE.BATTLE, (int)UnityDefine.TsLayer.EFFECT_MIDDLE, true, new SpineObjectImporter.SpineOption(), string.Empty);
    }

    // 홍길동 획득.
    public void SetInfo(NrGeneral.DB_General _general)
    {
        m_nCharKind = _general.m_cGeneral.m_nCharKind;

        CHARKIND_INFO kindInfo = NrTSingleton<NrCharKindInfoManager>.Instance.GetCHARKIND_INFO(m_nCharKind);
        if (kindInfo != null)
        {
            SetGeneralTexture(kindInfo.CHARKIND);

            for (int i = 0; i < m_DrawTexture_Grade.Length; i++)
            {
                //장수 획득 능력치
                if (i < _general.m_cStats.m_nGrade)
                {
                    m_DrawTexture_Grade[i].SetTextureKey(Common_General.GetTextureKey_Ability(Common_General.ePOTENTIAL_TYPE.POWER));
                }
                else
                {
                    m_DrawTexture_Grade[i].SetTextureKey(Common_General.GetTextureKey_Ability(Common_General.ePOTENTIAL_TYPE.NONE));
                }
            }

            //장수 이름
            m_lbName.Text = kindInfo.CHARNAME;
            //장수 설명
            m_lbGeneralExplain.Text = NrTSingleton<TableText>.Instance.GetText(kindInfo.RECRUIT_LANG_TYPE, kindInfo.RECRUIT_LANG_IDX);
        }
        else
        {
            // With no kind info, the previous portrait, name and grade icons stay on screen.
            TsLog.LogWarning("DevComment2011/5/30/ : General does not Exist");
        }
    }

    public void SetInfo(int a_nCharKind)
    {
        m_nCharKind = a_nCharKind;

        CHARKIND_INFO kindInfo = NrTSingleton<NrCharKindInfoManager>.Instance.GetCHARKIND_INFO(m_nCharKind);
        if (kindInfo != null)
        {
            // This overload uses the static character image instead of the battle portrait.
            m_recruit_General_Icon.SetTexture((Texture)kindInfo.GetCharImg());

            for (int i = 0; i < m_DrawTexture_Grade.Length; i++)
            {
                m_DrawTexture_Grade[i].Visible = false;
            }

            //장수 이름
            m_lbName.Text = kindInfo.CHARNAME;
            //장수 설명
            string str = NrTSingleton<TableText>.Instance.GetText(kindInfo.RECRUIT_LANG_TYPE, kindInfo.RECRUIT_LANG_IDX);
            // Blank or whitespace-only text leaves the previous description in place.
            if (!string.IsNullOrEmpty(str.Trim()))
                m_lbGeneralExplain.Text = str;
        }
        else
        {
            TsLog.LogWarning("DevComment2011/5/30/ : General does not Exist");
        }
    }

    private bool HardRecruitExcept()
    {
        CHARKIND_INFO kindInfo = NrTSingleton<NrCharKindInfoManager>.Instance.GetCHARKIND_INFO(m_nCharKind);

        bool bArchive = false;

        // Returns true only for the character codes YooBi, GawanWoo and JangBi.
        if (kindInfo.CHARCODE.Equals("YooBi") || kindInfo.CHARCODE.Equals("GawanWoo") || kindInfo.CHARCODE.Equals("JangBi"))
        {
            bArchive = true;
        }

        return bArchive;
    }

    void _DecoImgSet(DrawTexture _Deco, int _x, int _y, int _width, int _height)
    {
        // The integer arguments become the UV origin and the UV size, passed as two Vector2
        // values.
        _Deco.SetTextureUVs(new Vector2(_x, _y),
        new Vector2(_width, _height));
    }

    public override void Close()
    {
        // The recruit effect object is destroyed before the base form closes.
        UnityEngine.GameObject.Destroy(m_gobjUseRecruitAroundEffect);

        base.Close();

        NrTSingleton<FormsManager>.Instance.Show(G_ID.QUEST);

        // Unmutes BGM and ambient sounds, then refreshes all muted audio so the new mute settings
        // are applied.
        TsAudio.SetMuteAudioType(EAudioType.BGM, false);
        TsAudio.SetMuteAudioType(EAudioType.AMBIENT, false);
        TsAudio.RefreshAllMuteAudio();
    }
}
