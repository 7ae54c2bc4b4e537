/*
 * Runs a full-screen tutorial overlay for general battles, one layer at a time.
 * Set_GBattleTutorial receives the guide text keys, an arrow effect key and a layer number; it
 * shows that layer, shows the first page and points the arrow at the layer's target control. Later
 * pages come from the skip button, the general-VS button or, in the FIRSTCOMMAND layer, a slash
 * that Update detects each frame. When the pages run out or a key is not positive, End_Tutorial
 * sends the server requests and hides the form.
 */
using System;
using UnityEngine;
using UnityForms;

//---------------------------------------------------------------------------------------------------------
// 실전궁합 튜토리얼
//---------------------------------------------------------------------------------------------------------
public class DLG_GeneralBattle_Tutorial : UnityForms.EzForm
{
	#region EzForm virtual func
	public DLG_GeneralBattle_Tutorial() : base() { }

	public override void InitializeComponent()
	{
		EzForm form = this;
		base.TopMost = true;
        NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll(eUIOsType.eUBASE_MOBILE, ref form, "Tutorial/DLG_Tutorial_generalbattle_mobile", G_ID.GENERALBATTLE_TUTORIAL_DLG, false);
        Draggable = false;
		SetSize(GUICamera.width, GUICamera.height);
		SetLocation(0.0f, 0.0f, G_UI_LAYER.FORM_350);
    }

	public override void SetComponent()
	{
		m_dtPortrait		= GetControl("DrawTexture_general") as DrawTexture;
		m_btnSkip			= GetControl("Button_textskip") as Button;
		m_btnSkip.Click		+= new EZValueChangedDelegate(Click_Skip);
		m_btnGeneralVS		= GetControl("Button_GB_Tutorial") as Button;
		m_btnGeneralVS.Click += new EZValueChangedDelegate(Click_GeneralVS);
		m_dtSlashGuide		= GetControl("DrawTexture_slashguide") as DrawTexture;
		m_dtSlashGuide.AddBoxCollider();
		m_dtFeverGuide		= GetControl("DrawTexture_feverguide") as DrawTexture;

		// Labels Label_explain1 to Label_explain3 belong to layers 1 to 3 and are read with index
		// layer - 1.
		m_lbExplain = new Label[TUTORIAL_LAYER_COUNT];
		for (int i = 0; i < TUTORIAL_LAYER_COUNT; ++i)
		{
			m_lbExplain[i]	= GetControl(string.Format("Label_explain{0}", i + 1)) as Label;
		}

		// Keeps the first camera whose name contains "UI"; Check_SlashGuide uses it to turn touch
		// positions into world space.
		Camera[] cameras	= Camera.allCameras;
		foreach (Camera cam in cameras)
		{
			if (cam.name.Contains("UI"))
			{
				m_UIcamera		= cam;
				break;
			}
		}

		Init();
		SetPortrait();
	}

	public override void Update()
	{
		// Slash detection runs only while the FIRSTCOMMAND layer is active.
		if (m_nLayerIndex == (int)eTUTORIAL_LAYER.FIRSTCOMMAND)
		{
			Check_SlashGuide();
		}
	}
	#endregion


	#region Private
	// ⚠ Attention : 레이어 수 변경시 TUTORIAL_LAYER_COUNT 변경 해야함 ⚠
	enum eTUTORIAL_LAYER
	{
		NONE				= 0,
		GENERALVS_BUTTON, 
		FIRSTCOMMAND,
		FEVER
	};
	/// <summary>
	/// Sizes m_lbExplain and the hide loop in Init, so it must equal the number of non-NONE layer
	/// values.
	/// </summary>
	const int TUTORIAL_LAYER_COUNT = 3;

	DrawTexture		m_dtPortrait		= null;
	Button			m_btnSkip			= null;
	Button			m_btnGeneralVS		= null;
	DrawTexture		m_dtSlashGuide		= null;
	DrawTexture		m_dtFeverGuide		= null;

	Label[]			m_lbExplain			= null;

	/// <summary>
	/// Created once and reused, being moved and reactivated on later tutorials.
	/// </summary>
	GameObject		m_goArrowEffect		= null;
	/// <summary>
	/// The control that the current layer points at; while it is active, Click_Skip does nothing.
	/// </summary>
	GameObject		m_goTargetUI		= null;

	int[]			m_lstTextKey		= null;

	/// <summary>
	/// Holds an eTUTORIAL_LAYER value from 1 to 3 once set, or 0 after Init.
	/// </summary>
	int				m_nLayerIndex;

	int				m_nMaxPageNum;
	/// <summary>
	/// Index of the next page to show; it is also the count of pages shown so far.
	/// </summary>
	int				m_nCurPageNum;

	Vector3			m_vSlashStartPos	= Vector3.zero;
	Camera			m_UIcamera			= null;
	bool			m_bDragDown			= false;
	bool			m_bDragging			= false;
	bool			m_bDragUp			= false;
	/// <summary>
	/// Set by Check_SlashGuide and consumed on the next Update.
	/// </summary>
	bool			m_nSlashOk			= false;


	//! Fuction :: Local
	//  UI IO
	void Init()
	{
		for (int i = 0; i < TUTORIAL_LAYER_COUNT; ++i)
		{
			SetShowLayer(i + 1, false);
		}

		m_lstTextKey		= null;

		m_nLayerIndex		= 0;

		m_nMaxPageNum		= 0;
		m_nCurPageNum		= 0;
		m_nSlashOk			= false;
	}

	//  튜토리얼 설정
	public void Set_GBattleTutorial(int[] _TextIndex, string _EffectKey, int _LayerIndex)
	{
		Show();

		// Init hides every layer and resets paging before the new layer is applied, so calling
		// this again restarts the tutorial. _TextIndex must be non-null.
		Init();

		m_nLayerIndex		= _LayerIndex;
		m_nMaxPageNum		= _TextIndex.Length;
		m_lstTextKey		= _TextIndex;
		
		// Also shows the first page at once. Example: keys {101, 102} show 101 here; the next
		// advance shows 102, and the one after that ends the tutorial.
		Set_ShowLayer(_LayerIndex, true);
		Set_TutoArrow(_EffectKey);
	}
	
	void Set_ShowLayer(int _LayerIndex, bool _bActive)
	{
		// A layer value outside the three cases leaves m_goTargetUI as it was.
		switch(_LayerIndex)
		{
		case(int)eTUTORIAL_LAYER.GENERALVS_BUTTON:
			m_goTargetUI	= m_btnGeneralVS.gameObject;
			break;
		case(int)eTUTORIAL_LAYER.FIRSTCOMMAND:
			m_goTargetUI	= m_dtSlashGuide.gameObject;
			break;
		case(int)eTUTORIAL_LAYER.FEVER:
			m_goTargetUI	= m_dtFeverGuide.gameObject;
			break;
		}
		SetShowLayer(_LayerIndex, _bActive);
		Set_TutorialPage();
	}

	void Set_TutorialPage()
	{
		// All pages are used up, so the tutorial ends instead of indexing past the array.
		if (m_nCurPageNum == m_nMaxPageNum)
		{
			End_Tutorial();
			return;
		}

		int nTextKey		= m_lstTextKey[m_nCurPageNum];
		if (nTextKey <= 0)
		{
			// 페이지가 없을 경우 튜토리얼 종료.
			End_Tutorial();
			return;
		}

		// Requires m_nLayerIndex from 1 to 3, or the index falls outside m_lbExplain.
		if (m_lbExplain[m_nLayerIndex - 1] != null)
		{
			// 설명 문구 설정.
			m_lbExplain[m_nLayerIndex - 1].SetText(NrTSingleton<NrTextMgr>.Instance.GetTextGuide(nTextKey.ToString()));
		}

		m_nCurPageNum++;
	}

	void Set_TutoArrow(string _EffectKey)
	{
		if (null == m_goTargetUI)
		{
			return;
		}
		Vector3 vTargetPos	= m_goTargetUI.transform.localPosition;
		// Moves the arrow 100 units left and 75 units down from the target, at z -2.
		vTargetPos			= new Vector3(vTargetPos.x - 100.0f , vTargetPos.y - 75.0f, -2.0f);

		// The first call builds the effect under InteractivePanel, turned 180 degrees on y; later
		// calls only move and reactivate it.
		if (null == m_goArrowEffect)
		{
			m_goArrowEffect = new GameObject(_EffectKey);
			m_goArrowEffect.transform.parent = InteractivePanel.transform;
			Transform goTransform = m_goArrowEffect.transform;
			goTransform.position = vTargetPos;
			goTransform.localEulerAngles = new Vector3(0.0f, 180.0f, 0.0f);
			
			BaseEffectManager.GetInstance().CreateUnit(m_goArrowEffect, _EffectKey);
		}
		else
		{
			m_goArrowEffect.transform.localPosition = vTargetPos;
			m_goArrowEffect.SetActive(true);
		}
	}


	//  UI 이벤트
	void End_Tutorial()
	{
		// Only the GENERALVS_BUTTON layer sends a general-VS request. Every ending sends the
		// tutorial complete notice and hides the form.
		switch(m_nLayerIndex)
		{
		case (int)eTUTORIAL_LAYER.GENERALVS_BUTTON:
			BattleREQ.GS_GENERAL_VS_SET_REQ(true);
			break;
		case (int)eTUTORIAL_LAYER.FIRSTCOMMAND:
			break;
		case (int)eTUTORIAL_LAYER.FEVER:
			break;
		}

		BattleREQ.GS_BATTLE_TUTORIAL_COMPLETE_NFY();

		Hide();
	}

	void Click_Skip(IUIObject _Obj)
	{
		// While the pointed control is still visible, skipping is blocked, so the player must use
		// that control first.
		if (null != m_goTargetUI && m_goTargetUI.activeSelf == true)
		{
			return;
		}

		Set_TutorialPage();
	}

	void Click_GeneralVS(IUIObject _Obj)
	{
		UI_BattleControll uiControll	= NrTSingleton<FormsManager>.Instance.GetForm(G_ID.BATTLE_CONTROLL_DLG) as UI_BattleControll;
		if (null != uiControll)
		{
			uiControll.Set_GeneralVS(false);
		}

		// Advancing and then hiding the target and arrow lets the skip button work for the
		// remaining pages.
		Set_TutorialPage();

		if (null != m_goTargetUI)
		{
			m_goTargetUI.SetActive(false);
		}
		if (null != m_goArrowEffect)
		{
			m_goArrowEffect.SetActive(false);
		}
	}

	void Click_SlashGuide()
	{
		Set_TutorialPage();
		
		if (null != m_goTargetUI)
		{
			m_goTargetUI.SetActive(false);
		}
		if (null != m_goArrowEffect)
		{
			m_goArrowEffect.SetActive(false);
		}

		// Cleared so the page advances only once per detected slash.
		m_nSlashOk = false;
	}


	//  튜토리얼 - 슬래시 체크
	void Check_SlashGuide()
	{
		if (m_nSlashOk)
		{
			Click_SlashGuide();
			return;
		}

		// Polls mouse button 0 each frame; a press starts a drag only if none is in progress.
		m_bDragDown	= Input.GetMouseButtonDown(0);
		m_bDragUp	= Input.GetMouseButtonUp(0);

		if (m_bDragDown && !m_bDragging)
		{
			m_vSlashStartPos	= NrTSingleton<NrInputSytem>.Instance.Get_Position();
			m_vSlashStartPos	= m_UIcamera.ScreenToWorldPoint(m_vSlashStartPos);
			m_bDragging			= true;
		}

		if (m_bDragUp)
		{
			m_bDragging			= false;
			Vector3 vSlash		= NrTSingleton<NrInputSytem>.Instance.Get_Position();
			vSlash				= m_UIcamera.ScreenToWorldPoint(vSlash);
			
			float fGradient		= Get_Gradient(m_vSlashStartPos, vSlash);
			// 체크 방향이동.
			if(90.0f == fGradient)
			{
				m_nSlashOk		= true;
			}
		}
	}


	//  NPC 초상화 설정
	void SetPortrait()
	{
		// Loads a fixed portrait bundle; a cached texture is used at once, otherwise an async load
		// passes m_dtPortrait to _OnImageProcess.
		string imgName = "BUNDLE/Portrait/512/gameguide_pot2_mobile_and.assetbundle";
		if (!TsPlatform.Operator.ExistFileAtPath(imgName))
		{
			TsLog.LogWarning("Invalid FilePath = " + imgName);
			return;
		}
		else
		{
		Texture2D textureResource = Teldetec.Memory.ResourceCache.GetResource(imgName) as Texture2D;
		if (null == textureResource)
			{
				Teldetec.Memory.ResourceCache.LoadAsyncFromWWW(imgName, _OnImageProcess, m_dtPortrait, UIMgr.UI_BundleStackName);
			}
			else
			{
				m_dtPortrait.SetTexture(textureResource);
			}
		}
	}

	void _OnImageProcess(TsBundle.IDownloadedItem wItem, object obj)
	{
		// Returns if the form was destroyed before the download finished.
		if (true == IsDestroy())
			return;
		if (null == this)
		return;
		
		if (wItem.mainAsset == null)
		{
			TsLog.LogWarning("wItem.mainAsset is null -> Path = {0}", wItem.assetPath);
			return;
		}

		Texture2D textureResource = wItem.mainAsset as Texture2D;
		if (null == textureResource)
			return;

		DrawTexture dw = obj as DrawTexture;
		dw.SetTexture(textureResource);
		// Marks the bundle for immediate unload after its texture has been applied.
		wItem.unloadImmediate = true;
	}


	//  기울기.
	float Get_Gradient(Vector3 _v1, Vector3 _v2)
	{
		// Sorts a drag into eight directions. A horizontal change under 100 gives vertical (90 or
		// 270), a vertical change under 100 gives horizontal (0 or 180), and larger moves give
		// diagonals. Example: (0, 0) to (300, 50) gives dx -300 and dy -50, so the result is 0.
		float fDiffX = _v1.x - _v2.x;
		float fDiffY = _v1.y - _v2.y;

		// 상하
		if(Mathf.Abs(fDiffX) < 100.0f)
		{
			if(_v1.y > _v2.y)
			{
				return 90.0f;
			}

			return 270.0f;
		}
		// 좌우
		else if(Mathf.Abs(fDiffY) < 100.0f)
		{
			if(_v1.x < _v2.x)
			{
				return 0.0f;
			}

			return 180.0f;
		}
		// 대각선 우 상
		else if(_v1.x < _v2.x && _v1.y > _v2.y)
		{
			return 45.0f;
		}
		// 대각선 우 하
		else if(_v1.x < _v2.x && _v1.y < _v2.y)
		{
			return 315.0f;
		}
		// 대각선 좌 상
		else if(_v1.x > _v2.x && _v1.y > _v2.y)
		{
			return 135.0f;
		}
		// 대각선 좌 하
		else if(_v1.x > _v2.x && _v1.y < _v2.y)
		{
			return 225.0f;
		}

		return fDiffX / fDiffY;
	}
	#endregion
}
