/*
 * Shows a tutorial caption next to a widget of a named form, optionally over a dimmed background
 * with a rectangular hole. Init resolves the widget's world position through PrepareFormInfo and
 * builds the hole texture when focus is on. ShowComment then opens the big or small caption dialog
 * and applies the text, position and background. If the widget cannot be resolved, no caption is
 * shown; Excute always returns false.
 */
using System;
using UnityEngine;

public static class BlackFocusBackgroundFactory
{
	/// <summary>
	/// Builds a 129 by 73 texture, the 1290 by 730 space scaled by 0.1. It is half-transparent
	/// black except for the focus rectangle, which is fully transparent. Returns null if anything
	/// throws.
	/// </summary>
	public  static Texture2D GetBlackBackground(Rect focusArea)
	{
		try
		{
			float RatioDivided = 0.1f;
			float RatioMultiplied = 1f / RatioDivided;

			int TextureWidth = (int)(1290 * RatioDivided);
			int TextureHeight = (int)(730 * RatioDivided);

			// 포커스블락 계산한 위치를 바로 사용하는 경우 제대로 출력되지 않는 경우가 있는 부분 계산식 오류 확인되기 전까지 임시로 사각형의 위치를 다시 지정한다.(임시로 10픽셀아래로 내림)
			focusArea.x = focusArea.x;
			focusArea.y = focusArea.y + 10;
			// The origin is snapped to the nearest 10 units, and the size grows by whatever the
			// snap cut off. Example: x 123 and y 40 (50 after the shift), width 100, height 50.
			// This gives x 12, y 5, width round(10.3)=10 and height 5, in texture pixels.
			float focusAreaX = (float)Math.Round(focusArea.x * RatioDivided, 0);
			float focusAreaY = (float)Math.Round(focusArea.y * RatioDivided, 0);

			// focusArea.x는 그대로 보여주고 텍스쳐에서 보여줄 영역과 화면에서 보여줄 영역 계산
			focusAreaX *= RatioMultiplied;
			focusAreaY *= RatioMultiplied;

			focusArea.width += (focusArea.x - focusAreaX);
			focusArea.height += (focusArea.y - focusAreaY);

			focusArea.x = focusAreaX * RatioDivided;
			focusArea.y = focusAreaY * RatioDivided;

			// 텍스쳐에서 그려줄 영역의 계산
			focusArea.width = (float)Math.Round((double)(focusArea.width * RatioDivided), 0);
			focusArea.height = (float)Math.Round((double)(focusArea.height * RatioDivided), 0);

			Texture2D CreateTemp = new Texture2D(TextureWidth, TextureHeight, TextureFormat.RGBA32, false, true);
			Color BlackColor = new Color(0f, 0f, 0f, 0.5f);
			Color InvisibleColor = new Color(0f, 0f, 0f, 0f);

			for (int w = 0; w < TextureWidth; w++)
			{
				for (int h = 0; h < TextureHeight; h++)
				{
					// Unity texture rows start at the bottom, so h counts from the top edge and is
					// flipped when written.
					int checkHeight = TextureHeight - h;

					// The bounds are inclusive, so in the example columns 12 to 22 and rows 5 to
					// 10 stay transparent.
					if (w >= focusArea.x && w <= (focusArea.x + focusArea.width) && h >= focusArea.y && h <= (focusArea.y + focusArea.height))
					{
						CreateTemp.SetPixel(w, checkHeight, InvisibleColor);
					}
					else
					{
						CreateTemp.SetPixel(w, checkHeight, BlackColor);
					}
				}
			}

			CreateTemp.filterMode = FilterMode.Point;
			CreateTemp.Apply();

			return CreateTemp;
		}
		catch(Exception ex)
		{
			Debug.Log("FocusBackgroundFactory error: " + ex);
			return null;
		}
	}
}

public class Behavior_TutorialComment : EventTriggerItem_Behavior
{
	public bool _bigLabel;
	public string _textKey;
	public bool _showBlackBG = true;
	public string _formIDName = string.Empty;
	public string _parserName = string.Empty;
	public bool _useFocus;
	public int _focusStartX;
	public int _focusStartY;
	public int _focusWidth;
	public int _focusHeight;

	/// <summary>
	/// Holds the result of PrepareFormInfo; when it is false, Init stops before building the focus
	/// texture or showing anything.
	/// </summary>
	bool _formPrepared;
	Vector3 _labelWorldPos;
	Form _ReferenceForm;
	BaseEffect _createdEffect;
	Texture2D _focusBlackBG;

	public override void Init()
	{
		// 보여줄 폼 정보 및 메시지 준비
		_formPrepared = PrepareFormInfo();
		if (_formPrepared == false)
			return;

		if (_useFocus == true)
			_focusBlackBG = BlackFocusBackgroundFactory.GetBlackBackground(new Rect(_focusStartX, _focusStartY, _focusWidth, _focusHeight));

		ShowComment();
	}

	public override bool Excute()
	{
		return false;
	}

	public override bool IsPopNext()
	{
		return true;
	}

	public override string GetComment()
	{
		return string.Format("{0}의 {1} 위치에 초 동안 출력", _formIDName, _parserName);
	}

	public override float ExcuteTiemSecond()
	{
		return 0;
	}

	public override Behavior._BEHAVIORTYPE GetBehaviorType()
	{
		return _BEHAVIORTYPE.ETC;
	}

	public override bool IsVaildValue()
	{
		if (string.IsNullOrEmpty(_textKey) || string.IsNullOrEmpty(_formIDName) || string.IsNullOrEmpty(_parserName))
			return false;

		return true;
	}

	bool PrepareFormInfo()
	{
		// Enum.Parse throws if _formIDName is not a G_ID member name.
		G_ID formID = (G_ID)System.Enum.Parse(typeof(G_ID), _formIDName);
		if ((int)formID == (int)G_ID.DLG_Tutorial_Comment_Location_Data)	// Open 되지 않았을 때 Form을 못 가져오는 경우를 예외처리
			_ReferenceForm = MonoBehaviour_Singleton<UIMgr>.Instance.Open<TutorialCommentLocationDLG>(formID);
		else
		{
			_ReferenceForm = MonoBehaviour_Singleton<UIMgr>.Instance.Get(formID);
			if (_ReferenceForm == null)	// Hud_Dlg에도 폼이 존재하는 경우도 확인
				_ReferenceForm = Hud_Dlg.GetMenu<Form>(formID);
		}

		ContextInfo contextInfo = null;
		string parserName = string.Empty;

		// Skill and research forms are searched inside their host dialogs, not in _ReferenceForm,
		// so a null _ReferenceForm only fails the general branch.
		if (formID == G_ID.SKILL_FORM)		// 무사귀장 퀘스트 중에 스킬트리에서 버튼 위치를 알아야 하는 경우
		{
			DlgGoonzuSkillTree skillTree = MonoBehaviour_Singleton<UIMgr>.Instance.Get<DlgGoonzuSkillTree>(G_ID.DLG_GOONZU_SKILL_TREE);
			if (skillTree != null)
			{
				DlgGoonzuSkillBase skillBase = skillTree.GetCurrentSelectedSkillBase();
				if (skillBase != null)
				{
					// Widgets are looked up by the key bindGroupKey.parserName.UIWidget. For
					// example, group key Main with parser BtnOk gives Main.BtnOk.UIWidget.
					parserName = string.Format("{0}.{1}.{2}", skillBase.dataBindContext.bindGroupKey, _parserName, "UIWidget");
					if (skillBase.dataBindContext.dataContext.ContainsKey(parserName) == true)
						contextInfo = skillBase.dataBindContext.dataContext[parserName];
				}
			}
		}
		else if ((int)formID >= (int)G_ID.RESEARCH_FORM && (int)formID <= (int)G_ID.RESEARCH_FORM_END)	// 무사집무실 Research 폼의 버튼 위치를 알아야 하는 경우
		{
			DlgStaffOffice staffOffice = MonoBehaviour_Singleton<UIMgr>.Instance.Get<DlgStaffOffice>(G_ID.DLG_STAFF_OFFICE);
			if (staffOffice != null)
			{
				// The form ID's distance from RESEARCH_FORM picks the research page of the staff
				// office, so RESEARCH_FORM itself is index 0.
				DlgResearch research = staffOffice.GetDlgResearch((int)formID - (int)G_ID.RESEARCH_FORM);
				if (research != null)
				{
					parserName = string.Format("{0}.{1}.{2}", research.dataBindContext.bindGroupKey, _parserName, "UIWidget");
					if (research.dataBindContext.dataContext.ContainsKey(parserName) == true)
						contextInfo = research.dataBindContext.dataContext[parserName];
				}
			}
		}
		else
		{
			if (_ReferenceForm == null)
				return false;

			parserName = string.Format("{0}.{1}.{2}", _ReferenceForm.dataBindContext.bindGroupKey, _parserName, "UIWidget");
			if (_ReferenceForm.dataBindContext.dataContext.ContainsKey(parserName) == true)
				contextInfo = _ReferenceForm.dataBindContext.dataContext[parserName];
		}

		if (contextInfo == null)
			return false;

		// The bound value is treated as a Component, and only its transform position is kept as
		// the label position.
		Component uiBase = contextInfo.value as Component;
		_labelWorldPos = uiBase.transform.position;

		return true;
	}

	void ShowComment()
	{
		TutorialCommentDlg referenceForm = null;
		if (_bigLabel)
			referenceForm = MonoBehaviour_Singleton<UIMgr>.Instance.Open<CommentBigDlg>(G_ID.DLG_Caption_Big);
		else
			referenceForm = MonoBehaviour_Singleton<UIMgr>.Instance.Open<CommentSmallDlg>(G_ID.DLG_Caption_Small);

		#region 레이블 표시
		if (referenceForm == null)
			return;

		// Line breaks are stripped from the field itself, so the key stays stripped on later
		// calls.
		_textKey = _textKey.Replace("\r", string.Empty);
		_textKey = _textKey.Replace("\n", string.Empty);

		string labelText = NrTSingleton<TableText>.Instance.GetText("Interface", _textKey);

		// 콤포넌트에 텍스트, 위치 정보 입력
		referenceForm.SetLabel(labelText);
		referenceForm.SetLabelPosition(_labelWorldPos);

		#region 검은배경 사용확인 및 포커스 설정
		// 콤포넌트에 텍스트, 검은배경, 위치 정보 입력
		if (_useFocus == true && _focusBlackBG != null)
		{
			// Used only when focus is on and the factory returned a texture. If the factory
			// returned null, the else branch applies the plain background and, with _useFocus
			// true, leaves the focus layer as it is.
			referenceForm.SetBlackBGFocus(_focusBlackBG);
		}
		else
		{
			if (_showBlackBG == true)
				referenceForm.UseOriginalBlackBG();
			else
				referenceForm.ShowBlackBG(false);

			if (_useFocus == false)
				referenceForm.ShowBGFocus(false);
		}
		#endregion
		#endregion
	}
}
