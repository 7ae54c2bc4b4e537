/*
 * Builds and refreshes a skill-tree panel for the skill-table entries whose TAB_IDX is 3, using
 * the "Goonzu/dlg_supportskill_mobile" resource. Init finds each skill's button, tier badge, level
 * label, level-limit controls, connector lines and a resource icon by name and caches them in
 * dictionaries keyed by SKILL_GRADE_DETAIL or by tree-condition value. UpdateData reads the
 * player's character info to grey unlearned entries, set the tier and resource-icon sprites, fill
 * "level/max" labels, show level-limit notices and enable the connector lines of maxed skills.
 * Clicking a skill opens the shared tooltip dialog with a selection effect on the button, and the
 * background click undoes both. Init must run before SetData or UpdateData, because the refresh
 * only touches cached controls.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Dialog to display and manage the Goonzu support skills system UI.
/// </summary>
public class DlgGoonzuSupportSkill : DlgGoonzuSkillBase, IDlgGoonzuSkill
{
    /// <summary>
    /// Name prefix for the icon controls; with SKILL_GRADE_DETAIL 12 the control looked up is
    /// "DT_Resourceicon12".
    /// </summary>
    private const string DT_RESOURCEICON = "DT_Resourceicon";

    /// <summary>
    /// Resource-icon sprites keyed by SKILL_GRADE_DETAIL; only icons whose lookup returned a
    /// control are stored here.
    /// </summary>
    private Dictionary<int, UISprite> m_listResourceIcon = new Dictionary<int, UISprite>();

    #region Override Base Methods

    /// <summary>
    /// Sets the dialog resource path before base.Init, then caches controls for every TAB_IDX 3
    /// skill. ContainsKey guards keep Dictionary.Add from throwing when several entries share a
    /// key, and the first control found is reused.
    /// </summary>
    public override void Init()
    {
        resourceDlgPath = "Goonzu/dlg_supportskill_mobile";
        base.Init();

        m_BT_BG = GetControl<UITextButton>("BT_BG"); m_BT_BG.Click = OnClickBG;

        int i = 0;
        UITextButton bt = null;
        UILabel la = null;
        UISprite dt = null;
        UISprite tier = null;
        UISprite dtResourceIcon = null;

        Dictionary<int, GOONZU_SKILL_KIND>.ValueCollection vcList = NrTSingleton<NrGoonzuSkillManager>.Instance.GetList();

        foreach (GOONZU_SKILL_KIND goonzuSkillInfo in vcList)
        {
            if (goonzuSkillInfo.TAB_IDX != 3)
                continue;

            m_sbTemp.Length = 0;
            m_sbTemp.AppendFormat("{0}{1}", BT_SKILL, goonzuSkillInfo.SKILL_GRADE_DETAIL);
            if ( m_listButton.ContainsKey( goonzuSkillInfo.SKILL_GRADE_DETAIL) == false)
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
            if( m_listTier.ContainsKey( goonzuSkillInfo.SKILL_GRADE_DETAIL ) == false)
            {
                tier = GetControl<UISprite>(m_sbTemp.ToString());
                // A missing tier control is simply not stored, so UpdateData's ContainsKey check
                // skips that skill's badge.
                if (tier != null)
                {
                    m_listTier.Add(goonzuSkillInfo.SKILL_GRADE_DETAIL, tier);
                }
            }

            m_sbTemp.Length = 0;
            m_sbTemp.AppendFormat("{0}{1}", LA_SKILL_LEARN, goonzuSkillInfo.SKILL_GRADE_DETAIL);
            if(m_listLabel.ContainsKey(goonzuSkillInfo.SKILL_GRADE_DETAIL) == false)
            {
                la = GetControl<UILabel>(m_sbTemp.ToString());
                m_listLabel.Add(goonzuSkillInfo.SKILL_GRADE_DETAIL, la);
            }

            // Limit label and background are cached only for SKILL_ACTIVE 1 skills, matching the
            // check in UpdateData.
            if (1 == goonzuSkillInfo.SKILL_ACTIVE)
            {
                m_sbTemp.Length = 0;
                m_sbTemp.AppendFormat("{0}{1}", LA_LVLIMIT, goonzuSkillInfo.SKILL_GRADE_DETAIL);
                if (m_listLabelLimit.ContainsKey(goonzuSkillInfo.SKILL_GRADE_DETAIL) == false)
                {
                    la = GetControl<UILabel>(m_sbTemp.ToString());
                    m_listLabelLimit.Add(goonzuSkillInfo.SKILL_GRADE_DETAIL, la);
                }

                m_sbTemp.Length = 0;
                m_sbTemp.AppendFormat("{0}{1}", DT_LVLIMITBG, goonzuSkillInfo.SKILL_GRADE_DETAIL);
                if(m_listDrawTextureLimitBG.ContainsKey(goonzuSkillInfo.SKILL_GRADE_DETAIL) == false)
                {
                    dt = GetControl<UISprite>(m_sbTemp.ToString());
                    m_listDrawTextureLimitBG.Add(goonzuSkillInfo.SKILL_GRADE_DETAIL, dt);
                }
            }

            for (i = 0; i < goonzuSkillInfo.SKILL_TREE_CONDITION.Length; ++i)
            {
                // Zero or negative condition values are skipped, and each remaining value keys one
                // shared line sprite.
                if (0 >= goonzuSkillInfo.SKILL_TREE_CONDITION[i])
                    continue;

                m_sbTemp.Length = 0;
                m_sbTemp.AppendFormat("{0}{1}", DT_LINE, goonzuSkillInfo.SKILL_TREE_CONDITION[i]);
                if (m_listDrawTexture.ContainsKey(goonzuSkillInfo.SKILL_TREE_CONDITION[i]) == false)
                {
                    dt = GetControl<UISprite>(m_sbTemp.ToString());
                    m_listDrawTexture.Add(goonzuSkillInfo.SKILL_TREE_CONDITION[i], dt);
                }
            }

            m_sbTemp.Length = 0;
            m_sbTemp.AppendFormat("{0}{1}", DT_RESOURCEICON, goonzuSkillInfo.SKILL_GRADE_DETAIL);
            if (m_listResourceIcon.ContainsKey(goonzuSkillInfo.SKILL_GRADE_DETAIL) == false)
            {
                dtResourceIcon = GetControl<UISprite>(m_sbTemp.ToString());
                // As with tiers, a missing icon control is skipped instead of being added as null.
                if (dtResourceIcon != null)
                {
                    m_listResourceIcon.Add(goonzuSkillInfo.SKILL_GRADE_DETAIL, dtResourceIcon);
                }
            }
        }
    }

    public void InitData()
    {
        // Reads the highlight duration from the common-constant table into the shared
        // m_i64HighLightTime field.
        m_i64HighLightTime = COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.GOONZU_SKILL_ERROR_BUTTON_HIGHLIHGT_TIME);
    }

    public void Update()
    {
        // Once m_isBlinkErrorNode is set and m_i64NextUpdateTime has passed, this releases every
        // selection effect except the one for m_i32PrevSKILL_GRADE_DETAIL, then clears the flag so
        // the cleanup runs once.
        if (m_isBlinkErrorNode && m_i64NextUpdateTime <= Plugin_Common.GetCurTime())
        {
            foreach (int skillGradeDetail in m_listCurSelectEffect.Keys)
            {
                if (m_i32PrevSKILL_GRADE_DETAIL != skillGradeDetail)
                {
                    m_listCurSelectEffect[skillGradeDetail].ReleaseEffect();
                    // Removal is deferred to the next loop because changing a Dictionary while
                    // enumerating its Keys throws InvalidOperationException.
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
        // The selected kind is reset after refreshing, so the next click on any skill opens the
        // tooltip again.
        UpdateData();
        m_i32SelectedSkillKind = 0;
    }

    /// <summary>
    /// Updates dialog UI.
    /// </summary>
    public void UpdateData()
    {
        // Without character info nothing is refreshed and the controls keep their last state.
        NrMyCharInfo myCharInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;
        if (myCharInfo == null) return;

        UITextButton bt = null;
        UILabel la = null;
        UISprite dt = null;
        UISprite tier = null;
        UISprite dtResourceIcon = null;

        int i = 0;
        GoonzuSkill goonzuSkill = null;

        Dictionary<int, GOONZU_SKILL_KIND>.ValueCollection vcList = NrTSingleton<NrGoonzuSkillManager>.Instance.GetList();

        foreach (GOONZU_SKILL_KIND goonzuSkillInfo in vcList)
        {
            if (goonzuSkillInfo.TAB_IDX != 3)
                continue;

            // A null record is treated as an unlearned, level-0 skill in the sections below.
            goonzuSkill = myCharInfo.GetGoonzuSkillTemp(goonzuSkillInfo.SKILL_KIND);

            if (m_listButton.ContainsKey(goonzuSkillInfo.SKILL_GRADE_DETAIL))
            {
                bt = m_listButton[goonzuSkillInfo.SKILL_GRADE_DETAIL];

                if (goonzuSkill != null)
                {
                    // A level above 0 shows the button in colour and a level of 0 greys it; with a
                    // null record the button's grayscale state is left unchanged.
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
                    // An empty TIER hides the badge; otherwise it is greyed when the skill is
                    // missing or at level 0.
                    tier.SetGrayScale(goonzuSkill == null || 0 >= goonzuSkill.GetLevel());
                }
            }


            if (m_listResourceIcon.ContainsKey(goonzuSkillInfo.SKILL_GRADE_DETAIL))
            {
                dtResourceIcon = m_listResourceIcon[goonzuSkillInfo.SKILL_GRADE_DETAIL];
                // The icon sprite always comes from RESOURCE_ICON and uses the same grey rule as
                // the tier badge.
                dtResourceIcon.spriteName = goonzuSkillInfo.RESOURCE_ICON;
                dtResourceIcon.SetGrayScale(goonzuSkill == null || 0 >= goonzuSkill.GetLevel());
            }

            if (m_listLabel.ContainsKey(goonzuSkillInfo.SKILL_GRADE_DETAIL))
            {
                la = m_listLabel[goonzuSkillInfo.SKILL_GRADE_DETAIL];

                if (goonzuSkill != null)
                {
                    m_sbTemp.Length = 0;
                    // Produces the colour prefix plus "level/max", for example "2/10"; a missing
                    // skill shows "0/max" after a fixed colour tag.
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

                // The notice shows while the character level is below GOONZU_LEVEL_LIMIT. For
                // example, a limit of 40 and a level of 35 shows interface text "803" with "num"
                // set to 40; at level 40 or higher the label is emptied and both controls are
                // hidden.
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

                    // Condition values ending in 3 or 6 get the vertical disabled sprite and
                    // others the horizontal one; for example, 36 gives 36 % 10 = 6 (vertical) and
                    // 32 gives horizontal. Every line is reset here before any is enabled.
                    if ((goonzuSkillInfo.SKILL_TREE_CONDITION[i] % 10 == 3) || (goonzuSkillInfo.SKILL_TREE_CONDITION[i] % 10 == 6))
                        dt.spriteName = DISABLE_VERT_LINE;
                    else
                        dt.spriteName = DISABLE_HORZ_LINE;
                }
            }
        }

        bool isOpen = false;
        // The enabling pass runs only after all resets and never disables a line, so a line shared
        // through the same condition value stays enabled once any of its skills is maxed.
        foreach (GOONZU_SKILL_KIND goonzuSkillInfo in vcList)
        {
            isOpen = false;
            if (goonzuSkillInfo.TAB_IDX != 3)
                continue;

            goonzuSkill = myCharInfo.GetGoonzuSkillTemp(goonzuSkillInfo.SKILL_KIND);

            // A skill opens its lines only at or above SKILL_MAX_POINT; with a maximum of 10,
            // level 10 opens them and level 9 does not.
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
    }

    #endregion

    #region UICallback.

    /// <summary>
    /// Clicking the already-selected kind returns at once. The kind is stored before the null and
    /// TAB_IDX checks, so a failed click still blocks repeat clicks on that skill until SetData or
    /// OnClickBG resets it.
    /// </summary>
    void OnClickSkill(UITextButton button)
    {
        int skillKind = (int)button.data;

        if (m_i32SelectedSkillKind == skillKind)
            return;
        m_i32SelectedSkillKind = skillKind;

        NrMyCharInfo myCharInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;
        if (myCharInfo == null) return;

        GOONZU_SKILL_KIND goonzuSkillInfo = NrTSingleton<NrGoonzuSkillManager>.Instance.Get(skillKind);
        if (goonzuSkillInfo == null)
            return;

        if (goonzuSkillInfo.TAB_IDX != 3)
            return;

        DlgSkillToolTip dlgSkillToolTip = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DlgSkillToolTip>(G_ID.DLG_SKILLTOOLTIP);
        if (dlgSkillToolTip != null)
        {
            dlgSkillToolTip.Show();
            dlgSkillToolTip.SetData(skillKind);
            // The tooltip starts at half of manualWidth and slides over 0.1 s to centre; for
            // example, with a width of 1280 and a tooltip 300 wide it goes from 640 to 490.
            dlgSkillToolTip.SetPosition(new Vector3(MonoBehaviour_Singleton<UIMgr>.Instance.uiRoot2D.manualWidth / 2, 0.0f));
            LeanTween.moveLocalX(dlgSkillToolTip.root.gameObject, MonoBehaviour_Singleton<UIMgr>.Instance.uiRoot2D.manualWidth / 2 - (dlgSkillToolTip.size.x / 2.0f), 0.1f);
        }

        // The previous selection's effect is released first, so one click never leaves two tracked
        // effects.
        if (m_listCurSelectEffect.ContainsKey(m_i32PrevSKILL_GRADE_DETAIL))
        {
            m_listCurSelectEffect[m_i32PrevSKILL_GRADE_DETAIL].ReleaseEffect();
            m_listCurSelectEffect.Remove(m_i32PrevSKILL_GRADE_DETAIL);
        }

        GoonzuSkill goonzuSkill = myCharInfo.GetGoonzuSkillTemp(goonzuSkillInfo.SKILL_KIND);
        // Without a skill record the method stops before adding an effect, updating
        // m_i32PrevSKILL_GRADE_DETAIL or refreshing.
        if (goonzuSkill == null)
            return;

        SelectionObjectEffect selEffect = null;
        if (m_listCurSelectEffect.ContainsKey(goonzuSkillInfo.SKILL_GRADE_DETAIL) == false)
        {
            selEffect = button.gameObject.AddComponent<SelectionObjectEffect>();
            if (0 < goonzuSkill.GetLevel())
                selEffect.SetGrayscale(false);
            else
                selEffect.SetGrayscale(true);
            m_listCurSelectEffect.Add(goonzuSkillInfo.SKILL_GRADE_DETAIL, selEffect);
        }

        // The stored grade is what OnClickBG, later clicks and Update use to find the current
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
    /// Resets the selection, closes the tooltip dialog, releases the tracked effect for the last
    /// grade and refreshes the panel.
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
