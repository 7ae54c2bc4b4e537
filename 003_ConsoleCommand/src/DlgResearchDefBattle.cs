/*
 * Builds and refreshes a research-tree dialog for the STAFF_OFFICE_KIND entries whose TAB_IDX is
 * 3. Init loads its own layout, finds each entry's button, tier sprite, level label and
 * connector-line sprites by composed names, and caches them in dictionaries keyed by
 * SKILL_GRADE_DETAIL or by line value. UpdateData, reached through SetData, reads the player's
 * research from StaffOfficeManager and restyles only the cached controls, so it depends on Init
 * having run. A button click stores the chosen research index and opens the staff office detail
 * dialog.
 */
using System.Collections.Generic;
using GameMessage;
using UnityEngine;

public class DlgResearchDefBattle : DlgResearch
{
	//------------------------------------------------------------------------------
	#region Singleton
	public DlgResearchDefBattle() { }
	#endregion
	
	#region Override
	//----------------------------------------------------------------
	public override void Init()
	{
		// The path is assigned before base.Init() is called, so it is already set during that
		// call.
		resourceDlgPath = "Staffoffice/dlg_Research_DefBattle_mobile";

		base.Init();

		m_BT_BG = GetControl<UITextButton>("BT_BG");
		m_BT_BG.Click = OnClickBG;

		int nRow = 0;

		UITextButton btnTemp = null;
		UILabel lbTemp = null;
		UISprite spriteTemp = null;
		UISprite spriteTier = null;

		// Init and both passes of UpdateData walk this collection; every entry whose TAB_IDX is
		// not 3 is skipped.
		System.Collections.Generic.Dictionary<long, STAFF_OFFICE_KIND>.ValueCollection staffOfficeKinds = NrTSingleton<NrStaffOfficeInfoManager>.Instance.GetList();
		
		foreach (STAFF_OFFICE_KIND StaffOfficeKind in staffOfficeKinds)
		{
			if (StaffOfficeKind.TAB_IDX != 3)	continue;

			// m_sbTemp is reused for every name, so Length is cleared to 0 each time; skipping it
			// would append to the last name. Here the name is the BT_SKILL prefix plus
			// SKILL_GRADE_DETAIL.
			m_sbTemp.Length = 0;
			m_sbTemp.AppendFormat("{0}{1}", BT_SKILL, StaffOfficeKind.SKILL_GRADE_DETAIL);
			// Because of this guard only the first kind with a given SKILL_GRADE_DETAIL wires a
			// button; adding the same key twice would make Dictionary.Add throw ArgumentException.
			if (m_listButton.ContainsKey(StaffOfficeKind.SKILL_GRADE_DETAIL) == false)
			{
				btnTemp = GetControl<UITextButton>(m_sbTemp.ToString());
				// UIDragScrollView passes drags on the button to the surrounding NGUI scroll view,
				// and the widget collider lets the button receive touches at all.
				btnTemp.gameObject.AddComponent<UIDragScrollView>();
				NGUITools.AddWidgetCollider(btnTemp.gameObject);
				btnTemp.Click = OnClickResearch;
				// OnClickResearch unboxes this with a (long) cast, so the boxed value has to be a
				// long.
				btnTemp.data = StaffOfficeKind.RESEARCH_IDX;
				m_listButton.Add(StaffOfficeKind.SKILL_GRADE_DETAIL, btnTemp);
			}

			m_sbTemp.Length = 0;
			m_sbTemp.AppendFormat("{0}{1}", DT_TIER, StaffOfficeKind.SKILL_GRADE_DETAIL);
			if (m_listTire.ContainsKey(StaffOfficeKind.SKILL_GRADE_DETAIL) == false)
			{
				// Tier sprite and label use the same SKILL_GRADE_DETAIL key as the button, which
				// is how UpdateData finds all three for one kind.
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

			// Condition values of 0 or below get no line control; each positive value is fetched
			// once, as the DT_LINE prefix plus the value, e.g. 36 gives the prefix followed by 36.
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

			// Lines of the second prerequisite slot, cached in m_listDrawTexture2.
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

			// Lines of the third prerequisite slot, cached in m_listDrawTexture3.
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
		// The first fill and each refresh share the one UpdateData path.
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

		System.Collections.Generic.Dictionary<long, STAFF_OFFICE_KIND>.ValueCollection staffOfficeKinds = NrTSingleton<NrStaffOfficeInfoManager>.Instance.GetList();

		
		// Init
		foreach (STAFF_OFFICE_KIND StaffOfficeKind in staffOfficeKinds)
		{
			// First pass: reset each tab-3 kind's controls. Every line is set to a DISABLE sprite
			// because the second pass can only turn lines to ENABLE.
			if (StaffOfficeKind.TAB_IDX != 3) continue;
			// A null research counts as not learned and drives the gray button, gray tier and 0
			// level text.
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
				// The key joins RESEARCH_IDX and the effect name, e.g. 3105 gives
				// 3105fx_UI_button_square01, giving each button its own effect key to create or
				// remove.
				m_sbTemp.AppendFormat("{0}{1}", StaffOfficeKind.RESEARCH_IDX, "fx_UI_button_square01");
				StaffOfficeResearchWork staffOfficeResearchWork = NrTSingleton<StaffOfficeManager>.Instance.GetStaffOfficeResearchWork();
				// The highlight goes only on the button matching the research work's index; other
				// buttons have their keyed effect removed, so an old highlight does not stay on
				// after the work changes.
				if (staffOfficeResearchWork.GetIdx() == StaffOfficeKind.RESEARCH_IDX)
				{
					Vector3 vPos = Vector3.zero;
					BaseEffect tempEffect = BaseEffectManager.GetInstance().MakeInstantEffect(m_sbTemp.ToString(), "fx_UI_button_square01", btnTemp.gameObject, -1f, vPos);
					// The effect may come back null, so layer and zoom are applied only when it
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
					// Label shows color string, level, slash and max, e.g. 2 of 8 gives the color
					// string then 2/8; with no research it is a fixed NGUI color tag then 0/8.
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
				// Last digit 3 or 6 selects the vertical sprite, anything else horizontal: 16 % 10
				// = 6 is vertical, 15 % 10 = 5 is horizontal. Values not cached by Init fail
				// ContainsKey and are skipped.
				if (m_listDrawTexture1.ContainsKey(StaffOfficeKind.RESEARCH_TREE_CONDITION1[NeedSize]) == true)
				{
					spriteTemp = m_listDrawTexture1[StaffOfficeKind.RESEARCH_TREE_CONDITION1[NeedSize]];
					if(StaffOfficeKind.RESEARCH_TREE_CONDITION1[NeedSize] % 10 == 3  || StaffOfficeKind.RESEARCH_TREE_CONDITION1[NeedSize] % 10 == 6) //세로 ` 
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
					if(StaffOfficeKind.RESEARCH_TREE_CONDITION2[NeedSize] % 10 == 3 || StaffOfficeKind.RESEARCH_TREE_CONDITION2[NeedSize] % 10 == 6) //세로 ` 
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
					if(StaffOfficeKind.RESEARCH_TREE_CONDITION3[NeedSize] % 10 == 3 || StaffOfficeKind.RESEARCH_TREE_CONDITION3[NeedSize] % 10 == 6)  //세로 `
						spriteTemp.spriteName = DISABLE_VERT_LINE;
					else
						spriteTemp.spriteName = DISABLE_HORZ_LINE; //가로 -
				}
			}
		}

		// Second pass: check each tab-3 kind's three prerequisites for its next level and light
		// that slot's lines when met. A line shared by several kinds stays lit once any of them
		// enables it, as a failed check writes nothing.
		bool bCheck = false;
		StaffOfficeResearch preStaffOfficeResearch = null;
		foreach (STAFF_OFFICE_KIND StaffOfficeKind in staffOfficeKinds)
		{
			if (StaffOfficeKind.TAB_IDX != 3) continue;
			// The level tested is the next one: 1 with no research, current + 1 otherwise, clamped
			// to the max so a maxed research tests its own top level, e.g. max 5 and level 5 tests
			// 5.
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
			// Without detail data the kind's lines keep their DISABLE sprites.
			if (detailInfo == null) continue;
			// 조건 1
			bCheck = false;
			// Slot 0 is met when the research at NEED_RESEARCH_IDX[0] is at least
			// NEED_RESEARCH_LEVEL[0]; level 1 against a need of 2 fails.
			preStaffOfficeResearch = NrTSingleton<StaffOfficeManager>.Instance.GetStaffOfficeResearch(detailInfo.NEED_RESEARCH_IDX[0]);
			if (preStaffOfficeResearch != null && preStaffOfficeResearch.GetLevel() >= detailInfo.NEED_RESEARCH_LEVEL[0])
			{
				bCheck = true;
			}
			// An index of 0 or below marks an empty slot, which always counts as met.
			if (0 >= detailInfo.NEED_RESEARCH_IDX[0])			bCheck = true;
			// 조건 후처리
			for (NeedSize = 0; NeedSize < StaffOfficeKind.RESEARCH_TREE_CONDITION1.Length; ++NeedSize)
			{
				if (m_listDrawTexture1.ContainsKey(StaffOfficeKind.RESEARCH_TREE_CONDITION1[NeedSize]) == true)
				{
					spriteTemp = m_listDrawTexture1[StaffOfficeKind.RESEARCH_TREE_CONDITION1[NeedSize]];
					// Vertical or horizontal is picked by the same last-digit rule; with bCheck
					// false the first pass's sprite stays.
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
			// Slot 1 uses the same test and lights RESEARCH_TREE_CONDITION2 lines through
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
			// Slot 2 uses the same test and lights RESEARCH_TREE_CONDITION3 lines through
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
		// The click sound is requested first, so it plays even if the checks below return.
		MsgHandler.Handle("Sound_RequestAudioClipImmedatePlay", new object[] { "UI_SFX", "ETC", "COMMON_CLICK" });

		// The selection is stored before the kind is checked, so an early return still leaves it
		// changed.
		long nSelectedResearchIdx = (long)obj.data;
		m_i64SelectedResearchIdx = nSelectedResearchIdx;

		STAFF_OFFICE_KIND staff_office_kind = NrTSingleton<NrStaffOfficeInfoManager>.Instance.Get(nSelectedResearchIdx);
		if (staff_office_kind == null) return;
		// Only tab-3 kinds open the detail dialog from here.
		if (staff_office_kind.TAB_IDX != 3) return;

		// ShowDetailInfo runs only if Open returns a dialog.
		DlgStaffOfficeDetail dlg = (DlgStaffOfficeDetail)MonoBehaviour_Singleton<UIMgr>.Instance.Open<DlgStaffOfficeDetail>(G_ID.DLG_STAFF_OFFICE_DETAIL, string.Empty);
		if (dlg != null)
		{
			dlg.ShowDetailInfo(m_i64SelectedResearchIdx);
		}
	}

	public override void InitSelectedResearchIdx()
	{
		// Sets the selection back to 0; in this class only OnClickResearch sets it to a research
		// index.
		m_i64SelectedResearchIdx = 0;
	}
	#endregion
}
