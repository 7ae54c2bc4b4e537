/*
 * Builds and refreshes a skill-tree panel for the skill kinds whose TAB_IDX is 1. Init finds
 * controls by a name prefix plus a number and caches them in dictionaries keyed by that number.
 * UpdateData then reads the character's levels for those kinds and recolours the buttons, tier
 * sprites, level labels, level-limit notices and connecting lines. OnClickSkill opens a tooltip,
 * moves the selection effect onto the clicked button and refreshes, while OnClickBG closes the
 * tooltip and drops the effect. Init must run before UpdateData, which only touches controls that
 * Init has cached.
 */
using System;
using System.Collections.Generic;
using GAME;
using UnityEngine;

public class DlgGoonzuBattleSkill : DlgGoonzuSkillBase, IDlgGoonzuSkill
{
	public DlgGoonzuBattleSkill()
	{
	}

	public override void Init()
	{
		this.resourceDlgPath = "Goonzu/dlg_battleskill_mobile";
		base.Init();
		this.m_BT_BG = base.GetControl<UITextButton>("BT_BG");
		this.m_BT_BG.Click = new Action<UITextButton>(this.OnClickBG);
		// Each control name is a prefix constant followed by a number; for example, a
		// SKILL_GRADE_DETAIL of 12 looks up the button named BT_SKILL followed by 12.
		int conditionIdx = 0;
		UITextButton skillButton = null;
		UILabel skillLabel = null;
		UISprite sprite = null;
		UISprite tierSprite = null;
		Dictionary<int, GOONZU_SKILL_KIND>.ValueCollection skillKinds = NrTSingleton<NrGoonzuSkillManager>.Instance.GetList();
		foreach (GOONZU_SKILL_KIND skillInfo in skillKinds)
		{
			if (skillInfo.TAB_IDX == 1)
			{
				// m_sbTemp is one shared builder, so it is emptied before every name is built.
				this.m_sbTemp.Length = 0;
				this.m_sbTemp.AppendFormat("{0}{1}", DlgGoonzuBattleSkill.BT_SKILL, skillInfo.SKILL_GRADE_DETAIL);
				// If several kinds share a grade detail, the first one cached keeps the button,
				// and its SKILL_KIND stays in button.data.
				if (!this.m_listButton.ContainsKey(skillInfo.SKILL_GRADE_DETAIL))
				{
					skillButton = base.GetControl<UITextButton>(this.m_sbTemp.ToString());
					// The drag-scroll component and collider let the button receive clicks and
					// pass drags on to the enclosing scroll view.
					skillButton.gameObject.AddComponent<UIDragScrollView>();
					NGUITools.AddWidgetCollider(skillButton.gameObject);
					skillButton.Click = new Action<UITextButton>(this.OnClickSkill);
					skillButton.data = skillInfo.SKILL_KIND;
					this.m_listButton.Add(skillInfo.SKILL_GRADE_DETAIL, skillButton);
				}
				this.m_sbTemp.Length = 0;
				this.m_sbTemp.AppendFormat("{0}{1}", DlgGoonzuBattleSkill.DT_TIER, skillInfo.SKILL_GRADE_DETAIL);
				if (!this.m_listTier.ContainsKey(skillInfo.SKILL_GRADE_DETAIL))
				{
					tierSprite = base.GetControl<UISprite>(this.m_sbTemp.ToString());
					// A tier sprite is optional; when none is found, no entry is stored and
					// UpdateData leaves that slot alone.
					if (tierSprite != null)
					{
						this.m_listTier.Add(skillInfo.SKILL_GRADE_DETAIL, tierSprite);
					}
				}
				this.m_sbTemp.Length = 0;
				this.m_sbTemp.AppendFormat("{0}{1}", DlgGoonzuBattleSkill.LA_SKILL_LEARN, skillInfo.SKILL_GRADE_DETAIL);
				if (!this.m_listLabel.ContainsKey(skillInfo.SKILL_GRADE_DETAIL))
				{
					skillLabel = base.GetControl<UILabel>(this.m_sbTemp.ToString());
					this.m_listLabel.Add(skillInfo.SKILL_GRADE_DETAIL, skillLabel);
				}
				// The level-limit label and its background are looked up only for kinds with
				// SKILL_ACTIVE equal to 1.
				if (skillInfo.SKILL_ACTIVE == 1)
				{
					this.m_sbTemp.Length = 0;
					this.m_sbTemp.AppendFormat("{0}{1}", DlgGoonzuBattleSkill.LA_LVLIMIT, skillInfo.SKILL_GRADE_DETAIL);
					if (!this.m_listLabelLimit.ContainsKey(skillInfo.SKILL_GRADE_DETAIL))
					{
						skillLabel = base.GetControl<UILabel>(this.m_sbTemp.ToString());
						this.m_listLabelLimit.Add(skillInfo.SKILL_GRADE_DETAIL, skillLabel);
					}
					this.m_sbTemp.Length = 0;
					this.m_sbTemp.AppendFormat("{0}{1}", DlgGoonzuBattleSkill.DT_LVLIMITBG, skillInfo.SKILL_GRADE_DETAIL);
					if (!this.m_listDrawTextureLimitBG.ContainsKey(skillInfo.SKILL_GRADE_DETAIL))
					{
						sprite = base.GetControl<UISprite>(this.m_sbTemp.ToString());
						this.m_listDrawTextureLimitBG.Add(skillInfo.SKILL_GRADE_DETAIL, sprite);
					}
				}
				// Line sprites are keyed by the condition value itself, not by grade detail, so
				// kinds naming the same condition share one sprite; zero or negative values are
				// skipped.
				for (conditionIdx = 0; conditionIdx < skillInfo.SKILL_TREE_CONDITION.Length; conditionIdx++)
				{
					if (0 < skillInfo.SKILL_TREE_CONDITION[conditionIdx])
					{
						this.m_sbTemp.Length = 0;
						this.m_sbTemp.AppendFormat("{0}{1}", DlgGoonzuBattleSkill.DT_LINE, skillInfo.SKILL_TREE_CONDITION[conditionIdx]);
						if (!this.m_listDrawTexture.ContainsKey(skillInfo.SKILL_TREE_CONDITION[conditionIdx]))
						{
							sprite = base.GetControl<UISprite>(this.m_sbTemp.ToString());
							this.m_listDrawTexture.Add(skillInfo.SKILL_TREE_CONDITION[conditionIdx], sprite);
						}
					}
				}
			}
		}
	}

	public void InitData()
	{
		this.m_i64HighLightTime = COMMON_CONSTANT_Manager.GetInstance().GetValue(eCOMMON_CONSTANT.CC_PROLOGUE_0);
	}

	public void Update()
	{
		// This runs only while m_isBlinkErrorNode is set and the current time has reached
		// m_i64NextUpdateTime; it then releases every selection effect except the one at
		// m_i32PrevSKILL_GRADE_DETAIL.
		if (this.m_isBlinkErrorNode && this.m_i64NextUpdateTime <= Plugin_Common.GetCurTime())
		{
			foreach (int gradeDetail in this.m_listCurSelectEffect.Keys)
			{
				if (this.m_i32PrevSKILL_GRADE_DETAIL != gradeDetail)
				{
					this.m_listCurSelectEffect[gradeDetail].ReleaseEffect();
					this.m_listDeleteSelectEffect.Add(gradeDetail);
				}
			}
			// Keys are removed after the first loop ends, because removing them from the
			// dictionary during its own enumeration would throw InvalidOperationException.
			foreach (int key in this.m_listDeleteSelectEffect)
			{
				this.m_listCurSelectEffect.Remove(key);
			}
			this.m_listDeleteSelectEffect.Clear();
			this.m_isBlinkErrorNode = false;
		}
	}

	public void SetData()
	{
		this.UpdateData();
		// Clearing the selected kind means the next click on any skill, even the one clicked last,
		// gets past the same-kind check in OnClickSkill.
		this.m_i32SelectedSkillKind = 0;
	}

	public void UpdateData()
	{
		NrMyCharInfo nrMyCharInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;
		if (nrMyCharInfo == null)
		{
			return;
		}
		UITextButton skillButton = null;
		UILabel skillLabel = null;
		UISprite sprite = null;
		UISprite tierSprite = null;
		int conditionIdx = 0;
		GoonzuSkill goonzuSkill = null;
		Dictionary<int, GOONZU_SKILL_KIND>.ValueCollection skillKinds = NrTSingleton<NrGoonzuSkillManager>.Instance.GetList();
		foreach (GOONZU_SKILL_KIND skillInfo in skillKinds)
		{
			if (skillInfo.TAB_IDX == 1)
			{
				// A null skill is treated as unlearned throughout: its button, effect and tier are
				// greyed and its label shows zero.
				goonzuSkill = nrMyCharInfo.GetGoonzuSkillTemp(skillInfo.SKILL_KIND);
				if (this.m_listButton.ContainsKey(skillInfo.SKILL_GRADE_DETAIL))
				{
					skillButton = this.m_listButton[skillInfo.SKILL_GRADE_DETAIL];
					if (goonzuSkill != null)
					{
						if (0 < goonzuSkill.GetLevel())
						{
							skillButton.bg_Sprite.SetGrayScale(false);
						}
						else
						{
							skillButton.bg_Sprite.SetGrayScale(true);
						}
						if (this.m_listCurSelectEffect.ContainsKey(skillInfo.SKILL_GRADE_DETAIL))
						{
							if (0 < goonzuSkill.GetLevel())
							{
								this.m_listCurSelectEffect[skillInfo.SKILL_GRADE_DETAIL].SetGrayscale(false);
							}
							else
							{
								this.m_listCurSelectEffect[skillInfo.SKILL_GRADE_DETAIL].SetGrayscale(true);
							}
						}
					}
				}
				if (this.m_listTier.ContainsKey(skillInfo.SKILL_GRADE_DETAIL))
				{
					tierSprite = this.m_listTier[skillInfo.SKILL_GRADE_DETAIL];
					bool hasTier = !string.IsNullOrEmpty(skillInfo.TIER);
					tierSprite.gameObject.SetActive(hasTier);
					if (hasTier)
					{
						tierSprite.spriteName = skillInfo.TIER;
						tierSprite.SetGrayScale(goonzuSkill == null || 0 >= goonzuSkill.GetLevel());
					}
				}
				if (this.m_listLabel.ContainsKey(skillInfo.SKILL_GRADE_DETAIL))
				{
					skillLabel = this.m_listLabel[skillInfo.SKILL_GRADE_DETAIL];
					if (goonzuSkill != null)
					{
						this.m_sbTemp.Length = 0;
						// The label reads colour tag, level, slash, maximum; for example, level 3
						// of a 5-point skill shows the skill's colour string followed by 3/5.
						this.m_sbTemp.AppendFormat("{0}{1}/{2}", goonzuSkill.GetColorString(), goonzuSkill.GetLevel(), skillInfo.SKILL_MAX_POINT);
					}
					else
					{
						this.m_sbTemp.Length = 0;
						// With no skill the label uses a fixed colour tag and a level of 0, e.g.
						// 0/5.
						this.m_sbTemp.AppendFormat("[7F7F7F]0/{0}", skillInfo.SKILL_MAX_POINT);
					}
					skillLabel.text = this.m_sbTemp.ToString();
				}
				if (skillInfo.SKILL_ACTIVE == 1)
				{
					if (this.m_listLabelLimit.ContainsKey(skillInfo.SKILL_GRADE_DETAIL) && this.m_listDrawTextureLimitBG.ContainsKey(skillInfo.SKILL_GRADE_DETAIL))
					{
						skillLabel = this.m_listLabelLimit[skillInfo.SKILL_GRADE_DETAIL];
						sprite = this.m_listDrawTextureLimitBG[skillInfo.SKILL_GRADE_DETAIL];
						// Below the required character level, the text with interface key 803 is
						// shown, with its num parameter replaced by the limit; otherwise the
						// notice and its background are hidden.
						if (nrMyCharInfo.GetLevel() < skillInfo.GOONZU_LEVEL_LIMIT)
						{
							this.m_strFormat = NrTSingleton<TableText>.Instance.GetTextByInterface("803");
							NrTSingleton<CTextParser>.Instance.ReplaceParam(ref this.m_strContents, new object[]
							{
								this.m_strFormat,
								"num",
								skillInfo.GOONZU_LEVEL_LIMIT
							});
							skillLabel.text = this.m_strContents;
							skillLabel.gameObject.SetActive(true);
							sprite.gameObject.SetActive(true);
						}
						else
						{
							skillLabel.text = string.Empty;
							skillLabel.gameObject.SetActive(false);
							sprite.gameObject.SetActive(false);
						}
					}
				}
				// First pass: every line is reset to its disabled sprite. Values ending in 3 or 6
				// are vertical, e.g. 23 gives a vertical line and 24 a horizontal one.
				for (conditionIdx = 0; conditionIdx < skillInfo.SKILL_TREE_CONDITION.Length; conditionIdx++)
				{
					if (this.m_listDrawTexture.ContainsKey(skillInfo.SKILL_TREE_CONDITION[conditionIdx]))
					{
						sprite = this.m_listDrawTexture[skillInfo.SKILL_TREE_CONDITION[conditionIdx]];
						if (skillInfo.SKILL_TREE_CONDITION[conditionIdx] % 10 == 3 || skillInfo.SKILL_TREE_CONDITION[conditionIdx] % 10 == 6)
						{
							sprite.spriteName = DlgGoonzuBattleSkill.DISABLE_VERT_LINE;
						}
						else
						{
							sprite.spriteName = DlgGoonzuBattleSkill.DISABLE_HORZ_LINE;
						}
					}
				}
			}
		}
		// Second pass, run only after all resets: a line shared by several kinds ends up enabled
		// if any of them is maxed, which a single pass could undo by resetting it later.
		bool isMaxed = false;
		foreach (GOONZU_SKILL_KIND skillInfo in skillKinds)
		{
			isMaxed = false;
			if (skillInfo.TAB_IDX == 1)
			{
				goonzuSkill = nrMyCharInfo.GetGoonzuSkillTemp(skillInfo.SKILL_KIND);
				// A skill counts as maxed once its level reaches SKILL_MAX_POINT, e.g. 5 of 5.
				if (goonzuSkill != null && skillInfo.SKILL_MAX_POINT <= goonzuSkill.GetLevel())
				{
					isMaxed = true;
				}
				for (conditionIdx = 0; conditionIdx < skillInfo.SKILL_TREE_CONDITION.Length; conditionIdx++)
				{
					if (this.m_listDrawTexture.ContainsKey(skillInfo.SKILL_TREE_CONDITION[conditionIdx]))
					{
						sprite = this.m_listDrawTexture[skillInfo.SKILL_TREE_CONDITION[conditionIdx]];
						if (skillInfo.SKILL_TREE_CONDITION[conditionIdx] % 10 == 3 || skillInfo.SKILL_TREE_CONDITION[conditionIdx] % 10 == 6)
						{
							if (isMaxed)
							{
								sprite.spriteName = DlgGoonzuBattleSkill.ENABLE_VERT_LINE;
							}
						}
						else if (isMaxed)
						{
							sprite.spriteName = DlgGoonzuBattleSkill.ENABLE_HORZ_LINE;
						}
					}
				}
			}
		}
	}

	private void OnClickSkill(UITextButton button)
	{
		// button.data holds the SKILL_KIND stored in Init.
		int skillKind = (int)button.data;
		if (this.m_i32SelectedSkillKind == skillKind)
		{
			return;
		}
		// The kind is recorded before the checks below, so a click that fails them still blocks a
		// repeat click on the same kind.
		this.m_i32SelectedSkillKind = skillKind;
		NrMyCharInfo nrMyCharInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;
		if (nrMyCharInfo == null)
		{
			return;
		}
		GOONZU_SKILL_KIND skillInfo = NrTSingleton<NrGoonzuSkillManager>.Instance.Get(skillKind);
		if (skillInfo == null)
		{
			return;
		}
		if (skillInfo.TAB_IDX != 1)
		{
			return;
		}
		DlgSkillToolTip dlgSkillToolTip = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DlgSkillToolTip>(G_ID.DLG_SKILLTOOLTIP, string.Empty);
		if (dlgSkillToolTip != null)
		{
			dlgSkillToolTip.Show();
			dlgSkillToolTip.SetData(skillKind);
			// The tooltip starts at half the reference width and slides over 0.1 s to half the
			// width minus half its own width; with manualWidth 1280 and a 400-wide tooltip, it
			// moves from 640 to 440.
			dlgSkillToolTip.SetPosition(new Vector3((float)(MonoBehaviour_Singleton<UIMgr>.Instance.uiRoot2D.manualWidth / 2), 0f));
			LeanTween.moveLocalX(dlgSkillToolTip.root.gameObject, (float)(MonoBehaviour_Singleton<UIMgr>.Instance.uiRoot2D.manualWidth / 2) - dlgSkillToolTip.size.x / 2f, 0.1f);
		}
		// The previous effect is released before the null check below, so a click on a skill the
		// character lacks leaves no effect shown.
		if (this.m_listCurSelectEffect.ContainsKey(this.m_i32PrevSKILL_GRADE_DETAIL))
		{
			this.m_listCurSelectEffect[this.m_i32PrevSKILL_GRADE_DETAIL].ReleaseEffect();
			this.m_listCurSelectEffect.Remove(this.m_i32PrevSKILL_GRADE_DETAIL);
		}
		GoonzuSkill goonzuSkill = nrMyCharInfo.GetGoonzuSkillTemp(skillInfo.SKILL_KIND);
		if (goonzuSkill == null)
		{
			return;
		}
		SelectionObjectEffect selectionObjectEffect = null;
		if (!this.m_listCurSelectEffect.ContainsKey(skillInfo.SKILL_GRADE_DETAIL))
		{
			// The effect is attached as a component on the clicked button and tracked by grade
			// detail so that it can be released later.
			selectionObjectEffect = button.gameObject.AddComponent<SelectionObjectEffect>();
			this.m_listCurSelectEffect.Add(skillInfo.SKILL_GRADE_DETAIL, selectionObjectEffect);
		}
		// This is the grade detail that OnClickBG, the next click and Update use to find the
		// current effect.
		this.m_i32PrevSKILL_GRADE_DETAIL = skillInfo.SKILL_GRADE_DETAIL;
		this.UpdateData();
		// The click is reported to the event condition handler under the INVEN_POPUP id and the
		// BT_SKILL name, together with the kind.
		NrTSingleton<EventConditionHandler>.Instance.FormButtonClick.OnTrigger(G_ID.INVEN_POPUP, DlgGoonzuBattleSkill.BT_SKILL, skillKind);
	}

	/// <summary>
	/// Adapts the button's Action&lt;UITextButton&gt; callback to the public parameterless
	/// overload.
	/// </summary>
	private void OnClickBG(UITextButton obj)
	{
		this.OnClickBG();
	}

	/// <summary>
	/// Resets the selection fully: it clears the kind, closes the tooltip, releases the current
	/// effect and refreshes the panel so the display matches the cleared state.
	/// </summary>
	public void OnClickBG()
	{
		this.m_i32SelectedSkillKind = 0;
		MonoBehaviour_Singleton<UIMgr>.Instance.Close(G_ID.DLG_SKILLTOOLTIP, string.Empty);
		if (this.m_listCurSelectEffect.ContainsKey(this.m_i32PrevSKILL_GRADE_DETAIL))
		{
			this.m_listCurSelectEffect[this.m_i32PrevSKILL_GRADE_DETAIL].ReleaseEffect();
			this.m_listCurSelectEffect.Remove(this.m_i32PrevSKILL_GRADE_DETAIL);
		}
		this.UpdateData();
	}
}
