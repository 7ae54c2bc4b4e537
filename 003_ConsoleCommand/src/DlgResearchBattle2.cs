/*
 * Builds and refreshes a research-tree dialog for the STAFF_OFFICE_KIND entries whose TAB_IDX is
 * 5. Init loads the layout, finds each entry's button, tier sprite, level label and connector-line
 * sprites by composed control names, and caches them in dictionaries keyed by SKILL_GRADE_DETAIL
 * or by the line value. SetData and UpdateData read the player's research state from
 * StaffOfficeManager and restyle only those cached controls, so Init must run first or the refresh
 * finds nothing. Clicking a button saves the selected research index and opens the staff office
 * detail dialog for it.
 */
using System.Collections.Generic;
using GameMessage;
using UnityEngine;

public class DlgResearchBattle2 : DlgResearch
{
	//------------------------------------------------------------------------------
	#region Singleton
	public DlgResearchBattle2() { }
	#endregion
	
	#region Override
	//----------------------------------------------------------------
	public override void Init()
	{
		// The layout path is assigned before base.Init() is called, so it is already set during
		// that call.
		resourceDlgPath = "Staffoffice/dlg_Research_Battle2_mobile";

		base.Init();

		m_BT_BG = GetControl<UITextButton>("BT_BG");
		m_BT_BG.Click = OnClickBG;

		int nRow = 0;

		UITextButton btnTemp = null;
		UILabel lbTemp = null;
		UISprite spriteTemp = null;
		UISprite spriteTier = null;

		// GetList gives the values of the kind table; Init and both passes of UpdateData walk it
		// in turn, and every entry whose TAB_IDX is not 5 is skipped.
		System.Collections.Generic.Dictionary<long, STAFF_OFFICE_KIND>.ValueCollection officeKinds = NrTSingleton<NrStaffOfficeInfoManager>.Instance.GetList();
		
		foreach (STAFF_OFFICE_KIND StaffOfficeKind in officeKinds)
		{
			if (StaffOfficeKind.TAB_IDX != 5)	continue;

			// m_sbTemp is one shared StringBuilder, so each control name is built by clearing
			// Length to 0 first; without that the new name would be appended to the previous one.
			// The button name is the BT_SKILL prefix followed by SKILL_GRADE_DETAIL.
			m_sbTemp.Length = 0;
			m_sbTemp.AppendFormat("{0}{1}", BT_SKILL, StaffOfficeKind.SKILL_GRADE_DETAIL);
			// The ContainsKey guard means only the first kind with a given SKILL_GRADE_DETAIL
			// looks up and wires its control; a second Dictionary.Add with the same key would
			// throw ArgumentException.
			if (m_listButton.ContainsKey(StaffOfficeKind.SKILL_GRADE_DETAIL) == false)
			{
				btnTemp = GetControl<UITextButton>(m_sbTemp.ToString());
				// NGUI's UIDragScrollView lets a drag that starts on the button scroll the
				// enclosing scroll view, and AddWidgetCollider gives the button a collider so it
				// can receive touches.
				btnTemp.gameObject.AddComponent<UIDragScrollView>();
				NGUITools.AddWidgetCollider(btnTemp.gameObject);
				// OnClickResearch reads this value back with a (long) cast, so what is boxed here
				// must be a long for the unboxing to succeed.
				btnTemp.data = StaffOfficeKind.RESEARCH_IDX;
				btnTemp.Click = OnClickResearch;
				m_listButton.Add(StaffOfficeKind.SKILL_GRADE_DETAIL, btnTemp);
			}

			m_sbTemp.Length = 0;
			m_sbTemp.AppendFormat("{0}{1}", DT_TIER, StaffOfficeKind.SKILL_GRADE_DETAIL);
			if (m_listTire.ContainsKey(StaffOfficeKind.SKILL_GRADE_DETAIL) == false)
			{
				// Tier sprites and labels share the SKILL_GRADE_DETAIL key with the button, so
				// UpdateData can find all three controls of one kind by that single key.
				spriteTier = GetControl<UISprite>(m_sbTemp.ToString());
				m_listTire.Add(StaffOfficeKind.SKILL_GRADE_DETAIL, spriteTier);
			}

			m_sbTemp.Length = 0;
			m_sbTemp.AppendFormat("{0}{1}", LA_SKILL_LEARN, StaffOfficeKind.SKILL_GRADE_DETAIL);
			if (m_listLabel.ContainsKey(StaffOfficeKind.SKILL_GRADE_DETAIL) == false)
			{
				lbTemp = GetControl<UILabel>(m_sbTemp.ToString());
				m_listLabel.Add(StaffOfficeKind.SKILL_GRADE_DETAIL, lbTemp);
			}

			// Each of the three condition arrays lists the line values drawn for one prerequisite
			// slot. Values of 0 or below get no control; each positive value is looked up once
			// across all kinds, e.g. 23 gives the DT_LINE prefix followed by 23.
			for (nRow = 0; nRow < StaffOfficeKind.RESEARCH_TREE_CONDITION1.Length; ++nRow)
			{
				if(0 >= StaffOfficeKind.RESEARCH_TREE_CONDITION1[nRow])	continue;

				m_sbTemp.Length = 0;
				m_sbTemp.AppendFormat("{0}{1}", DT_LINE, StaffOfficeKind.RESEARCH_TREE_CONDITION1[nRow]);
				if (m_listDrawTexture1.ContainsKey(StaffOfficeKind.RESEARCH_TREE_CONDITION1[nRow]) == false)
				{
					spriteTemp = GetControl<UISprite>(m_sbTemp.ToString());
					m_listDrawTexture1.Add(StaffOfficeKind.RESEARCH_TREE_CONDITION1[nRow], spriteTemp);
				}
			}

			// Same caching for the second slot's lines, stored in m_listDrawTexture2.
			for (nRow = 0; nRow < StaffOfficeKind.RESEARCH_TREE_CONDITION2.Length; ++nRow)
			{
				if(0 >= StaffOfficeKind.RESEARCH_TREE_CONDITION2[nRow])	continue;

				m_sbTemp.Length = 0;
				m_sbTemp.AppendFormat("{0}{1}", DT_LINE, StaffOfficeKind.RESEARCH_TREE_CONDITION2[nRow]);
				if (m_listDrawTexture2.ContainsKey(StaffOfficeKind.RESEARCH_TREE_CONDITION2[nRow]) == false)
				{
					spriteTemp = GetControl<UISprite>(m_sbTemp.ToString());
					m_listDrawTexture2.Add(StaffOfficeKind.RESEARCH_TREE_CONDITION2[nRow], spriteTemp);
				}
			}

			// Same caching for the third slot's lines, stored in m_listDrawTexture3.
			for (nRow = 0; nRow < StaffOfficeKind.RESEARCH_TREE_CONDITION3.Length; ++nRow)
			{
				if(0 >= StaffOfficeKind.RESEARCH_TREE_CONDITION3[nRow])	continue;

				m_sbTemp.Length = 0;
				m_sbTemp.AppendFormat("{0}{1}", DT_LINE, StaffOfficeKind.RESEARCH_TREE_CONDITION3[nRow]);
				if (m_listDrawTexture3.ContainsKey(StaffOfficeKind.RESEARCH_TREE_CONDITION3[nRow]) == false)
				{
					spriteTemp = GetControl<UISprite>(m_sbTemp.ToString());
					m_listDrawTexture3.Add(StaffOfficeKind.RESEARCH_TREE_CONDITION3[nRow], spriteTemp);
				}
			}
		}
	}

	//----------------------------------------------------------------
	public override void SetData()
	{
		// SetData adds nothing of its own, so the first fill and every later refresh go through
		// the same UpdateData path.
		UpdateData();
	}

	//----------------------------------------------------------------
	public override void UpdateData()
	{
		UITextButton btnTemp = null;
		UILabel lbTemp = null;
		UISprite spriteTemp = null;
		UISprite spriteTier = null;

		StaffOfficeResearch staffOfficeResearch = null;

		int NeedSize = 0;
		
		System.Collections.Generic.Dictionary<long, STAFF_OFFICE_KIND>.ValueCollection officeKinds = NrTSingleton<NrStaffOfficeInfoManager>.Instance.GetList();
		
		// Init
		foreach (STAFF_OFFICE_KIND StaffOfficeKind in officeKinds)
		{
			// First pass: put every cached control of a tab-5 kind into its base look. All lines
			// must be set to a DISABLE sprite here, because the second pass only ever switches
			// lines to ENABLE and never back.
			if (StaffOfficeKind.TAB_IDX != 5) continue;
			// A null result is treated as not yet researched: gray button, gray tier icon and a 0
			// level in the label.
			staffOfficeResearch = NrTSingleton<StaffOfficeManager>.Instance.GetStaffOfficeResearch(StaffOfficeKind.RESEARCH_IDX);

			// 버튼 설정
			if (m_listButton.ContainsKey(StaffOfficeKind.SKILL_GRADE_DETAIL) == true)
			{
				btnTemp = m_listButton[StaffOfficeKind.SKILL_GRADE_DETAIL];

				if (staffOfficeResearch != null)
				{
					btnTemp.defaultColor = Color.white;
				}
				else
				{	
					btnTemp.defaultColor = Color.gray;
				}

				m_sbTemp.Length = 0;
				// The effect key is RESEARCH_IDX followed by the effect name, e.g. 1201 becomes
				// 1201fx_UI_button_square01, so each button has its own key for both
				// MakeInstantEffect and RemoveInstantEffect.
				m_sbTemp.AppendFormat("{0}{1}", StaffOfficeKind.RESEARCH_IDX, "fx_UI_button_square01");
				StaffOfficeResearchWork staffOfficeResearchWork = NrTSingleton<StaffOfficeManager>.Instance.GetStaffOfficeResearchWork();
				// Only the button whose index equals that of the current research work gets the
				// effect; every other button has its keyed effect removed, so a highlight from an
				// earlier refresh does not stay on a button once the work has moved on.
				if (staffOfficeResearchWork.GetIdx() == StaffOfficeKind.RESEARCH_IDX)
				{
					Vector3 vPos = Vector3.zero;
					BaseEffect tempEffect = BaseEffectManager.GetInstance().MakeInstantEffect(m_sbTemp.ToString(), "fx_UI_button_square01", btnTemp.gameObject, -1f, vPos);
					// The returned effect can be null, so layer and zoom are set only when it
					// exists.
					if (tempEffect != null)
					{
						tempEffect.SetLayer((int)UnityDefine.TsLayer.EFFECT_MIDDLE);
						tempEffect.SetZoomRate(0.1f);
					}

				}
				else
				{
					BaseEffectManager.GetInstance().RemoveInstantEffect(m_sbTemp.ToString());
				}
			}
			
			// 아이콘 설정
			if (m_listTire.ContainsKey(StaffOfficeKind.SKILL_GRADE_DETAIL) == true)
			{
				spriteTier = m_listTire[StaffOfficeKind.SKILL_GRADE_DETAIL];

				// TIER is used directly as the sprite name.
				spriteTier.spriteName = StaffOfficeKind.TIER;

				if (staffOfficeResearch != null)
				{
					spriteTier.color = Color.white;
				}
				else
				{
					spriteTier.color = Color.gray;
				}
			}

			// 레벨 텍스트
			if (m_listLabel.ContainsKey(StaffOfficeKind.SKILL_GRADE_DETAIL) == true)
			{
				lbTemp = m_listLabel[StaffOfficeKind.SKILL_GRADE_DETAIL];
				if (staffOfficeResearch != null)
				{
					m_sbTemp.Length = 0;
					// The text is the research's color string, its level, a slash and the max
					// level, e.g. level 3 of 10 gives the color string then 3/10; with no research
					// it is a fixed NGUI color tag then 0/10.
					m_sbTemp.AppendFormat("{0}{1}/{2}", staffOfficeResearch.GetColorString(), staffOfficeResearch.GetLevel(),
						NrTSingleton<NrStaffOfficeInfoManager>.Instance.GetMaxLevel(StaffOfficeKind.RESEARCH_IDX));
				}
				else
				{
					m_sbTemp.Length = 0;
					m_sbTemp.AppendFormat("[7F7F7F]0/{0}", NrTSingleton<NrStaffOfficeInfoManager>.Instance.GetMaxLevel(StaffOfficeKind.RESEARCH_IDX));
				}
				lbTemp.text = m_sbTemp.ToString();
			}

			// 기본선 표시
			for (NeedSize = 0; NeedSize < StaffOfficeKind.RESEARCH_TREE_CONDITION1.Length; ++NeedSize)
			{
				// A line value whose last digit is 3 or 6 gets the vertical sprite and any other
				// the horizontal one: 23 % 10 = 3 is vertical, 24 % 10 = 4 is horizontal. Values
				// Init skipped fail ContainsKey and are passed over.
				if (m_listDrawTexture1.ContainsKey(StaffOfficeKind.RESEARCH_TREE_CONDITION1[NeedSize]) == true)
				{
					spriteTemp = m_listDrawTexture1[StaffOfficeKind.RESEARCH_TREE_CONDITION1[NeedSize]];
					if (StaffOfficeKind.RESEARCH_TREE_CONDITION1[NeedSize] % 10 == 3 ||
					    StaffOfficeKind.RESEARCH_TREE_CONDITION1[NeedSize] % 10 == 6) //세로 ` 
						spriteTemp.spriteName = DISABLE_VERT_LINE;
					else
						spriteTemp.spriteName = DISABLE_HORZ_LINE; //가로 -
				}
			}

			for (NeedSize = 0; NeedSize < StaffOfficeKind.RESEARCH_TREE_CONDITION2.Length; ++NeedSize)
			{
				if (m_listDrawTexture2.ContainsKey(StaffOfficeKind.RESEARCH_TREE_CONDITION2[NeedSize]) == true)
				{
					spriteTemp = m_listDrawTexture2[StaffOfficeKind.RESEARCH_TREE_CONDITION2[NeedSize]];
					if (StaffOfficeKind.RESEARCH_TREE_CONDITION2[NeedSize] % 10 == 3  ||
					    StaffOfficeKind.RESEARCH_TREE_CONDITION2[NeedSize] % 10 == 6) //세로 ` 
						spriteTemp.spriteName = DISABLE_VERT_LINE;
					else
						spriteTemp.spriteName = DISABLE_HORZ_LINE; //가로 -
				}
			}

			for (NeedSize = 0; NeedSize < StaffOfficeKind.RESEARCH_TREE_CONDITION3.Length; ++NeedSize)
			{
				if (m_listDrawTexture3.ContainsKey(StaffOfficeKind.RESEARCH_TREE_CONDITION3[NeedSize]) == true)
				{
					spriteTemp = m_listDrawTexture3[StaffOfficeKind.RESEARCH_TREE_CONDITION3[NeedSize]];
					if (StaffOfficeKind.RESEARCH_TREE_CONDITION3[NeedSize] % 10 == 3 ||
					    StaffOfficeKind.RESEARCH_TREE_CONDITION3[NeedSize] % 10 == 6)  //세로 `
						spriteTemp.spriteName = DISABLE_VERT_LINE;
					else
						spriteTemp.spriteName = DISABLE_HORZ_LINE; //가로 -
				}
			}
		}

		// Second pass: for each tab-5 kind, test the three prerequisites of the level it would
		// reach next and switch that slot's lines to ENABLE when met. Lines are keyed by value, so
		// a line enabled by one kind stays enabled even if a later kind sharing it fails its
		// check.
		bool bCheck = false;
		StaffOfficeResearch preStaffOfficeResearch = null;
		foreach (STAFF_OFFICE_KIND StaffOfficeKind in officeKinds)
		{
			if (StaffOfficeKind.TAB_IDX != 5) continue;
			// The level tested is the next one: no research gives 1, level 4 gives 5, and anything
			// above the max is clamped, so with max 5 a research at level 5 still tests level 5.
			int Level = 1;
			staffOfficeResearch = NrTSingleton<StaffOfficeManager>.Instance.GetStaffOfficeResearch(StaffOfficeKind.RESEARCH_IDX);

			// 조건 만족이 되면 희망색 선표시
			if (staffOfficeResearch != null)
			{
				Level = staffOfficeResearch.GetLevel() + 1;
			}
			if (Level > NrTSingleton<NrStaffOfficeInfoManager>.Instance.GetMaxLevel(StaffOfficeKind.RESEARCH_IDX))
			{
				Level = NrTSingleton<NrStaffOfficeInfoManager>.Instance.GetMaxLevel(StaffOfficeKind.RESEARCH_IDX);
			}
			STAFF_OFFICE_DETAIL detailInfo = NrTSingleton<NrStaffOfficeInfoManager>.Instance.GetDetailInfo(StaffOfficeKind.RESEARCH_IDX, Level);
			// With no detail data for that level, the kind's lines keep the DISABLE sprites from
			// the first pass.
			if (detailInfo == null) continue;
			// 조건 1
			bCheck = false;
			// Slot 0 is met when the player's research at NEED_RESEARCH_IDX[0] has reached
			// NEED_RESEARCH_LEVEL[0]; needing 3 while having 2 leaves bCheck false.
			preStaffOfficeResearch = NrTSingleton<StaffOfficeManager>.Instance.GetStaffOfficeResearch(detailInfo.NEED_RESEARCH_IDX[0]);
			if (preStaffOfficeResearch != null && preStaffOfficeResearch.GetLevel() >= detailInfo.NEED_RESEARCH_LEVEL[0])
			{
				bCheck = true;
			}
			// An index of 0 or less means the slot has no prerequisite, so it counts as met
			// whatever the lookup returned.
			if (0 >= detailInfo.NEED_RESEARCH_IDX[0])			bCheck = true;
			// 조건 후처리
			for (NeedSize = 0; NeedSize < StaffOfficeKind.RESEARCH_TREE_CONDITION1.Length; ++NeedSize)
			{
				if (m_listDrawTexture1.ContainsKey(StaffOfficeKind.RESEARCH_TREE_CONDITION1[NeedSize]) == true)
				{
					spriteTemp = m_listDrawTexture1[StaffOfficeKind.RESEARCH_TREE_CONDITION1[NeedSize]];
					// The same last-digit rule picks vertical or horizontal; when bCheck is false
					// nothing is written, leaving the sprite from the first pass.
					if(StaffOfficeKind.RESEARCH_TREE_CONDITION1[NeedSize] % 10 == 3 || StaffOfficeKind.RESEARCH_TREE_CONDITION1[NeedSize] % 10 == 6)
					{
						//세로 `
						if(bCheck)
							spriteTemp.spriteName = ENABLE_VERT_LINE;
					}
					else if(bCheck)
					{
						//가로 -
						spriteTemp.spriteName = ENABLE_HORZ_LINE;
					}
				}
			}

			// 조건 2
			bCheck = false;
			// Slot 1 is tested the same way and drives RESEARCH_TREE_CONDITION2 through
			// m_listDrawTexture2.
			preStaffOfficeResearch = NrTSingleton<StaffOfficeManager>.Instance.GetStaffOfficeResearch(detailInfo.NEED_RESEARCH_IDX[1]);
			if (preStaffOfficeResearch != null && preStaffOfficeResearch.GetLevel() >= detailInfo.NEED_RESEARCH_LEVEL[1])
			{
				bCheck = true;
			}
			if (0 >= detailInfo.NEED_RESEARCH_IDX[1])			bCheck = true;
			// 조건 후처리
			for (NeedSize = 0; NeedSize < StaffOfficeKind.RESEARCH_TREE_CONDITION2.Length; ++NeedSize)
			{
				if (m_listDrawTexture2.ContainsKey(StaffOfficeKind.RESEARCH_TREE_CONDITION2[NeedSize]) == true)
				{
					spriteTemp = m_listDrawTexture2[StaffOfficeKind.RESEARCH_TREE_CONDITION2[NeedSize]];
					if(StaffOfficeKind.RESEARCH_TREE_CONDITION2[NeedSize] % 10 == 3 || StaffOfficeKind.RESEARCH_TREE_CONDITION2[NeedSize] % 10 == 6)
					{
						//세로 `
						if(bCheck)
							spriteTemp.spriteName = ENABLE_VERT_LINE;
					}
					else if(bCheck)
					{
						//가로 -
						spriteTemp.spriteName = ENABLE_HORZ_LINE;
					}
				}
			}

			// 조건 3
			bCheck = false;
			// Slot 2 is tested the same way and drives RESEARCH_TREE_CONDITION3 through
			// m_listDrawTexture3.
			preStaffOfficeResearch = NrTSingleton<StaffOfficeManager>.Instance.GetStaffOfficeResearch(detailInfo.NEED_RESEARCH_IDX[2]);
			if (preStaffOfficeResearch != null && preStaffOfficeResearch.GetLevel() >= detailInfo.NEED_RESEARCH_LEVEL[2])
			{
				bCheck = true;
			}
			if (0 >= detailInfo.NEED_RESEARCH_IDX[2])			bCheck = true;
			// 조건 후처리
			for (NeedSize = 0; NeedSize < StaffOfficeKind.RESEARCH_TREE_CONDITION3.Length; ++NeedSize)
			{
				if (m_listDrawTexture3.ContainsKey(StaffOfficeKind.RESEARCH_TREE_CONDITION3[NeedSize]) == true)
				{
					spriteTemp = m_listDrawTexture3[StaffOfficeKind.RESEARCH_TREE_CONDITION3[NeedSize]];
					if(StaffOfficeKind.RESEARCH_TREE_CONDITION3[NeedSize] % 10 == 3 || StaffOfficeKind.RESEARCH_TREE_CONDITION3[NeedSize] % 10 == 6)
					{
						//세로 `
						if(bCheck)
							spriteTemp.spriteName = ENABLE_VERT_LINE;
					}
					else if(bCheck)
					{
						//가로 -
						spriteTemp.spriteName = ENABLE_HORZ_LINE;
					}
				}
			}
		}
	}

	//----------------------------------------------------------------
	private void OnClickBG(UITextButton obj)
	{
	}

	//----------------------------------------------------------------
	private void OnClickResearch(UITextButton obj)
	{
		// The click sound is requested before any check, so it plays even when the lookup below
		// fails.
		MsgHandler.Handle("Sound_RequestAudioClipImmedatePlay", new object[] { "UI_SFX", "ETC", "COMMON_CLICK" });

		// data holds the RESEARCH_IDX stored in Init. The selection is saved before validation, so
		// it changes even when the method returns early below.
		long nSelectedResearchIdx = (long)obj.data;
		m_i64SelectedResearchIdx = nSelectedResearchIdx;

		STAFF_OFFICE_KIND staff_office_kind = NrTSingleton<NrStaffOfficeInfoManager>.Instance.Get(nSelectedResearchIdx);
		if (staff_office_kind == null) return;
		// Only kinds on tab 5 open the detail dialog from this dialog.
		if (staff_office_kind.TAB_IDX != 5) return;

		// ShowDetailInfo is called only when Open returns a dialog.
		DlgStaffOfficeDetail dlg = (DlgStaffOfficeDetail)MonoBehaviour_Singleton<UIMgr>.Instance.Open<DlgStaffOfficeDetail>(G_ID.DLG_STAFF_OFFICE_DETAIL, string.Empty);
		if (dlg != null)
		{
			dlg.ShowDetailInfo(m_i64SelectedResearchIdx);
		}
	}

	public override void InitSelectedResearchIdx()
	{
		// Sets the selection back to 0; OnClickResearch is the only place in this class that sets
		// it to a research index.
		m_i64SelectedResearchIdx = 0;
	}
	#endregion
}
