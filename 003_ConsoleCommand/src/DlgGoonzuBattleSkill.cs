using System;
using System.Collections.Generic;
using GAME;
using UnityEngine;

/// <summary>
/// Battle-skill tree screen: only skills with TAB_IDX 1 appear here, and every per-skill widget map
/// is keyed by SKILL_GRADE_DETAIL, not SKILL_KIND.
/// </summary>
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
		int num = 0;
		UITextButton uitextButton = null;
		UILabel value = null;
		UISprite uisprite = null;
		UISprite uisprite2 = null;
		Dictionary<int, GOONZU_SKILL_KIND>.ValueCollection list = NrTSingleton<NrGoonzuSkillManager>.Instance.GetList();
		foreach (GOONZU_SKILL_KIND goonzu_SKILL_KIND in list)
		{
			if (goonzu_SKILL_KIND.TAB_IDX == 1)
			{
				this.m_sbTemp.Length = 0;
				this.m_sbTemp.AppendFormat("{0}{1}", DlgGoonzuBattleSkill.BT_SKILL, goonzu_SKILL_KIND.SKILL_GRADE_DETAIL);
				// Each lookup is guarded by ContainsKey, so calling Init more than once, or two
				// skills sharing a SKILL_GRADE_DETAIL, never adds a duplicate key. The first skill
				// seen keeps the widget.
				if (!this.m_listButton.ContainsKey(goonzu_SKILL_KIND.SKILL_GRADE_DETAIL))
				{
					// The control name is the prefix plus SKILL_GRADE_DETAIL, so the prefab must
					// hold one button per grade. UIDragScrollView lets a drag that starts on a
					// button still scroll the tree.
					uitextButton = base.GetControl<UITextButton>(this.m_sbTemp.ToString());
					uitextButton.gameObject.AddComponent<UIDragScrollView>();
					NGUITools.AddWidgetCollider(uitextButton.gameObject);
					uitextButton.Click = new Action<UITextButton>(this.OnClickSkill);
					// data holds SKILL_KIND. OnClickSkill casts it back to int to identify the
					// skill.
					uitextButton.data = goonzu_SKILL_KIND.SKILL_KIND;
					this.m_listButton.Add(goonzu_SKILL_KIND.SKILL_GRADE_DETAIL, uitextButton);
				}
				this.m_sbTemp.Length = 0;
				this.m_sbTemp.AppendFormat("{0}{1}", DlgGoonzuBattleSkill.DT_TIER, goonzu_SKILL_KIND.SKILL_GRADE_DETAIL);
				if (!this.m_listTier.ContainsKey(goonzu_SKILL_KIND.SKILL_GRADE_DETAIL))
				{
					uisprite2 = base.GetControl<UISprite>(this.m_sbTemp.ToString());
					// Tier badges are optional in the prefab, so a missing one is skipped rather
					// than stored as null.
					if (uisprite2 != null)
					{
						this.m_listTier.Add(goonzu_SKILL_KIND.SKILL_GRADE_DETAIL, uisprite2);
					}
				}
				this.m_sbTemp.Length = 0;
				this.m_sbTemp.AppendFormat("{0}{1}", DlgGoonzuBattleSkill.LA_SKILL_LEARN, goonzu_SKILL_KIND.SKILL_GRADE_DETAIL);
				if (!this.m_listLabel.ContainsKey(goonzu_SKILL_KIND.SKILL_GRADE_DETAIL))
				{
					value = base.GetControl<UILabel>(this.m_sbTemp.ToString());
					this.m_listLabel.Add(goonzu_SKILL_KIND.SKILL_GRADE_DETAIL, value);
				}
				// Level-limit notices exist only for active skills (SKILL_ACTIVE == 1).
				if (goonzu_SKILL_KIND.SKILL_ACTIVE == 1)
				{
					this.m_sbTemp.Length = 0;
					this.m_sbTemp.AppendFormat("{0}{1}", DlgGoonzuBattleSkill.LA_LVLIMIT, goonzu_SKILL_KIND.SKILL_GRADE_DETAIL);
					if (!this.m_listLabelLimit.ContainsKey(goonzu_SKILL_KIND.SKILL_GRADE_DETAIL))
					{
						value = base.GetControl<UILabel>(this.m_sbTemp.ToString());
						this.m_listLabelLimit.Add(goonzu_SKILL_KIND.SKILL_GRADE_DETAIL, value);
					}
					this.m_sbTemp.Length = 0;
					this.m_sbTemp.AppendFormat("{0}{1}", DlgGoonzuBattleSkill.DT_LVLIMITBG, goonzu_SKILL_KIND.SKILL_GRADE_DETAIL);
					if (!this.m_listDrawTextureLimitBG.ContainsKey(goonzu_SKILL_KIND.SKILL_GRADE_DETAIL))
					{
						uisprite = base.GetControl<UISprite>(this.m_sbTemp.ToString());
						this.m_listDrawTextureLimitBG.Add(goonzu_SKILL_KIND.SKILL_GRADE_DETAIL, uisprite);
					}
				}
				// Link lines are keyed by the link id itself, not by skill. A link shared by
				// several skills gets one sprite, and ids of 0 or below mean no link.
				for (num = 0; num < goonzu_SKILL_KIND.SKILL_TREE_CONDITION.Length; num++)
				{
					if (0 < goonzu_SKILL_KIND.SKILL_TREE_CONDITION[num])
					{
						this.m_sbTemp.Length = 0;
						this.m_sbTemp.AppendFormat("{0}{1}", DlgGoonzuBattleSkill.DT_LINE, goonzu_SKILL_KIND.SKILL_TREE_CONDITION[num]);
						if (!this.m_listDrawTexture.ContainsKey(goonzu_SKILL_KIND.SKILL_TREE_CONDITION[num]))
						{
							uisprite = base.GetControl<UISprite>(this.m_sbTemp.ToString());
							this.m_listDrawTexture.Add(goonzu_SKILL_KIND.SKILL_TREE_CONDITION[num], uisprite);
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

	/// <summary>
	/// After a blink, once m_i64NextUpdateTime has passed, this drops every selection effect except
	/// the one on the current selection.
	/// </summary>
	public void Update()
	{
		if (this.m_isBlinkErrorNode && this.m_i64NextUpdateTime <= Plugin_Common.GetCurTime())
		{
			foreach (int num in this.m_listCurSelectEffect.Keys)
			{
				if (this.m_i32PrevSKILL_GRADE_DETAIL != num)
				{
					this.m_listCurSelectEffect[num].ReleaseEffect();
					this.m_listDeleteSelectEffect.Add(num);
				}
			}
			// Removal is deferred to a second list because the dictionary cannot change while its
			// Keys are being enumerated.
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
		// Cleared after refreshing, so the next tap on any skill is treated as a new selection.
		this.m_i32SelectedSkillKind = 0;
	}

	public void UpdateData()
	{
		NrMyCharInfo nrMyCharInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;
		if (nrMyCharInfo == null)
		{
			return;
		}
		UITextButton uitextButton = null;
		UILabel uilabel = null;
		UISprite uisprite = null;
		UISprite uisprite2 = null;
		int num = 0;
		GoonzuSkill goonzuSkill = null;
		Dictionary<int, GOONZU_SKILL_KIND>.ValueCollection list = NrTSingleton<NrGoonzuSkillManager>.Instance.GetList();
		foreach (GOONZU_SKILL_KIND goonzu_SKILL_KIND in list)
		{
			if (goonzu_SKILL_KIND.TAB_IDX == 1)
			{
				// A null skill means it is not learned. Its button is then left untouched, while
				// its tier badge greys and its label reads 0/max.
				goonzuSkill = nrMyCharInfo.GetGoonzuSkillTemp(goonzu_SKILL_KIND.SKILL_KIND);
				if (this.m_listButton.ContainsKey(goonzu_SKILL_KIND.SKILL_GRADE_DETAIL))
				{
					uitextButton = this.m_listButton[goonzu_SKILL_KIND.SKILL_GRADE_DETAIL];
					if (goonzuSkill != null)
					{
						if (0 < goonzuSkill.GetLevel())
						{
							uitextButton.bg_Sprite.SetGrayScale(false);
						}
						else
						{
							uitextButton.bg_Sprite.SetGrayScale(true);
						}
						if (this.m_listCurSelectEffect.ContainsKey(goonzu_SKILL_KIND.SKILL_GRADE_DETAIL))
						{
							if (0 < goonzuSkill.GetLevel())
							{
								this.m_listCurSelectEffect[goonzu_SKILL_KIND.SKILL_GRADE_DETAIL].SetGrayscale(false);
							}
							else
							{
								this.m_listCurSelectEffect[goonzu_SKILL_KIND.SKILL_GRADE_DETAIL].SetGrayscale(true);
							}
						}
					}
				}
				if (this.m_listTier.ContainsKey(goonzu_SKILL_KIND.SKILL_GRADE_DETAIL))
				{
					uisprite2 = this.m_listTier[goonzu_SKILL_KIND.SKILL_GRADE_DETAIL];
					bool flag = !string.IsNullOrEmpty(goonzu_SKILL_KIND.TIER);
					uisprite2.gameObject.SetActive(flag);
					if (flag)
					{
						uisprite2.spriteName = goonzu_SKILL_KIND.TIER;
						// Grey when the skill is unlearned or at level 0.
						uisprite2.SetGrayScale(goonzuSkill == null || 0 >= goonzuSkill.GetLevel());
					}
				}
				if (this.m_listLabel.ContainsKey(goonzu_SKILL_KIND.SKILL_GRADE_DETAIL))
				{
					uilabel = this.m_listLabel[goonzu_SKILL_KIND.SKILL_GRADE_DETAIL];
					if (goonzuSkill != null)
					{
						this.m_sbTemp.Length = 0;
						// Example: a level 3 skill with SKILL_MAX_POINT 5 shows its colour code
						// followed by "3/5".
						this.m_sbTemp.AppendFormat("{0}{1}/{2}", goonzuSkill.GetColorString(), goonzuSkill.GetLevel(), goonzu_SKILL_KIND.SKILL_MAX_POINT);
					}
					else
					{
						this.m_sbTemp.Length = 0;
						this.m_sbTemp.AppendFormat("[7F7F7F]0/{0}", goonzu_SKILL_KIND.SKILL_MAX_POINT);
					}
					uilabel.text = this.m_sbTemp.ToString();
				}
				if (goonzu_SKILL_KIND.SKILL_ACTIVE == 1)
				{
					if (this.m_listLabelLimit.ContainsKey(goonzu_SKILL_KIND.SKILL_GRADE_DETAIL) && this.m_listDrawTextureLimitBG.ContainsKey(goonzu_SKILL_KIND.SKILL_GRADE_DETAIL))
					{
						uilabel = this.m_listLabelLimit[goonzu_SKILL_KIND.SKILL_GRADE_DETAIL];
						uisprite = this.m_listDrawTextureLimitBG[goonzu_SKILL_KIND.SKILL_GRADE_DETAIL];
						// The notice shows only while the character's level is below the skill's
						// GOONZU_LEVEL_LIMIT; "num" in the text is replaced by that limit.
						if (nrMyCharInfo.GetLevel() < goonzu_SKILL_KIND.GOONZU_LEVEL_LIMIT)
						{
							this.m_strFormat = NrTSingleton<TableText>.Instance.GetTextByInterface("803");
							NrTSingleton<CTextParser>.Instance.ReplaceParam(ref this.m_strContents, new object[]
							{
								this.m_strFormat,
								"num",
								goonzu_SKILL_KIND.GOONZU_LEVEL_LIMIT
							});
							uilabel.text = this.m_strContents;
							uilabel.gameObject.SetActive(true);
							uisprite.gameObject.SetActive(true);
						}
						else
						{
							uilabel.text = string.Empty;
							uilabel.gameObject.SetActive(false);
							uisprite.gameObject.SetActive(false);
						}
					}
				}
				for (num = 0; num < goonzu_SKILL_KIND.SKILL_TREE_CONDITION.Length; num++)
				{
					if (this.m_listDrawTexture.ContainsKey(goonzu_SKILL_KIND.SKILL_TREE_CONDITION[num]))
					{
						uisprite = this.m_listDrawTexture[goonzu_SKILL_KIND.SKILL_TREE_CONDITION[num]];
						// A link id ending in 3 or 6 takes the vertical line sprite; every other
						// id takes the horizontal one. UpdateData relies on the same rule when it
						// lights links.
						if (goonzu_SKILL_KIND.SKILL_TREE_CONDITION[num] % 10 == 3 || goonzu_SKILL_KIND.SKILL_TREE_CONDITION[num] % 10 == 6)
						{
							uisprite.spriteName = DlgGoonzuBattleSkill.DISABLE_VERT_LINE;
						}
						else
						{
							uisprite.spriteName = DlgGoonzuBattleSkill.DISABLE_HORZ_LINE;
						}
					}
				}
			}
		}
		// Second pass. Every link is reset to disabled first, so a link is lit only when a skill
		// naming it as a tree condition has reached SKILL_MAX_POINT. Merging the passes would let
		// a later reset undo an earlier lighting.
		bool flag2 = false;
		foreach (GOONZU_SKILL_KIND goonzu_SKILL_KIND2 in list)
		{
			flag2 = false;
			if (goonzu_SKILL_KIND2.TAB_IDX == 1)
			{
				goonzuSkill = nrMyCharInfo.GetGoonzuSkillTemp(goonzu_SKILL_KIND2.SKILL_KIND);
				if (goonzuSkill != null && goonzu_SKILL_KIND2.SKILL_MAX_POINT <= goonzuSkill.GetLevel())
				{
					flag2 = true;
				}
				for (num = 0; num < goonzu_SKILL_KIND2.SKILL_TREE_CONDITION.Length; num++)
				{
					if (this.m_listDrawTexture.ContainsKey(goonzu_SKILL_KIND2.SKILL_TREE_CONDITION[num]))
					{
						uisprite = this.m_listDrawTexture[goonzu_SKILL_KIND2.SKILL_TREE_CONDITION[num]];
						if (goonzu_SKILL_KIND2.SKILL_TREE_CONDITION[num] % 10 == 3 || goonzu_SKILL_KIND2.SKILL_TREE_CONDITION[num] % 10 == 6)
						{
							if (flag2)
							{
								uisprite.spriteName = DlgGoonzuBattleSkill.ENABLE_VERT_LINE;
							}
						}
						else if (flag2)
						{
							uisprite.spriteName = DlgGoonzuBattleSkill.ENABLE_HORZ_LINE;
						}
					}
				}
			}
		}
	}

	private void OnClickSkill(UITextButton button)
	{
		int num = (int)button.data;
		// Tapping the selected skill again does nothing. Selection is stored even if later checks
		// bail out.
		if (this.m_i32SelectedSkillKind == num)
		{
			return;
		}
		this.m_i32SelectedSkillKind = num;
		NrMyCharInfo nrMyCharInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;
		if (nrMyCharInfo == null)
		{
			return;
		}
		GOONZU_SKILL_KIND goonzu_SKILL_KIND = NrTSingleton<NrGoonzuSkillManager>.Instance.Get(num);
		if (goonzu_SKILL_KIND == null)
		{
			return;
		}
		if (goonzu_SKILL_KIND.TAB_IDX != 1)
		{
			return;
		}
		DlgSkillToolTip dlgSkillToolTip = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DlgSkillToolTip>(G_ID.DLG_SKILLTOOLTIP, string.Empty);
		if (dlgSkillToolTip != null)
		{
			dlgSkillToolTip.Show();
			dlgSkillToolTip.SetData(num);
			// The tooltip starts at half the UI root's manual width, then slides left by half its
			// own width over 0.1 seconds.
			dlgSkillToolTip.SetPosition(new Vector3((float)(MonoBehaviour_Singleton<UIMgr>.Instance.uiRoot2D.manualWidth / 2), 0f));
			LeanTween.moveLocalX(dlgSkillToolTip.root.gameObject, (float)(MonoBehaviour_Singleton<UIMgr>.Instance.uiRoot2D.manualWidth / 2) - dlgSkillToolTip.size.x / 2f, 0.1f);
		}
		// The previous highlight is released before the new one is added, so at most one selection
		// effect stays after a click.
		if (this.m_listCurSelectEffect.ContainsKey(this.m_i32PrevSKILL_GRADE_DETAIL))
		{
			this.m_listCurSelectEffect[this.m_i32PrevSKILL_GRADE_DETAIL].ReleaseEffect();
			this.m_listCurSelectEffect.Remove(this.m_i32PrevSKILL_GRADE_DETAIL);
		}
		GoonzuSkill goonzuSkill = nrMyCharInfo.GetGoonzuSkillTemp(goonzu_SKILL_KIND.SKILL_KIND);
		// An unlearned skill still opens its tooltip but gets no highlight, and UpdateData is not
		// run for it.
		if (goonzuSkill == null)
		{
			return;
		}
		SelectionObjectEffect selectionObjectEffect = null;
		if (!this.m_listCurSelectEffect.ContainsKey(goonzu_SKILL_KIND.SKILL_GRADE_DETAIL))
		{
			selectionObjectEffect = button.gameObject.AddComponent<SelectionObjectEffect>();
			this.m_listCurSelectEffect.Add(goonzu_SKILL_KIND.SKILL_GRADE_DETAIL, selectionObjectEffect);
		}
		this.m_i32PrevSKILL_GRADE_DETAIL = goonzu_SKILL_KIND.SKILL_GRADE_DETAIL;
		this.UpdateData();
		// Tells the event-condition system that a skill button was pressed, passing the skill
		// kind.
		NrTSingleton<EventConditionHandler>.Instance.FormButtonClick.OnTrigger(G_ID.INVEN_POPUP, DlgGoonzuBattleSkill.BT_SKILL, num);
	}

	private void OnClickBG(UITextButton obj)
	{
		this.OnClickBG();
	}

	/// <summary>
	/// Resetting the selection lets the same skill be reopened with a tap after the tooltip closes.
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
