/*
 * Builds and refreshes a skill-tree panel for the skill-table entries whose TAB_IDX is 2, using
 * the "Goonzu/dlg_subskill_mobile" resource. Init finds each skill's controls by name, as a prefix
 * plus SKILL_GRADE_DETAIL (or plus a tree-condition value for connector lines), and caches them in
 * the base-class dictionaries. UpdateData then reads the player's character info to grey out
 * unlearned skills, fill the level labels, show level-limit notices and switch connector lines
 * between disabled and enabled sprites. Clicking a skill opens the shared tooltip dialog and puts
 * a selection effect on that button, and clicking the background closes the tooltip and removes
 * the effect. Init must run before SetData or UpdateData, because the refresh only touches
 * controls Init has cached.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Dialog to display and manage the Goonzu sub-skills system UI.
/// </summary>
public class DlgGoonzuSubSkill : DlgGoonzuSkillBase, IDlgGoonzuSkill
{
    /// <summary>
    /// Two connector sprites looked up by fixed name rather than through the condition loop;
    /// UpdateData hides both on every refresh, whatever the skill state.
    /// </summary>
    private UISprite DT_Line144;
    private UISprite DT_Line145;

    #region Override Base Methods

    /// <summary>
    /// Sets the dialog resource path before base.Init, then caches controls for every TAB_IDX 2
    /// skill. Every lookup is guarded by ContainsKey, because Dictionary.Add throws on a duplicate
    /// key; entries that share a SKILL_GRADE_DETAIL reuse the first control found.
    /// </summary>
    public override void Init()
    {
        resourceDlgPath = "Goonzu/dlg_subskill_mobile";
        base.Init();

        m_BT_BG = GetControl<UITextButton>("BT_BG"); m_BT_BG.Click = OnClickBG;

        int i = 0;
        UITextButton bt = null;
        UILabel la = null;
        UISprite dt = null;
        UISprite tier = null;

        Dictionary<int, GOONZU_SKILL_KIND>.ValueCollection vcList = NrTSingleton<NrGoonzuSkillManager>.Instance.GetList();

        foreach (GOONZU_SKILL_KIND goonzuSkillInfo in vcList)
        {
            if (goonzuSkillInfo.TAB_IDX != 2)
                continue;

            m_sbTemp.Length = 0;
            // Control names are the prefix plus the grade number; for example, a
            // SKILL_GRADE_DETAIL of 12 looks up BT_SKILL followed by "12".
            m_sbTemp.AppendFormat("{0}{1}", BT_SKILL, goonzuSkillInfo.SKILL_GRADE_DETAIL);
            if( m_listButton.ContainsKey( goonzuSkillInfo.SKILL_GRADE_DETAIL) == false)
            {
                bt = GetControl<UITextButton>(m_sbTemp.ToString());
                // The drag component and collider let the button scroll its parent view and
                // receive clicks; data stores SKILL_KIND, which OnClickSkill unboxes with an (int)
                // cast.
                bt.gameObject.AddComponent<UIDragScrollView>();
                NGUITools.AddWidgetCollider(bt.gameObject);
                { bt.Click = OnClickSkill; bt.data = goonzuSkillInfo.SKILL_KIND; }
                m_listButton.Add(goonzuSkillInfo.SKILL_GRADE_DETAIL, bt);
            }

            m_sbTemp.Length = 0;
            m_sbTemp.AppendFormat("{0}{1}", DT_TIER, goonzuSkillInfo.SKILL_GRADE_DETAIL);
            if( m_listTier.ContainsKey( goonzuSkillInfo.SKILL_GRADE_DETAIL) == false)
            {
                tier = GetControl<UISprite>(m_sbTemp.ToString());
                m_listTier.Add(goonzuSkillInfo.SKILL_GRADE_DETAIL, tier);
            }

            m_sbTemp.Length = 0;
            m_sbTemp.AppendFormat("{0}{1}", LA_SKILL_LEARN, goonzuSkillInfo.SKILL_GRADE_DETAIL);
            if( m_listLabel.ContainsKey( goonzuSkillInfo.SKILL_GRADE_DETAIL) == false)
            {
                la = GetControl<UILabel>(m_sbTemp.ToString());
                m_listLabel.Add(goonzuSkillInfo.SKILL_GRADE_DETAIL, la);
            }

            // Level-limit label and background are cached only for skills whose SKILL_ACTIVE is 1;
            // UpdateData checks the same flag before it uses them.
            if (1 == goonzuSkillInfo.SKILL_ACTIVE)
            {
                m_sbTemp.Length = 0;
                m_sbTemp.AppendFormat("{0}{1}", LA_LVLIMIT, goonzuSkillInfo.SKILL_GRADE_DETAIL);
                if( m_listLabelLimit.ContainsKey( goonzuSkillInfo.SKILL_GRADE_DETAIL) == false)
                {
                    la = GetControl<UILabel>(m_sbTemp.ToString());
                    m_listLabelLimit.Add(goonzuSkillInfo.SKILL_GRADE_DETAIL, la);
                }

                m_sbTemp.Length = 0;
                m_sbTemp.AppendFormat("{0}{1}", DT_LVLIMITBG, goonzuSkillInfo.SKILL_GRADE_DETAIL);
                if (m_listDrawTextureLimitBG.ContainsKey(goonzuSkillInfo.SKILL_GRADE_DETAIL) == false)
                {
                    dt = GetControl<UISprite>(m_sbTemp.ToString());
                    m_listDrawTextureLimitBG.Add(goonzuSkillInfo.SKILL_GRADE_DETAIL, dt);
                }
            }

            for (i = 0; i < goonzuSkillInfo.SKILL_TREE_CONDITION.Length; ++i)
            {
                // Zero or negative condition values are skipped, so no line control is looked up
                // for them.
                if (0 >= goonzuSkillInfo.SKILL_TREE_CONDITION[i])
                    continue;

                m_sbTemp.Length = 0;
                m_sbTemp.AppendFormat("{0}{1}", DT_LINE, goonzuSkillInfo.SKILL_TREE_CONDITION[i]);
                // Line sprites are keyed by the condition value itself, so two skills that list
                // the same value share one sprite.
                if (m_listDrawTexture.ContainsKey(goonzuSkillInfo.SKILL_TREE_CONDITION[i]) == false)
                {
                    dt = GetControl<UISprite>(m_sbTemp.ToString());
                    m_listDrawTexture.Add(goonzuSkillInfo.SKILL_TREE_CONDITION[i], dt);
                }
            }
        }

        this.DT_Line144 = this.GetControl<UISprite>("DT_Line144");
        this.DT_Line145 = this.GetControl<UISprite>("DT_Line145");

    }

    public void InitData()
    {
        // Reads the highlight duration from the common-constant table into the shared
        // m_i64HighLightTime field.
        m_i64HighLightTime = COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.GOONZU_SKILL_ERROR_BUTTON_HIGHLIHGT_TIME);
    }

    public void Update()
    {
        // Runs only while m_isBlinkErrorNode is set and the current time has reached
        // m_i64NextUpdateTime. It then releases every selection effect except the one for
        // m_i32PrevSKILL_GRADE_DETAIL and clears the flag, so it fires once for each time the flag
        // is set.
        if (m_isBlinkErrorNode && m_i64NextUpdateTime <= Plugin_Common.GetCurTime())
        {
            foreach (int skillGradeDetail in m_listCurSelectEffect.Keys)
            {
                if (m_i32PrevSKILL_GRADE_DETAIL != skillGradeDetail)
                {
                    m_listCurSelectEffect[skillGradeDetail].ReleaseEffect();
                    // Keys are collected first and removed in a second loop, because removing from
                    // a Dictionary while enumerating its Keys throws InvalidOperationException.
                    m_listDeleteSelectEffect.Add(skillGradeDetail);
                }
            }

            foreach (int skillGradeDetail in m_listDeleteSelectEffect)
                m_listCurSelectEffect.Remove(skillGradeDetail);
            m_listDeleteSelectEffect.Clear();

            m_isBlinkErrorNode = false;
        }
    }

    /// <summary>
    /// Initializes dialog UI.
    /// </summary>
    public void SetData()
    {
        // The selected kind is reset after the refresh, so the next click on any skill, even the
        // one clicked last, passes OnClickSkill's same-kind check and opens the tooltip.
        UpdateData();
        m_i32SelectedSkillKind = 0;
    }

    /// <summary>
    /// Updates dialog UI.
    /// </summary>
    public void UpdateData()
    {
        // Without character info the whole refresh is skipped and every cached control keeps its
        // previous state.
        NrMyCharInfo myCharInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;
        if (myCharInfo == null) return;

        UITextButton bt = null;
        UILabel la = null;
        UISprite dt = null;
        UISprite tier = null;

        int i = 0;
        GoonzuSkill goonzuSkill = null;

        Dictionary<int, GOONZU_SKILL_KIND>.ValueCollection vcList = NrTSingleton<NrGoonzuSkillManager>.Instance.GetList();

        foreach (GOONZU_SKILL_KIND goonzuSkillInfo in vcList)
        {
            if (goonzuSkillInfo.TAB_IDX != 2)
                continue;

            // A null result means the character has no record for this skill; each section below
            // then treats the skill as unlearned (level 0).
            goonzuSkill = myCharInfo.GetGoonzuSkillTemp(goonzuSkillInfo.SKILL_KIND);

            if (m_listButton.ContainsKey(goonzuSkillInfo.SKILL_GRADE_DETAIL))
            {
                bt = m_listButton[goonzuSkillInfo.SKILL_GRADE_DETAIL];

                if (goonzuSkill != null)
                {
                    // A level above 0 shows the button in colour and a level of 0 greys it. When
                    // the record is null, the button's grayscale state is left unchanged.
                    if (0 < goonzuSkill.GetLevel())
                        bt.bg_Sprite.SetGrayScale(false);
                    else
                        bt.bg_Sprite.SetGrayScale(true);

                    if (m_listCurSelectEffect.ContainsKey(goonzuSkillInfo.SKILL_GRADE_DETAIL))
                    {
                        if (0 < goonzuSkill.GetLevel())
                            m_listCurSelectEffect[goonzuSkillInfo.SKILL_GRADE_DETAIL].SetGrayscale(false);
                        else
                            m_listCurSelectEffect[goonzuSkillInfo.SKILL_GRADE_DETAIL].SetGrayscale(true);
                    }
                }
            }

            if (m_listTier.ContainsKey(goonzuSkillInfo.SKILL_GRADE_DETAIL))
            {
                tier = m_listTier[goonzuSkillInfo.SKILL_GRADE_DETAIL];

                bool isTierActive = (!string.IsNullOrEmpty(goonzuSkillInfo.TIER));
                tier.gameObject.SetActive(isTierActive);
                if (isTierActive)
                {
                    tier.spriteName = goonzuSkillInfo.TIER;
                    // The tier badge is greyed when the skill is missing or at level 0; an empty
                    // TIER hides the badge entirely.
                    tier.SetGrayScale(goonzuSkill == null || 0 >= goonzuSkill.GetLevel());
                }
            }

            if (m_listLabel.ContainsKey(goonzuSkillInfo.SKILL_GRADE_DETAIL))
            {
                la = m_listLabel[goonzuSkillInfo.SKILL_GRADE_DETAIL];

                if (goonzuSkill != null)
                {
                    m_sbTemp.Length = 0;
                    // The label reads as the skill's colour prefix plus "level/max", for example
                    // "3/5" for level 3 of 5. A missing skill shows "0/max" after a fixed colour
                    // tag.
                    m_sbTemp.AppendFormat("{0}{1}/{2}", goonzuSkill.GetColorString(), goonzuSkill.GetLevel(), goonzuSkillInfo.SKILL_MAX_POINT);
                }
                else
                {
                    m_sbTemp.Length = 0;
                    m_sbTemp.AppendFormat("[7F7F7F]0/{0}", goonzuSkillInfo.SKILL_MAX_POINT);
                }
                la.text = m_sbTemp.ToString();
            }

            if (1 == goonzuSkillInfo.SKILL_ACTIVE && m_listLabelLimit.ContainsKey(goonzuSkillInfo.SKILL_GRADE_DETAIL) && m_listDrawTextureLimitBG.ContainsKey(goonzuSkillInfo.SKILL_GRADE_DETAIL))
            {
                la = m_listLabelLimit[goonzuSkillInfo.SKILL_GRADE_DETAIL];
                dt = m_listDrawTextureLimitBG[goonzuSkillInfo.SKILL_GRADE_DETAIL];

                // The notice appears while the character level is below GOONZU_LEVEL_LIMIT. For
                // example, with a limit of 30 a level-25 character sees interface text "803" with
                // its "num" parameter replaced by 30, while a level-30 character gets an empty,
                // hidden label.
                if (myCharInfo.GetLevel() < goonzuSkillInfo.GOONZU_LEVEL_LIMIT)
                {
                    m_strFormat = NrTSingleton<TableText>.Instance.GetTextByInterface("803");
                    NrTSingleton<CTextParser>.Instance.ReplaceParam(ref m_strContents, m_strFormat, "num", goonzuSkillInfo.GOONZU_LEVEL_LIMIT);
                    la.text = m_strContents;
                    la.gameObject.SetActive(true);
                    dt.gameObject.SetActive(true);
                }
                else
                {
                    la.text = string.Empty;
                    la.gameObject.SetActive(false);
                    dt.gameObject.SetActive(false);
                }
            }

            for (i = 0; i < goonzuSkillInfo.SKILL_TREE_CONDITION.Length; ++i)
            {
                if (m_listDrawTexture.ContainsKey(goonzuSkillInfo.SKILL_TREE_CONDITION[i]))
                {
                    dt = m_listDrawTexture[goonzuSkillInfo.SKILL_TREE_CONDITION[i]];

                    // Condition values ending in 3 or 6 use the vertical line sprite and all
                    // others the horizontal one; for example, 23 gives 23 % 10 = 3 (vertical) and
                    // 25 gives horizontal. This pass first resets every line to its disabled
                    // sprite.
                    if ((goonzuSkillInfo.SKILL_TREE_CONDITION[i] % 10 == 3) || (goonzuSkillInfo.SKILL_TREE_CONDITION[i] % 10 == 6))
                        dt.spriteName = DISABLE_VERT_LINE;
                    else
                        dt.spriteName = DISABLE_HORZ_LINE;
                }
            }
        }

        bool isOpen = false;
        // The second pass only ever switches lines to enabled sprites. Because it runs after every
        // reset, a line shared by several skills stays enabled once any of them is maxed, whatever
        // the order of the list.
        foreach (GOONZU_SKILL_KIND goonzuSkillInfo in vcList)
        {
            isOpen = false;
            if (goonzuSkillInfo.TAB_IDX != 2)
                continue;

            goonzuSkill = myCharInfo.GetGoonzuSkillTemp(goonzuSkillInfo.SKILL_KIND);

            // A skill counts as open only at or above its maximum; with SKILL_MAX_POINT 5, level 5
            // opens its lines and level 4 leaves them disabled.
            if (goonzuSkill != null && goonzuSkillInfo.SKILL_MAX_POINT <= goonzuSkill.GetLevel())
            {
                isOpen = true;
            }

            for (i = 0; i < goonzuSkillInfo.SKILL_TREE_CONDITION.Length; ++i)
            {
                if (m_listDrawTexture.ContainsKey(goonzuSkillInfo.SKILL_TREE_CONDITION[i]))
                {
                    dt = m_listDrawTexture[goonzuSkillInfo.SKILL_TREE_CONDITION[i]];
                    if ((goonzuSkillInfo.SKILL_TREE_CONDITION[i] % 10 == 3)
                        || (goonzuSkillInfo.SKILL_TREE_CONDITION[i] % 10 == 6))
                    {
                        if (isOpen == true)
                            dt.spriteName = ENABLE_VERT_LINE;
                    }
                    else
                    {
                        if (isOpen == true)
                            dt.spriteName = ENABLE_HORZ_LINE;
                    }
                }
            }
        }

        this.DT_Line144.gameObject.SetActive(false);
        this.DT_Line145.gameObject.SetActive(false);

    }

    #endregion

    #region UICallback.

    /// <summary>
    /// The same-kind check returns before anything else, so clicking the already-selected skill
    /// does nothing. The kind is recorded before the null and TAB_IDX checks, so a click that fails
    /// those checks still counts as the current selection.
    /// </summary>
    void OnClickSkill(UITextButton obj)
    {
        int skillKind = (int)obj.data;

        if (m_i32SelectedSkillKind == skillKind)
            return;
        m_i32SelectedSkillKind = skillKind;

        NrMyCharInfo myCharInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;
        if (myCharInfo == null) return;

        GOONZU_SKILL_KIND goonzuSkillInfo = NrTSingleton<NrGoonzuSkillManager>.Instance.Get(skillKind);
        if (goonzuSkillInfo == null)
            return;

        if (goonzuSkillInfo.TAB_IDX != 2)
            return;

        DlgSkillToolTip dlgSkillToolTip = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DlgSkillToolTip>(G_ID.DLG_SKILLTOOLTIP);
        if (dlgSkillToolTip != null)
        {
            dlgSkillToolTip.Show();
            dlgSkillToolTip.SetData(skillKind);
            // The tooltip is placed at half the UI root's manualWidth and tweened over 0.1 s to
            // centre itself. For example, with manualWidth 1280 and a tooltip width of 400, it
            // moves from x 640 to x 440.
            dlgSkillToolTip.SetPosition(new Vector3(MonoBehaviour_Singleton<UIMgr>.Instance.uiRoot2D.manualWidth / 2, 0.0f));
            LeanTween.moveLocalX(dlgSkillToolTip.root.gameObject, MonoBehaviour_Singleton<UIMgr>.Instance.uiRoot2D.manualWidth / 2 - (dlgSkillToolTip.size.x / 2.0f), 0.1f);
        }

        // The previous selection's effect is released before the new one is added, so at most one
        // effect stays tracked after a click.
        if (m_listCurSelectEffect.ContainsKey(m_i32PrevSKILL_GRADE_DETAIL))
        {
            m_listCurSelectEffect[m_i32PrevSKILL_GRADE_DETAIL].ReleaseEffect();
            m_listCurSelectEffect.Remove(m_i32PrevSKILL_GRADE_DETAIL);
        }

        GoonzuSkill goonzuSkill = myCharInfo.GetGoonzuSkillTemp(goonzuSkillInfo.SKILL_KIND);
        // With no skill record the method returns here, so no new effect is added,
        // m_i32PrevSKILL_GRADE_DETAIL keeps its old value and no refresh runs.
        if (goonzuSkill == null)
            return;

        SelectionObjectEffect selEffect = null;
        if (m_listCurSelectEffect.ContainsKey(goonzuSkillInfo.SKILL_GRADE_DETAIL) == false)
        {
            selEffect = obj.gameObject.AddComponent<SelectionObjectEffect>();
            if (0 < goonzuSkill.GetLevel())
                selEffect.SetGrayscale(false);
            else
                selEffect.SetGrayscale(true);
            m_listCurSelectEffect.Add(goonzuSkillInfo.SKILL_GRADE_DETAIL, selEffect);
        }

        // Recording the grade lets OnClickBG, the next click and Update's cleanup find this
        // effect.
        m_i32PrevSKILL_GRADE_DETAIL = goonzuSkillInfo.SKILL_GRADE_DETAIL;

        UpdateData();
    }

    /// <summary>
    /// Adapts the button click signature to the parameterless handler.
    /// </summary>
    void OnClickBG(UITextButton obj)
    {
        OnClickBG();
    }

    /// <summary>
    /// Clears the selection, closes the tooltip dialog, releases the current selection effect and
    /// refreshes the panel so button grayscale matches the skill levels again.
    /// </summary>
    public void OnClickBG()
    {
        m_i32SelectedSkillKind = 0;
        MonoBehaviour_Singleton<UIMgr>.Instance.Close(G_ID.DLG_SKILLTOOLTIP);

        if (m_listCurSelectEffect.ContainsKey(m_i32PrevSKILL_GRADE_DETAIL))
        {
            m_listCurSelectEffect[m_i32PrevSKILL_GRADE_DETAIL].ReleaseEffect();
            m_listCurSelectEffect.Remove(m_i32PrevSKILL_GRADE_DETAIL);
        }

        UpdateData();
    }

    #endregion
}
