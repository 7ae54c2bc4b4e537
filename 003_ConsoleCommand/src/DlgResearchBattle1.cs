/*
 * Drives the battle tab of the research tree. Init binds the prefab's controls for every
 * STAFF_OFFICE_KIND on the battle tab: buttons, tier sprites and labels keyed by
 * SKILL_GRADE_DETAIL, and connector-line sprites keyed by the condition values in three separate
 * dictionaries. SetData forwards to UpdateData, which runs two passes. The first pass colours
 * nodes by whether the player owns the research, toggles a highlight on the research currently in
 * progress, and resets every connector to its disabled sprite. The second pass lights connectors
 * whose prerequisite for the next level is met. Clicking a node opens the detail dialog for the
 * research index stored on the button.
 */
using UnityEngine;
using GameMessage;

public class DlgResearchBattle1 : DlgResearch
{
//--------------------------------------------------------------
	#region Override
	public override void Init()
	{
		// The prefab path has to be set before base.Init, which loads it.
		resourceDlgPath = "Staffoffice/dlg_Research_Battle1_mobile";
		base.Init();

		m_BT_BG = GetControl<UITextButton>("BT_BG");
		// The background button gets a handler that does nothing.
		m_BT_BG.Click = OnClickBG;


		int _idx = 0;
		UITextButton _researchButton = null;
		UILabel _researchSkillLabel = null;
		UISprite _researchLevelTexture = null;
		UISprite _researchTire = null;

		// Several kinds can share a SKILL_GRADE_DETAIL. The ContainsKey checks keep only the first
		// kind's control, so that button's data holds the first matching RESEARCH_IDX.
		foreach (STAFF_OFFICE_KIND _researchInfo in NrTSingleton<NrStaffOfficeInfoManager>.Instance.GetList())
		{
			if (_researchInfo.TAB_IDX != (long)STAFF_OFFICE_TAP_IDX.TAP_IDX_BATTLE)
				continue;

			m_sbTemp.Length = 0;
			// For example, SKILL_GRADE_DETAIL 12 looks up the control named "BT_Skill12".
			m_sbTemp.AppendFormat("{0}{1}", BT_SKILL, _researchInfo.SKILL_GRADE_DETAIL);

			if (false == m_listButton.ContainsKey(_researchInfo.SKILL_GRADE_DETAIL))
			{
				_researchButton = GetControl<UITextButton>(m_sbTemp.ToString());
				// The NGUI drag-scroll component lets drags that start on a node still scroll the
				// tree, and the added collider makes the button receive clicks.
				_researchButton.gameObject.AddComponent<UIDragScrollView>();
				NGUITools.AddWidgetCollider(_researchButton.gameObject);
				_researchButton.Click = OnClickResearch;
				// The research index is stored here and read back by unboxing to long in
				// OnClickResearch and FocusEffectOnButton.
				_researchButton.data = _researchInfo.RESEARCH_IDX;
				m_listButton.Add(_researchInfo.SKILL_GRADE_DETAIL, _researchButton);
			}

			m_sbTemp.Length = 0;
			m_sbTemp.AppendFormat("{0}{1}", DT_TIER, _researchInfo.SKILL_GRADE_DETAIL);

			if (false == m_listTire.ContainsKey(_researchInfo.SKILL_GRADE_DETAIL))
			{
				_researchTire = GetControl<UISprite>(m_sbTemp.ToString());
				m_listTire.Add(_researchInfo.SKILL_GRADE_DETAIL, _researchTire);
			}

			m_sbTemp.Length = 0;
			m_sbTemp.AppendFormat("{0}{1}", LA_SKILL_LEARN, _researchInfo.SKILL_GRADE_DETAIL);

			if (false == m_listLabel.ContainsKey(_researchInfo.SKILL_GRADE_DETAIL))
			{
				_researchSkillLabel = GetControl<UILabel>(m_sbTemp.ToString());
				m_listLabel.Add(_researchInfo.SKILL_GRADE_DETAIL, _researchSkillLabel);
			}

			// Only positive condition values name a connector, for example 23 gives "DT_Line23".
			// The three loops fill separate dictionaries so that each condition slot pairs with
			// prerequisite slots 0, 1 and 2 in UpdateData.
			for (_idx = 0; _idx < _researchInfo.RESEARCH_TREE_CONDITION1.Length; ++_idx)
			{
				if (0 < _researchInfo.RESEARCH_TREE_CONDITION1[_idx])
				{
					m_sbTemp.Length = 0;
					m_sbTemp.AppendFormat("{0}{1}", DT_LINE, _researchInfo.RESEARCH_TREE_CONDITION1[_idx]);

					if (false == m_listDrawTexture1.ContainsKey(_researchInfo.RESEARCH_TREE_CONDITION1[_idx]))
					{
						_researchLevelTexture = GetControl<UISprite>(m_sbTemp.ToString());
						m_listDrawTexture1.Add(_researchInfo.RESEARCH_TREE_CONDITION1[_idx], _researchLevelTexture);
					}
				}
			}

			for (_idx = 0; _idx < _researchInfo.RESEARCH_TREE_CONDITION2.Length; ++_idx)
			{
				if (0 < _researchInfo.RESEARCH_TREE_CONDITION2[_idx])
				{
					m_sbTemp.Length = 0;
					m_sbTemp.AppendFormat("{0}{1}", DT_LINE, _researchInfo.RESEARCH_TREE_CONDITION2[_idx]);

					if (false == m_listDrawTexture2.ContainsKey(_researchInfo.RESEARCH_TREE_CONDITION2[_idx]))
					{
						_researchLevelTexture = GetControl<UISprite>(m_sbTemp.ToString());
						m_listDrawTexture2.Add(_researchInfo.RESEARCH_TREE_CONDITION2[_idx], _researchLevelTexture);
					}
				}
			}

			for (_idx = 0; _idx < _researchInfo.RESEARCH_TREE_CONDITION3.Length; ++_idx)
			{
				if (0 < _researchInfo.RESEARCH_TREE_CONDITION3[_idx])
				{
					m_sbTemp.Length = 0;
					m_sbTemp.AppendFormat("{0}{1}", DT_LINE, _researchInfo.RESEARCH_TREE_CONDITION3[_idx]);

					if (false == m_listDrawTexture3.ContainsKey(_researchInfo.RESEARCH_TREE_CONDITION3[_idx]))
					{
						_researchLevelTexture = GetControl<UISprite>(m_sbTemp.ToString());
						m_listDrawTexture3.Add(_researchInfo.RESEARCH_TREE_CONDITION3[_idx], _researchLevelTexture);
					}
				}
			}
		}
	}

	public override void SetData()
	{
		UpdateData();
	}

	public override void UpdateData()
	{
		UITextButton _researchButton = null;
		UILabel _researchSkillLabel = null;
		UISprite _researchLevelTexture = null;
		UISprite _researchTire = null;

		StaffOfficeResearch _officeResearch = null;

		int _idx = 0;

		// First pass: sets the owned or not-owned look and resets connectors. It must run before
		// the second pass, which only ever switches sprites to enabled.
		foreach (STAFF_OFFICE_KIND _researchInfo in NrTSingleton<NrStaffOfficeInfoManager>.Instance.GetList())
		{
			if (_researchInfo.TAB_IDX != (long)STAFF_OFFICE_TAP_IDX.TAP_IDX_BATTLE)
				continue;

			// A null result means the research is not owned, so its button, tier and label are
			// grayed.
			_officeResearch = NrTSingleton<StaffOfficeManager>.Instance.GetStaffOfficeResearch(_researchInfo.RESEARCH_IDX);

			if (m_listButton.ContainsKey(_researchInfo.SKILL_GRADE_DETAIL))
			{
				_researchButton = m_listButton[_researchInfo.SKILL_GRADE_DETAIL];

				if (_officeResearch != null)
				{
					_researchButton.defaultColor = Color.white;
				}
				else
				{
					_researchButton.defaultColor = Color.gray;
				}

				m_sbTemp.Length = 0;
				// The effect key is the research index followed by the effect name, so each node's
				// effect can later be removed under the same key.
				m_sbTemp.AppendFormat("{0}{1}", _researchInfo.RESEARCH_IDX, "fx_UI_button_square01");
				StaffOfficeResearchWork rw = NrTSingleton<StaffOfficeManager>.Instance.GetStaffOfficeResearchWork();

				// Only the node whose index matches the current research work gets the effect;
				// every other node has its effect removed.
				if( rw.GetIdx() == _researchInfo.RESEARCH_IDX)
				{
					Vector3 pos = Vector3.zero;
					BaseEffect effect = BaseEffectManager.GetInstance().MakeInstantEffect(m_sbTemp.ToString(), "fx_UI_button_square01", _researchButton.gameObject, -1f, pos );
					if ( null != effect )
					{
						effect.SetLayer((int)UnityDefine.TsLayer.EFFECT_MIDDLE);
						effect.SetZoomRate(0.1f);
					}
				}
				else
				{
					BaseEffectManager.GetInstance().RemoveInstantEffect(m_sbTemp.ToString());
				}
			}

			if (m_listTire.ContainsKey(_researchInfo.SKILL_GRADE_DETAIL))
			{
				_researchTire = m_listTire[_researchInfo.SKILL_GRADE_DETAIL];
				// The tier sprite is named directly by the TIER field.
				_researchTire.spriteName = _researchInfo.TIER;

				if (_officeResearch != null)
				{
					_researchTire.color = Color.white;
				}
				else
				{
					_researchTire.color = Color.gray;
				}
			}

			if (m_listLabel.ContainsKey(_researchInfo.SKILL_GRADE_DETAIL))
			{
				_researchSkillLabel = m_listLabel[_researchInfo.SKILL_GRADE_DETAIL];

				if (_officeResearch != null)
				{
					m_sbTemp.Length = 0;
					// Shows colour prefix, level and maximum; for example level 3 of max 10 gives
					// the research's colour string followed by "3/10".
					m_sbTemp.AppendFormat("{0}{1}/{2}", _officeResearch.GetColorString(), _officeResearch.GetLevel(), NrTSingleton<NrStaffOfficeInfoManager>.Instance.GetMaxLevel(_researchInfo.RESEARCH_IDX));
				}
				else
				{
					m_sbTemp.Length = 0;
					// An unowned research shows the NGUI gray colour tag with "0/" and its maximum
					// level.
					m_sbTemp.AppendFormat("{0}0/{1}", "[7F7F7F]", NrTSingleton<NrStaffOfficeInfoManager>.Instance.GetMaxLevel(_researchInfo.RESEARCH_IDX));
				}

				_researchSkillLabel.text = m_sbTemp.ToString();
			}

			// A condition value ending in 3 or 6 marks a vertical connector, for example 23 is
			// vertical and 21 is horizontal. Every connector is set to its disabled sprite here.
			for (_idx = 0; _idx < _researchInfo.RESEARCH_TREE_CONDITION1.Length; ++_idx)
			{
				if (m_listDrawTexture1.ContainsKey(_researchInfo.RESEARCH_TREE_CONDITION1[_idx]))
				{
					_researchLevelTexture = m_listDrawTexture1[_researchInfo.RESEARCH_TREE_CONDITION1[_idx]];

					if (_researchInfo.RESEARCH_TREE_CONDITION1[_idx] % 10 == 3 || _researchInfo.RESEARCH_TREE_CONDITION1[_idx] % 10 == 6)
						_researchLevelTexture.spriteName = DISABLE_VERT_LINE;
					else
						_researchLevelTexture.spriteName = DISABLE_HORZ_LINE;
				}
			}

			for (_idx = 0; _idx < _researchInfo.RESEARCH_TREE_CONDITION2.Length; ++_idx)
			{
				if (m_listDrawTexture2.ContainsKey(_researchInfo.RESEARCH_TREE_CONDITION2[_idx]))
				{
					_researchLevelTexture = m_listDrawTexture2[_researchInfo.RESEARCH_TREE_CONDITION2[_idx]];

					if (_researchInfo.RESEARCH_TREE_CONDITION2[_idx] % 10 == 3 || _researchInfo.RESEARCH_TREE_CONDITION2[_idx] % 10 == 6)
						_researchLevelTexture.spriteName = DISABLE_VERT_LINE;
					else
						_researchLevelTexture.spriteName = DISABLE_HORZ_LINE;
				}
			}

			for (_idx = 0; _idx < _researchInfo.RESEARCH_TREE_CONDITION3.Length; ++_idx)
			{
				if (m_listDrawTexture3.ContainsKey(_researchInfo.RESEARCH_TREE_CONDITION3[_idx]))
				{
					_researchLevelTexture = m_listDrawTexture3[_researchInfo.RESEARCH_TREE_CONDITION3[_idx]];

					if (_researchInfo.RESEARCH_TREE_CONDITION3[_idx] % 10 == 3 || _researchInfo.RESEARCH_TREE_CONDITION3[_idx] % 10 == 6)
						_researchLevelTexture.spriteName = DISABLE_VERT_LINE;
					else
						_researchLevelTexture.spriteName = DISABLE_HORZ_LINE;
				}
			}
		}

		bool bEnable = false;
		StaffOfficeResearch _nextResearch = null;

		// Second pass: lights connectors according to the requirements of each research's next
		// level.
		foreach (STAFF_OFFICE_KIND _researchInfo in NrTSingleton<NrStaffOfficeInfoManager>.Instance.GetList())
		{
			if (_researchInfo.TAB_IDX != (long)STAFF_OFFICE_TAP_IDX.TAP_IDX_BATTLE)
				continue;

			// The target is the owned level plus one, or 1 when the research is not owned, capped
			// at the maximum. For example, owned level 10 with max 10 stays at 10, so a maxed
			// research checks its top level's requirements.
			int level = 1;
			_officeResearch = NrTSingleton<StaffOfficeManager>.Instance.GetStaffOfficeResearch(_researchInfo.RESEARCH_IDX);

			if ( _officeResearch != null )
			{
				level = _officeResearch.GetLevel() + 1;
			}

			if ( level > NrTSingleton<NrStaffOfficeInfoManager>.Instance.GetMaxLevel(_researchInfo.RESEARCH_IDX))
			{
				level = NrTSingleton<NrStaffOfficeInfoManager>.Instance.GetMaxLevel(_researchInfo.RESEARCH_IDX);
			}

			STAFF_OFFICE_DETAIL nextresearchInfo = NrTSingleton<NrStaffOfficeInfoManager>.Instance.GetDetailInfo(_researchInfo.RESEARCH_IDX, level);
			// Kinds with no detail row for that level leave their connectors disabled.
			if ( nextresearchInfo == null ) continue;

			bEnable = false;
			// Slot 0 lights the CONDITION1 connectors when the required research has reached the
			// needed level, or when the required index is zero or negative. Indexes 0, 1 and 2 are
			// read, so these arrays need at least three entries.
			_nextResearch = NrTSingleton<StaffOfficeManager>.Instance.GetStaffOfficeResearch(nextresearchInfo.NEED_RESEARCH_IDX[0]);

			if (_nextResearch != null &&
				_nextResearch.GetLevel() >= nextresearchInfo.NEED_RESEARCH_LEVEL[0])
			{
				bEnable = true;
			}

			if (0L >= nextresearchInfo.NEED_RESEARCH_IDX[0])
				bEnable = true;

			for (_idx = 0; _idx < _researchInfo.RESEARCH_TREE_CONDITION1.Length; ++_idx)
			{
				if (m_listDrawTexture1.ContainsKey(_researchInfo.RESEARCH_TREE_CONDITION1[_idx]))
				{
					_researchLevelTexture = m_listDrawTexture1[_researchInfo.RESEARCH_TREE_CONDITION1[_idx]];

					if (_researchInfo.RESEARCH_TREE_CONDITION1[_idx] % 10 == 3 || _researchInfo.RESEARCH_TREE_CONDITION1[_idx] % 10 == 6)
					{
						// The sprite is changed only when the connector is enabled. A connector
						// key shared by several kinds therefore ends up lit if any one of them
						// enables it.
						if (bEnable)
							_researchLevelTexture.spriteName = ENABLE_VERT_LINE;
					}
					else
					{
						if (bEnable)
							_researchLevelTexture.spriteName = ENABLE_HORZ_LINE;
					}
				}
			}

			bEnable = false;
			// Slot 1 controls the CONDITION2 connectors under the same rule.
			_nextResearch = NrTSingleton<StaffOfficeManager>.Instance.GetStaffOfficeResearch(nextresearchInfo.NEED_RESEARCH_IDX[1]);

			if (_nextResearch != null &&
				_nextResearch.GetLevel() >= nextresearchInfo.NEED_RESEARCH_LEVEL[1])
			{
				bEnable = true;
			}

			if (0L >= nextresearchInfo.NEED_RESEARCH_IDX[1])
				bEnable = true;

			for (_idx = 0; _idx < _researchInfo.RESEARCH_TREE_CONDITION2.Length; ++_idx)
			{
				if (m_listDrawTexture2.ContainsKey(_researchInfo.RESEARCH_TREE_CONDITION2[_idx]))
				{
					_researchLevelTexture = m_listDrawTexture2[_researchInfo.RESEARCH_TREE_CONDITION2[_idx]];

					if (_researchInfo.RESEARCH_TREE_CONDITION2[_idx] % 10 == 3 || _researchInfo.RESEARCH_TREE_CONDITION2[_idx] % 10 == 6)
					{
						if (bEnable)
							_researchLevelTexture.spriteName = ENABLE_VERT_LINE;
					}
					else
					{
						if (bEnable)
							_researchLevelTexture.spriteName = ENABLE_HORZ_LINE;
					}
				}
			}

			bEnable = false;
			// Slot 2 controls the CONDITION3 connectors under the same rule.
			_nextResearch = NrTSingleton<StaffOfficeManager>.Instance.GetStaffOfficeResearch(nextresearchInfo.NEED_RESEARCH_IDX[2]);

			if (_nextResearch != null &&
				_nextResearch.GetLevel() >= nextresearchInfo.NEED_RESEARCH_LEVEL[2])
			{
				bEnable = true;
			}

			if (0L >= nextresearchInfo.NEED_RESEARCH_IDX[2])
				bEnable = true;

			for (_idx = 0; _idx < _researchInfo.RESEARCH_TREE_CONDITION3.Length; ++_idx)
			{
				if (m_listDrawTexture3.ContainsKey(_researchInfo.RESEARCH_TREE_CONDITION3[_idx]))
				{
					_researchLevelTexture = m_listDrawTexture3[_researchInfo.RESEARCH_TREE_CONDITION3[_idx]];

					if (_researchInfo.RESEARCH_TREE_CONDITION3[_idx] % 10 == 3 || _researchInfo.RESEARCH_TREE_CONDITION3[_idx] % 10 == 6)
					{
						if (bEnable)
							_researchLevelTexture.spriteName = ENABLE_VERT_LINE;
					}
					else
					{
						if (bEnable)
							_researchLevelTexture.spriteName = ENABLE_HORZ_LINE;
					}
				}
			}
		}
	}

	#endregion Override
//--------------------------------------------------------------
	#region Event
	void OnClickBG(UITextButton obj)
	{}

	void OnClickResearch(UITextButton obj)
	{
		// Plays the common click sound before any checks, so every click is audible even when no
		// dialog opens.
		MsgHandler.Handle("Sound_RequestAudioClipImmedatePlay", new object[] { "UI_SFX", "ETC", "COMMON_CLICK" });
		long _idx = (long)obj.data;

		// The selection is stored before validation, so it changes even when the lookup below
		// fails or the research is not on the battle tab.
		m_i64SelectedResearchIdx = _idx;

		STAFF_OFFICE_KIND _researchKind = NrTSingleton<NrStaffOfficeInfoManager>.Instance.Get(_idx);

		if (_researchKind == null)
			return;

		if (_researchKind.TAB_IDX != (long)STAFF_OFFICE_TAP_IDX.TAP_IDX_BATTLE)
			return;

		// Opens the staff office detail dialog and shows the selected research only if the dialog
		// was created.
		DlgStaffOfficeDetail dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DlgStaffOfficeDetail>(G_ID.DLG_STAFF_OFFICE_DETAIL, string.Empty);
		if (dlg != null)
		{
			dlg.ShowDetailInfo(m_i64SelectedResearchIdx);
		}
	}

	/// <summary>
	/// Hides the base virtual with the same body. Calls through a DlgResearch reference run the
	/// base version, which clears the same field.
	/// </summary>
	public new void InitSelectedResearchIdx() { m_i64SelectedResearchIdx = 0L; }

	#endregion Event
//--------------------------------------------------------------
}
