/*
 * A dialog form lets the user pick a base general and one target general by id, redraws its layers
 * and labels from that choice, and on Start asks for confirmation before sending a learn request
 * packet. SetComponent binds controls by name and wires click handlers, then shows the empty-base
 * layer and clears every view. Selection changes go through set_base, set_target and
 * release_select. Each of them removes the id from the other role, so one id is never both base
 * and target, and then calls refresh_view. Portraits come from the resource cache or load
 * asynchronously through _OnImageProcess, and server replies fill the cost box.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityForms;
using PROTOCOL;
using PROTOCOL.GAME.ID;
using Protocol.Plugin.Define;

public class DLG_LearnTraining_Select_NEW : UnityForms.EzForm
{
	/// <summary>
	/// These constants size the label and slot arrays below and bound the loops in SetComponent and
	/// the clear methods.
	/// </summary>
	const int ABILITY_MAX = 3;
	const int COLLECTION_MAX = 5;

	/// <summary>
	/// These are the layer ids passed to ShowLayer: the first argument picks the base panel (1 or
	/// 2) and the second picks the target panel (3 or 4).
	/// </summary>
	const int LAYER_BASE_SELECTED = 1;
	const int LAYER_BASE_EMPTY = 2;
	const int LAYER_TARGET_GENERAL = 3;
	const int LAYER_TARGET_COLLECTION = 4;

	Label[] m_Label_abilityN = new Label[ABILITY_MAX];
	Label[] m_Label_max = new Label[ABILITY_MAX];
	Label[] m_Label_expect = new Label[ABILITY_MAX];

	DrawTexture m_DrawTexture_GLBG3;
	DrawTexture m_DrawTexture_General_Cunsume;
	DrawTexture m_DrawTexture_General_Target;
	DrawTexture m_DrawTexture_General_Grade;
	Label m_Label_General_name1;
	DrawTexture m_DrawTexture_General_Grade2;
	Label m_Label_General_name2;

	DrawTexture[] m_DrawTexture_General_icon = new DrawTexture[COLLECTION_MAX];
	Button[] m_Button_General_select = new Button[COLLECTION_MAX];
	DrawTexture[] m_DrawTexture_General_Class = new DrawTexture[COLLECTION_MAX];
	Label[] m_Label_General_Name = new Label[COLLECTION_MAX];
	Label[] m_Label_General_Exp = new Label[COLLECTION_MAX];

	Button m_Button_Gselect1;
	Label m_Label_exp;
	Label m_Label_select1;

	ProgressBar m_ProgressBar_RankPoint;
	Label m_Label_rankpoint;

	Box m_Box_Box71;

	Button m_Button_Start;
	Button m_Button_tutorial;
	Button m_Button_viewlist;
	Button m_Button_Gselect2;
	Label m_Label_select2;

	/// <summary>
	/// A base id of 0 means no base is selected; is_select_general_all and OnClickSelectStart
	/// accept only positive values.
	/// </summary>
	private long m_lBaseGID;
	/// <summary>
	/// set_target_general replaces the whole list, so it holds at most one id when filled that way.
	/// </summary>
	private List<long> m_target_gid = new List<long>();

	private bool m_bFirstPort;

	
	public DLG_LearnTraining_Select_NEW()
	{

	}
	



	/// <summary>
	/// Returns true only when the base id is positive and at least one target id is held.
	/// </summary>
	bool is_select_general_all()
	{
		if (m_lBaseGID > 0 && m_target_gid.Count > 0)
			return true;

		return false;
	}

	/// <summary>
	/// Returns UNKNOWN in every case, so refresh_view picks its layout from the base id alone.
	/// </summary>
	eGID_TYPE check_target_type()
	{
		return eGID_TYPE.UNKNOWN;
	}

	//-----------------------------------------------------------------------
	public override void InitializeComponent()
	{
		UnityForms.EzForm form = this;
		NrTSingleton<UIBaseFileManager>.Instance.LoadFileAllPlatform(ref form, "LearnTraining/DLG_LearnTraining_Select", G_ID.DLG_LEARN_TRAINING_SELECT, true);
		SetScreenCenter();
	}

	/// <summary>
	/// This must run before init and every draw method, because they dereference the control fields
	/// assigned here.
	/// </summary>
	public override void SetComponent()
	{	
		m_DrawTexture_GLBG3 = GetControl("DrawTexture_GLBG3") as DrawTexture;
		m_DrawTexture_General_Cunsume = GetControl("DrawTexture_General_Cunsume") as DrawTexture;
		m_DrawTexture_General_Target = GetControl("DrawTexture_General_Target") as DrawTexture;
		m_DrawTexture_General_Grade = GetControl("DrawTexture_General_Grade") as DrawTexture;
		m_Label_General_name1 = GetControl("Label_General_name1") as Label;
		m_DrawTexture_General_Grade2 = GetControl("DrawTexture_General_Grade2") as DrawTexture;
		m_Label_General_name2 = GetControl("Label_General_name2") as Label;

		m_Label_exp = GetControl("Label_exp") as Label;

		m_Box_Box71 = GetControl("Box_Box71") as Box;

		m_Button_Start = GetControl("Button_Start") as Button;
		m_Button_Start.Click += OnClickSelectStart;

		m_Button_Gselect1 = GetControl("Button_Gselect1") as Button;
		m_Button_Gselect1.Click += OnClickSelectBase;

		m_Button_Gselect2 = GetControl("Button_Gselect2") as Button;
		m_Button_Gselect2.Click += OnClickSelectTarget;

		m_Label_select1 = GetControl("Label_select1") as Label;
		m_Label_select2 = GetControl("Label_select2") as Label;

		m_Button_tutorial = GetControl("Button_tutorial") as Button;
		m_Button_tutorial.Click += OnClickTutorial;

		m_Button_viewlist = GetControl("Button_viewlist") as Button;
		m_Button_viewlist.Click += OnClickSelectTarget;

		m_ProgressBar_RankPoint = GetControl("ProgressBar_RankPoint") as ProgressBar;
		m_Label_rankpoint = GetControl("Label_rankpoint") as Label;

		string sKey = string.Empty;
		for (int i = 0; i < ABILITY_MAX; ++i)
		{
			sKey = string.Format("Label_abilityN{0}", i + 1);
			m_Label_abilityN[i] = GetControl(sKey) as Label;

			sKey = string.Format("Label_max{0}", i + 1);
			m_Label_max[i] = GetControl(sKey) as Label;

			// The expectation labels use a zero-based suffix with an underscore, while the other
			// two use one-based numbers. For i = 0 the names are Label_abilityN1, Label_max1 and
			// Label_expect_0.
			sKey = string.Format("Label_expect_{0}", i);
			m_Label_expect[i] = GetControl(sKey) as Label;
		}

		closeButton = GetControl("Button_Close") as Button;
		SetCloseButton(closeButton);

		for (int i = 0; i < COLLECTION_MAX; ++i)
		{
			sKey = string.Format("DrawTexture_General_icon_{0}", i);
			m_DrawTexture_General_icon[i] = GetControl(sKey) as DrawTexture;

			sKey = string.Format("Button_General_select_{0}", i);
			m_Button_General_select[i] = GetControl(sKey) as Button;
			m_Button_General_select[i].Click += OnClickCollection;
			// A boxed long 0 marks an empty slot. OnClickCollection unboxes Data as long, so it
			// must hold a boxed long and not an int, or that cast throws.
			m_Button_General_select[i].Data = (long)0;
		}

		// The dialog opens with the empty-base panel and the general-target panel shown.
		ShowLayer(LAYER_BASE_EMPTY, LAYER_TARGET_GENERAL);
		init();
	}

	void init()
	{
		// Samples the texture region that starts at (828, 700), using the control's own width and
		// height as its size.
		m_DrawTexture_GLBG3.SetTextureUVs(new Vector2(828, 700), new Vector2(m_DrawTexture_GLBG3.width, m_DrawTexture_GLBG3.height));

		SetDefaultPortrait();

		clear_result_view();
		clear_base_view();
		clear_target_view();
	}

	void clear_base_view()
	{
		m_DrawTexture_General_Cunsume.Hide(true);
		m_Label_General_name1.SetText(string.Empty);
		m_DrawTexture_General_Grade.Hide(true);
		m_Label_select1.Visible = true;
		m_ProgressBar_RankPoint.Value = 0.0f;
	}

	void clear_target_view()
	{
		m_DrawTexture_General_Target.Hide(true);
		m_DrawTexture_General_Grade2.Hide(true);
		m_Label_General_name2.SetText(string.Empty);
		m_Label_select2.Visible = true;

		// Blanking each slot's Data makes OnClickCollection ignore clicks on emptied slots.
		for (int i = 0; i < COLLECTION_MAX; ++i)
		{
			m_DrawTexture_General_icon[i].Hide(true);
			m_Button_General_select[i].Data = (long)0;
		}
	}

	void clear_result_view()
	{
		m_Label_exp.SetText(string.Empty);

		for (int i = 0; i < ABILITY_MAX; ++i)
		{
			m_Label_abilityN[i].SetText(string.Empty);
			m_Label_max[i].SetText(string.Empty);
			m_Label_expect[i].SetText(string.Empty);
		}

		m_Label_rankpoint.SetText(string.Empty);
		// The cost box returns to the text "0" until SetNeedMoney or set_need_money fills it.
		m_Box_Box71.SetText("0");
	}
	//-----------------------------------------------------------------------
	public override void Update()
	{
		
	}

	public override void OnClose()
	{
	}

	void draw_base_general()
	{
		clear_base_view();
		draw_rank_point_progress();
	}

	void draw_target_general()
	{
		clear_target_view();

		// With no target selected, the view stays cleared.
		if (m_target_gid.Count <= 0)
			return;
	}

	void draw_target_collection()
	{
	}

	void draw_rank_point_progress()
	{
	}
	//-----------------------------------------------------------------------
	void draw_result_view()
	{
		clear_result_view();

		// The result area stays blank unless both a base and a target are chosen.
		if (is_select_general_all() == false)
		{
			return;
		}
	}
	
	//-----------------------------------------------------------------------
	string expect_ability_text(short _min, short _max, float _rate)
	{
		// The rate scales both ends, and the cast to short drops the fraction. For min 10, max 25
		// and rate 1.5, the results are 15 and 37 (37.5 truncated).
		short iMin = (short)(_min * _rate);
		short iMax = (short)(_max * _rate);

		string sText = string.Empty;
		// Fills the interface text template by replacing its named parameters with the scaled
		// values.
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref sText, NrTSingleton<TableText>.Instance.GetTextByInterface("3493"), "abilitymin", iMin, "abilitymax", iMax);
		return sText;
	}

	string expect_ability_text(short _ability, float _rate)
	{
		// This single-value overload truncates the same way: ability 9 with rate 0.5 gives 4.
		short iAbil = (short)(_ability * _rate);

		string sText = string.Empty;
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref sText, NrTSingleton<TableText>.Instance.GetTextByInterface("3493"), "ability", iAbil);
		return sText;
	}

	//-----------------------------------------------------------------------
	public void SetDefaultPortrait()
	{
		string M_FILENAME = string.Empty;
		// The bundle name depends on the platform. If the file is absent, the method returns and
		// leaves both textures as they were.
		if (TsPlatform.IsAndroid)
		{
			M_FILENAME = string.Format("bundle/portrait/64/{0}_mobile_and.assetbundle", "mystery_pot2");
		}
		else
		{
			M_FILENAME = string.Format("bundle/portrait/64/{0}_mobile_ios.assetbundle", "mystery_pot2");
		}
		if (!TsPlatform.Operator.ExistFileAtPath(M_FILENAME))
			return;

		// A cached texture is applied to both the consume and target controls at once. On the
		// async path, only the consume control is passed, so only it receives the texture.
		Texture2D kTexture = Teldetec.Memory.ResourceCache.GetResource(M_FILENAME) as Texture2D;
		if (null == kTexture)
		{
			Teldetec.Memory.ResourceCache.LoadAsyncFromWWW(M_FILENAME
				, _OnImageProcess
				, m_DrawTexture_General_Cunsume
				, UIMgr.UI_BundleStackName);
		}
		else
		{
			m_DrawTexture_General_Cunsume.SetTexture(kTexture);
			m_DrawTexture_General_Target.SetTexture(kTexture);
		}
	}

	public void ShowGeneralPortrait(DrawTexture dtGeneral, int iCharKind)
	{
		// A null control or an unknown character kind returns with nothing changed. A missing
		// bundle file hides the control.
		if (null == dtGeneral)
			return;

		CHARKIND_INFO kInfo = NrTSingleton<NrCharKindInfoManager>.Instance.GetCHARKIND_INFO(iCharKind);
		if (null == kInfo)
		{
			return;
		}

		string M_FILENAME = string.Empty;
		if (TsPlatform.IsAndroid)
		{
			M_FILENAME = string.Format("bundle/portrait/64/{0}_mobile_and.assetbundle", kInfo.PortraitFile512);
		}
		else
		{
			M_FILENAME = string.Format("bundle/portrait/64/{0}_mobile_ios.assetbundle", kInfo.PortraitFile512);
		}
		if (!TsPlatform.Operator.ExistFileAtPath(M_FILENAME))
		{
			dtGeneral.Visible = false;
			return;
		}

		Texture2D kTexture = Teldetec.Memory.ResourceCache.GetResource(M_FILENAME) as Texture2D;
		if (null == kTexture)
		{
			Teldetec.Memory.ResourceCache.LoadAsyncFromWWW(M_FILENAME
				, _OnImageProcess
				, dtGeneral
				, UIMgr.UI_BundleStackName);
		}
		else
		{
			dtGeneral.SetTexture(kTexture);
		}
	}

	void _OnImageProcess(TsBundle.IDownloadedItem wItem, object obj)
	{
		// The download callback can arrive after the dialog is destroyed, so it returns without
		// touching any control.
		if (this.IsDestroy())
		{
			return;
		}
		if (((object)this) == null)
		{
			return;
		}
		if (wItem.mainAsset == null)
		{
			TsLog.LogWarning("wItem.mainAsset is null -> Path = {0}", wItem.assetPath);
			return;
		}

		Texture2D kTexture = wItem.mainAsset as Texture2D;
		if (null == kTexture)
		   return;

		// obj is the DrawTexture given as the state argument to LoadAsyncFromWWW, so each download
		// lands in the control that requested it.
		DrawTexture kDrawTexture = obj as DrawTexture;
		kDrawTexture.SetTexture(kTexture);
		wItem.unloadImmediate = true;
		if (m_DrawTexture_General_Cunsume == kDrawTexture && !m_bFirstPort)
		{
			m_bFirstPort = true;
		}
	}

	public void OnClickSelectStart(IUIObject obj)
	{
		// Both missing-selection cases show the same notify message and send nothing.
		if ((long)0 >= m_lBaseGID)
		{
			Main_UI_SystemMessage.ADDMessage(NrTSingleton<TableText>.Instance.GetTextByNotify("2317"), SYSTEM_MESSAGE_TYPE.IMPORTANT_MSG);
			return;
		}

		if (0 >= m_target_gid.Count)
		{
			Main_UI_SystemMessage.ADDMessage(NrTSingleton<TableText>.Instance.GetTextByNotify("2317"), SYSTEM_MESSAGE_TYPE.IMPORTANT_MSG);
			return;
		}

		PROTOCOL.GAME.GS_LEARNGENERAL_SET_REQ sendInfo = new PROTOCOL.GAME.GS_LEARNGENERAL_SET_REQ();
		
		sendInfo.i64BaseGID = m_lBaseGID;

		// Copies the target ids into the packet's targetGID array by index, so that array needs
		// room for every entry in the list.
		for (int i = 0; i < m_target_gid.Count; ++i)
		{
			if (i < m_target_gid.Count)
			{
				sendInfo.targetGID[i] = m_target_gid[i];
			}
		}

		string sCash = NrTSingleton<TableText>.Instance.GetTextByInterface("2989");
		string sInGame = string.Empty;
		// The request waits in the confirmation box and reaches MsgBoxYes as the yes-object only
		// if the user confirms.
		MsgBoxUI.Create(MsgBoxYes, sendInfo, sCash, sInGame);
	}

	/// <summary>
	/// Looks up the open dialog through FormsManager and sends the packet only if the dialog still
	/// exists. It then disables Start so the request cannot be sent again until SetEnable(true) is
	/// called.
	/// </summary>
	public static void MsgBoxYes(MsgBoxUI MsgBox, System.Object a_oYesObject)
	{
		DLG_LearnTraining_Select_NEW kDLG_DotionSelect = NrTSingleton<UnityForms.FormsManager>.Instance.GetForm(G_ID.DLG_LEARN_TRAINING_SELECT) as DLG_LearnTraining_Select_NEW;
		if (kDLG_DotionSelect != null)
		{
			PROTOCOL.SendPacket.GetInstance().SendObject(ePACKET_ID.GU_LEARNGENERAL_SET_REQ, a_oYesObject);
			kDLG_DotionSelect.SetEnable(false);
		}
	}

	public void OnClickSelectBase(IUIObject obj)
	{
	}

	public void OnClickSelectTarget(IUIObject obj)
	{
	}

	public void OnClickTutorial(IUIObject obj)
	{
	}

	public void OnClickCollection(IUIObject obj)
	{
		Button kButton = obj as Button;
		// The slot's Data is treated as a target id to release, and 0 means an empty slot.
		long grade = (long)kButton.Data;

		if (grade > 0)
		{
			try_release_target(grade);
			refresh_view();
		}
	}

	public void SetNeedMoney(long baseGID, long targetGID, long needmoney)
	{
		// Shows needmoney, formatted by ANNUALIZED.Convert, in the cost box.
		m_Box_Box71.SetText(ANNUALIZED.Convert(needmoney));
	}

	public void SetEnable(bool _enable)
	{
		m_Button_Start.SetEnabled(_enable);
	}

	bool include_in_target(long _gid)
	{
		// Ids of zero or below never count as targets, and any other id is found by a linear scan.
		if (_gid <= 0)
			return false;

		foreach (long gid in m_target_gid)
		{
			if (gid == _gid)
				return true;
		}
		return false;
	}
	//-----------------------------------------------------------------------
	public bool set_base(long _gid)
	{
		// Removes the id from the targets first so it cannot hold both roles, then replaces any
		// previous base. The method returns true in every case.
		try_release_target(_gid);

		m_lBaseGID = _gid;

		refresh_view();
		return true;
	}

	public bool set_target(List<long> _gid_list)
	{
		// An empty list returns false with nothing changed; otherwise only the first id is used.
		if (_gid_list.Count <= 0)
			return false;
		
		set_target_general(_gid_list[0]);
		
		return true;
	}

	bool set_target_general(long _gid)
	{
		// Releasing the base first keeps an id from being both base and target, and the target
		// list is then reduced to this single id.
		try_release_base_general(_gid);

		m_target_gid.Clear();
		m_target_gid.Add(_gid);

		refresh_view();
		return true;
	}

	bool set_target_collection(List<long> _gid_list)
	{
		return true;
	}
	//-----------------------------------------------------------------------
	public void release_select(long _gid)
	{
		// Drops the id from whichever role holds it, then redraws.
		try_release_base_general(_gid);
		try_release_target(_gid);

		refresh_view();
	}
	//-----------------------------------------------------------------------
	void refresh_view()
	{
		// A base of 0 shows the empty-base layout and reruns init, which reloads the default
		// portrait and clears all views. Any other base shows the selected-base panel with the
		// general target panel.
		eGID_TYPE eType = check_target_type();

		if (m_lBaseGID == 0 && eType == eGID_TYPE.UNKNOWN)
		{
			ShowLayer(LAYER_BASE_EMPTY, LAYER_TARGET_GENERAL);
			init();
		}
		else if (eType == eGID_TYPE.UNKNOWN || eType == eGID_TYPE.GENERAL)
		{
			ShowLayer(LAYER_BASE_SELECTED, LAYER_TARGET_GENERAL);
			draw_base_general();
			draw_target_general();
		}
		else
		{
			ShowLayer(LAYER_BASE_SELECTED, LAYER_TARGET_COLLECTION);
			draw_base_general();
			draw_target_collection();
		}

		draw_result_view();
	}
	//-----------------------------------------------------------------------
	public void clear_target()
	{
		// This clears the list and the target view without calling refresh_view, so the layers and
		// the result area stay as they were.
		m_target_gid.Clear();
		clear_target_view();
	}
	//-----------------------------------------------------------------------
	bool try_release_base_general(long _gid)
	{
		// Returns true only when the id matches the base. A 0 id also matches an unset base.
		if (_gid == m_lBaseGID)
		{
			m_lBaseGID = 0;
			return true;
		}
		return false;
	}
	//-----------------------------------------------------------------------
	bool try_release_target(long _gid)
	{
		// List.Remove drops only the first matching entry and returns false when the id is absent.
		return m_target_gid.Remove(_gid);
	}

	public void set_need_money(PROTOCOL.GAME.GS_LEARNGENERAL_NEEDMONEY_ACK ACK)
	{
		// Does the same as SetNeedMoney, but takes the amount from the acknowledgement packet.
		m_Box_Box71.SetText(ANNUALIZED.Convert(ACK.needmoney));
	}

	//-----------------------------------------------------------------------
};
