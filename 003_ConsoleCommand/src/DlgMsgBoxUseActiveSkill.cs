/*
 * Shows a confirm box for one active skill: its name, its icon and a buff description built from
 * the skill and buff tables, with OK and cancel forwarded to callbacks the caller supplies.
 * SetData stores the skill kind and the callbacks and fills the view at once. Update then
 * refreshes the same view at most once per unit of Plugin_Common.GetCurTime, so the text follows
 * level changes while the box is open. Both buttons call their callback, if one was given, before
 * closing.
 */
using UnityEngine;
using Protocol.Plugin.Define;

public class DlgMsgBoxUseActiveSkill : Form, IUpdateable
{
    /// <summary>
    /// DelClickOk receives the skill kind that was passed to SetData.
    /// </summary>
    public delegate void DelClickOk(int i32Value);
    public delegate void DelClickCancel();

    private UILabel m_La_Skillname;
    private UISprite m_DT_Skillicon;
    private UILabel m_La_Skillexplain;
    private UITextButton m_Button_ok;
    private UITextButton m_Button_cancel;
    private int m_i32SkillKind;
    /// <summary>
    /// Starts at 0, so the first Update after creation refreshes at once.
    /// </summary>
    private long m_i64NextUpdateTime;

    private DelClickOk m_clickOk;
    private DelClickCancel m_clickCancel;

    private string m_strFormat = string.Empty;
    private string m_strContents = string.Empty;

	public override void OnInitComponent()
	{
        m_La_Skillname = GetControl<UILabel>("La_Skillname");
        m_DT_Skillicon = GetControl<UISprite>("DT_Skillicon");
        m_La_Skillexplain = GetControl<UILabel>("La_Skillexplain");
        m_Button_ok = GetControl<UITextButton>("Button_ok");
        m_Button_ok.Click = OnClickOk;
        m_Button_cancel = GetControl<UITextButton>("Button_cancel");
        m_Button_cancel.Click = OnClickCancel;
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

    public void Update()
    {
        // For example, a refresh at time 100 schedules the next one for 101, so calls before 101
        // do nothing.
        if (m_i64NextUpdateTime <= Plugin_Common.GetCurTime())
        {
            UpdateData();
            m_i64NextUpdateTime = Plugin_Common.GetCurTime() + 1;
        }
    }

    /// <summary>
    /// Either callback may be null, because the button handlers check before calling.
    /// </summary>
    public void SetData(int i32SkillKind, DelClickOk clickOk, DelClickCancel clickCancel)
    {
        m_i32SkillKind = i32SkillKind;
        m_clickOk = clickOk;
        m_clickCancel = clickCancel;

        UpdateData();
    }

    private void UpdateData()
    {
        NrMyCharInfo myInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;
        if (myInfo == null)
            return;

        GOONZU_SKILL_KIND goonzuSkillKind = NrTSingleton<NrGoonzuSkillManager>.Instance.Get(m_i32SkillKind);
        if (goonzuSkillKind == null)
            return;

        // A skill the character has not learned is described at level 1, so the box works before
        // the skill is owned.
        int level = 1;
        GoonzuSkill goonzuSkill = myInfo.GetGoonzuSkill(m_i32SkillKind);
        if (goonzuSkill != null)
            level = goonzuSkill.GetLevel();

        // Each missing lookup returns early and leaves the labels as they were.
        GOONZU_SKILL_DETAIL goonzuSkillDetail = NrTSingleton<NrGoonzuSkillManager>.Instance.GetDetailInfo(m_i32SkillKind, level);
        if (goonzuSkillDetail == null)
            return;

        m_La_Skillname.text = NrTSingleton<TableText>.Instance.GetText(goonzuSkillKind.LANG_TYPE, goonzuSkillKind.LANG_IDX);
        m_DT_Skillicon.spriteName = goonzuSkillKind.ICON_PATH;
        m_DT_Skillicon.atlas = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetAtlasBySpriteName(m_DT_Skillicon.spriteName);

        // Cleared so that an unmatched buff function or a missing buff entry leaves the
        // explanation blank rather than stale.
        m_strFormat = string.Empty;
        m_strContents = string.Empty;

        // 버프텍스트
        BUFF_DETAIL buffDetail = null;
        // The detail is fetched again by the kind's own SKILL_KIND, falling back to level 1 when
        // no row exists for the current level.
        goonzuSkillDetail = NrTSingleton<NrGoonzuSkillManager>.Instance.GetDetailInfo(goonzuSkillKind.SKILL_KIND, level);
        if (goonzuSkillDetail == null)
            goonzuSkillDetail = NrTSingleton<NrGoonzuSkillManager>.Instance.GetDetailInfo(goonzuSkillKind.SKILL_KIND, 1);

        buffDetail = NrTSingleton<TableBuff_Manager>.Instance.GetDetailData(goonzuSkillDetail.BUFF_KIND);
        if (buffDetail != null)
        {
            // The tooltip template is chosen by BUFF_FUNCTION, and each branch fills its own
            // placeholders. Any other code leaves the text empty.
            if (goonzuSkillDetail.BUFF_FUNCTION == 17000)
            {
                m_strFormat = NrTSingleton<TableText>.Instance.GetTextByToolTip("1100004");
                // In this branch the buff's PARAM1 goes into TIME unchanged.
                NrTSingleton<CTextParser>.Instance.ReplaceParam(ref m_strContents, m_strFormat,
                    "TIME", buffDetail.PARAM1,
                    "COOLTIME", Plugin_Common.TimeToText_Normal(goonzuSkillDetail.COOLTIME),
                    "NUM1", goonzuSkillKind.GOONZU_LEVEL_LIMIT);
            }
            else if (goonzuSkillDetail.BUFF_FUNCTION == 17200)
            {
                m_strFormat = NrTSingleton<TableText>.Instance.GetTextByToolTip("1100016");
                // Here and in the 32800 branch, PARAM1 is scaled by 0.01, so 1500 shows as 15; the
                // other branches insert it unchanged. This branch also takes TIME from the
                // detail's PARAM[0] and formats the cooldown with TimeToText_Simple, while the
                // others use TimeToText_Normal.
                NrTSingleton<CTextParser>.Instance.ReplaceParam(ref m_strContents, m_strFormat,
                    "TIME", Plugin_Common.TimeToText_Normal(goonzuSkillDetail.PARAM[0]),
                    "NUM", buffDetail.PARAM1 * 0.01f,
                    "COOLTIME", Plugin_Common.TimeToText_Simple(goonzuSkillDetail.COOLTIME),
                    "NUM1", goonzuSkillKind.GOONZU_LEVEL_LIMIT);
            }
            else if (goonzuSkillDetail.BUFF_FUNCTION == 32800)//[ 공격속도 증가 ]
            {
                m_strFormat = NrTSingleton<TableText>.Instance.GetTextByToolTip("1100030");
                NrTSingleton<CTextParser>.Instance.ReplaceParam(ref m_strContents, m_strFormat,
                    "NUM", buffDetail.PARAM1 * 0.01f,
                    "COOLTIME", Plugin_Common.TimeToText_Normal(goonzuSkillDetail.COOLTIME),
                    "NUM1", goonzuSkillKind.GOONZU_LEVEL_LIMIT);
            }
            else if (goonzuSkillDetail.BUFF_FUNCTION == 17400)//[ 공격력 증가 ]
            {
                m_strFormat = NrTSingleton<TableText>.Instance.GetTextByToolTip("1100103");
                NrTSingleton<CTextParser>.Instance.ReplaceParam(ref m_strContents, m_strFormat,
                    "NUM", buffDetail.PARAM1,
                    "COOLTIME", Plugin_Common.TimeToText_Normal(goonzuSkillDetail.COOLTIME),
                    "NUM1", goonzuSkillKind.GOONZU_LEVEL_LIMIT);
            }
            else if (goonzuSkillDetail.BUFF_FUNCTION == 20400)//[ MAGICPOWER_ADD ]
            {
                m_strFormat = NrTSingleton<TableText>.Instance.GetTextByToolTip("1100114");
                NrTSingleton<CTextParser>.Instance.ReplaceParam(ref m_strContents, m_strFormat,
                    "NUM", buffDetail.PARAM1,
                    "COOLTIME", Plugin_Common.TimeToText_Normal(goonzuSkillDetail.COOLTIME),
                    "NUM1", goonzuSkillKind.GOONZU_LEVEL_LIMIT);
            }
            else if (goonzuSkillDetail.BUFF_FUNCTION == 21200)//당녀 스킬 HP_MP_SP_REGEN_INC - 모든 회복량 증가
            {
                m_strFormat = NrTSingleton<TableText>.Instance.GetTextByToolTip("1100126");//{#NUM} {#COOLTIME}당녀 초월 레벨 확인
                NrTSingleton<CTextParser>.Instance.ReplaceParam(ref m_strContents, m_strFormat,
                    "NUM", buffDetail.PARAM1,
                    "COOLTIME", Plugin_Common.TimeToText_Normal(goonzuSkillDetail.COOLTIME),
                    "NUM1", goonzuSkillKind.GOONZU_LEVEL_LIMIT);
            }
            else if (goonzuSkillDetail.BUFF_FUNCTION == 42200)//섀도우 스킬
            {
                m_strFormat = NrTSingleton<TableText>.Instance.GetTextByToolTip("1100233");
                NrTSingleton<CTextParser>.Instance.ReplaceParam(ref m_strContents, m_strFormat,
                    "NUM", buffDetail.PARAM1,
                    "COOLTIME", Plugin_Common.TimeToText_Normal(goonzuSkillDetail.COOLTIME),
                    "NUM1", goonzuSkillKind.GOONZU_LEVEL_LIMIT);
            }
        }
        m_La_Skillexplain.text = m_strContents;
    }

    /// <summary>
    /// The callback runs first and gets the stored skill kind. The box then closes even when no
    /// callback was given.
    /// </summary>
    private void OnClickOk(UITextButton obj)
    {
        if (m_clickOk != null)
        {
            m_clickOk(m_i32SkillKind);
        }

        base.Close();
    }

    /// <summary>
    /// Cancel passes nothing back; the box closes whether or not a callback was set.
    /// </summary>
    private void OnClickCancel(UITextButton obj)
    {
        if (m_clickCancel != null)
        {
            m_clickCancel();
        }
        base.Close();
    }
}
