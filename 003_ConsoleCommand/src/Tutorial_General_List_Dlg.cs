/*
 * Fills a two-tab general-information window for one general kind, using level 1 and the fixed
 * grade value 12 in place of live character data. SetComponent binds every control from the layout
 * that InitializeComponent loads and hides the optional buttons and layers 4 to 8. Init_Data then
 * stores the kind in m_nG_Kind and fills the first tab: portrait, name, stats, soul and experience
 * gauges, and skills. Switching to the second tab through OnClickToolbar fills the sub-general
 * view: relationship list, four slots and slot count. SubGeneralInfo later writes one chosen
 * sub-general into slot 0. Button clicks and the tab switch are reported to
 * EventConditionHandler's FormButtonClick trigger under WINDOW_GENERAL and a control name.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Teldetec.Memory;
using UnityForms;
using Protocol;
using Protocol.Plugin.Define;
using UnityDefine;
using Protocol.Plugin;

public class Tutorial_General_List_Dlg : EzForm
{
	/// <summary>
	/// Background of the whole window; SetBackGround gives it a texture from Resources during
	/// SetComponent.
	/// </summary>
	DrawTexture		m_DT_PubBG;
	Button 			m_Button_PrePage;
	Button 			m_Button_NextPage;
	Toolbar			m_TB_ToolBar;
	Button 			m_BT_select;
	Button 			m_BT_Equip;
	Button 			m_BT_MainGeneral;

		//서브장수창

	DrawTexture		m_DT_ConditionBG;
	DrawTexture		m_DT_GImage;
	Label			m_La_GName;				//성명
	Label			m_La_BPoint;			//무력
	DrawTexture		m_DT_Nation;			//국가
	Label			m_La_Gsubname;			//장수 직위
	ProgressBar		m_PB_SoulGage;			//각성포인트
	Label			m_La_SoulNUM;
	Button			m_BT_Upgrade;
	Button 			m_BT_GDetail;

	ProgressBar		m_PB_ExpGage;
	Label			m_La_ExpNUM;
	Label			m_La_CMDNUM;
	Label			m_La_STRNUM;
	Label			m_La_INTNUM;
	Label			m_La_POLNUM;
	
	Button			m_BT_WeaponBG;
	Button			m_BT_ArmorBG;
	Button 			m_TreasureBG1;
	Button 			m_TreasureBG2;
	/// <summary>
	/// Five star images for the general's grade. Set_Select_General fills each one from
	/// Common_General.GetGeneralStar(i, 12).
	/// </summary>
	DrawTexture[] 	m_DT_Grade = new DrawTexture[5];
	
	/// <summary>
	/// Parallel four-slot arrays for the equipment area: arrows, selection frames and item-level
	/// labels. SetComponent hides all of them, and nothing else in this class shows them again.
	/// </summary>
	DrawTexture[] 	m_DT_Arrow = new DrawTexture[4];
	DrawTexture[]	DT_SelectEquip = new DrawTexture[4];
	/// <summary>
	/// Four rows of five grade images, one row per equipment slot. Each starts hidden in
	/// SetComponent.
	/// </summary>
	DrawTexture[] 	m_DT_Grade_0 = new DrawTexture[5];
	DrawTexture[] 	m_DT_Grade_1 = new DrawTexture[5];
	DrawTexture[] 	m_DT_Grade_2 = new DrawTexture[5];
	DrawTexture[] 	m_DT_Grade_3 = new DrawTexture[5];
	
	Label[]			m_La_ItemLv = new Label[4];
	
	Label m_La_FullLevel;	//만렙
		
	DrawTexture		m_DT_Magic_Icn;
	Label			m_La_Magic_Name;
	DrawTexture		m_DT_Passive_Icn;
	Label			m_La_Passive_Name;
	Label			m_La_From_Name;
	
	/// <summary>
	/// Two stat-info buttons, bound from Button_StatInfo01 and Button_StatInfo02.
	/// </summary>
	Button[]			Button_StatInfo = new Button[2];
	Button				m_Button_Magic_Info;
	Button				m_Button_Passive_Info;
	Button				m_Button_From_Info;

		//부속장수
	
	DrawTexture     m_DT_MainGeneral;
		
		Label m_La_OfficeStaffTxt;               

    Button[]		    m_BT_Subgeneral = new Button[4];        //서브장수 버튼
    Label[]			    m_La_SubG = new Label[4];               //서브장수
    DrawTexture[]	    m_DT_relationship = new DrawTexture[4]; //서브장수 간의 관계
    DrawTexture[]	    m_DT_SubUp = new DrawTexture[4];        //서브장수로 인해 장수의 스탯 up

    NewListBox          m_NLB_Relationship;                     //서브장수 관계 목록 ListBox
    DrawTexture         m_DT_Subgeneral6;                       //서브장수 작명 + 버튼 (6번째 슬롯)
    DrawTexture         m_DT_relationship0;                     //6번째 슬롯 + 버튼 이미지 밀어내기에 필요한 라인 그리기 
    Label               m_La_MainG;                             //주장수 이름
    Label               m_La_Subgeneral_Num;                    //서브장수수
    DrawTexture         m_DT_SubGeneralBG;                      //서브장수 배경

	Button close;

	/// <summary>
	/// General kind currently shown. Init_Data sets it, and every fill method reads it, so it must
	/// be set before either tab is filled.
	/// </summary>
	int			m_nG_Kind		= 0;
	/// <summary>
	/// Bundle path for the sub-general background. SetComponent builds it from a base path, the
	/// platform postfix and the asset extension.
	/// </summary>
	string		m_SubGeneralBG_Path	= string.Empty;

	public Tutorial_General_List_Dlg() {}
	
	/// <summary>
	/// Loads the mobile layout file into this form under WINDOW_GENERAL. The window is then pinned
	/// in place: it cannot be dragged, it is centred, and a black backdrop is drawn behind it.
	/// </summary>
	public override void InitializeComponent()
	{
		EzForm form = this;
		NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll(eUIOsType.WIN, ref form, "General/dlg_general_list_mobile", G_ID.WINDOW_GENERAL, false);
		
		Draggable = false;
		SetScreenCenter();
		ShowBlackBG();
	}
	
	/// <summary>
	/// Binds each control by its layout name with an as-cast, so a missing or differently typed
	/// control yields null. It must run before Init_Data, because every fill method uses the fields
	/// it assigns.
	/// </summary>
	public override void SetComponent()
	{
		m_SubGeneralBG_Path = "bundle/ui_image/subgeneralbg";
		// The path becomes base + platform postfix + extension, with no separators between the
		// parts.
		m_SubGeneralBG_Path = string.Format("{0}{1}{2}",m_SubGeneralBG_Path
														,TsPlatform.GetPlatformPostfix()
														,TsBundle.Option.extAsset
														);
		
		close = GetControl("BT_Close") as Button;
		// The close button is wired here; the other buttons are wired later, or not at all.
		close.Click	= new EZValueChangedDelegate(On_Close);
		
		m_DT_PubBG = GetControl("DT_PubBG") as DrawTexture;
		SetBackGround();
		
		m_Button_PrePage = GetControl("Button_PrePage") as Button;
		m_Button_PrePage.Visible = false;
		
		m_Button_NextPage = GetControl("Button_NextPage") as Button;
		m_Button_NextPage.Visible = false;

		m_TB_ToolBar = GetControl("TB_ToolBar") as Toolbar;

		((UIRadioBtn)m_TB_ToolBar.Control_Tab[0]).Text = NrTSingleton<TableText>.Instance.GetTextByInterface("151");
		((UIRadioBtn)m_TB_ToolBar.Control_Tab[1]).Text = NrTSingleton<TableText>.Instance.GetTextByInterface("153");

		m_TB_ToolBar.FirstSetting();
		m_TB_ToolBar.Control_Tab[0].ButtonClick += OnClickToolbar;
		m_TB_ToolBar.Control_Tab[1].ButtonClick += OnClickToolbar;
		
		m_BT_select = GetControl("BT_select") as Button;
		m_BT_select.Visible = false;
		
		m_BT_Equip = GetControl("BT_Equip") as Button;
		m_BT_Equip.Visible = false;
		
		m_BT_MainGeneral = GetControl("BT_MainGeneral") as Button;
		m_BT_MainGeneral.Visible = false;
		
		///////////////////////////////////////////////////////////////////////////////////////////		//탭1 처음 장수
		//condition
		m_DT_ConditionBG = GetControl("DT_ConditionBG") as DrawTexture;
//Panel_1
		m_DT_GImage = GetControl("DT_GImage") as DrawTexture;
		m_La_GName = GetControl("La_GName") as Label;
		m_La_BPoint = GetControl("La_BPoint") as Label;
		m_DT_Nation = GetControl("DT_Nation") as DrawTexture;
		m_La_Gsubname = GetControl("La_Gsubname") as Label;
		m_PB_SoulGage = GetControl("PB_SoulGage") as ProgressBar;
		m_PB_SoulGage.Value = 0;
		m_La_SoulNUM = GetControl("La_SoulNUM") as Label;
		m_BT_Upgrade = GetControl("BT_Upgrade") as Button;
		m_BT_Upgrade.Visible = false;
		
		m_BT_GDetail = GetControl("BT_GDetail") as Button;;
		m_BT_GDetail.Visible = false;
		
		// The loop binds DT_Grade0 to DT_Grade4 into m_DT_Grade.
		for( int i = 0; i < 5; i++ )
		{
			string szControlName = string.Format("DT_Grade{0}", i);
			m_DT_Grade[i] = GetControl(szControlName) as DrawTexture;
		}
		
		m_PB_ExpGage = GetControl("PB_ExpGage") as ProgressBar;
		m_PB_ExpGage.Value = 0;
		m_La_ExpNUM = GetControl("La_ExpNUM") as Label;
		m_La_CMDNUM = GetControl("La_CMDNUM") as Label;
		m_La_STRNUM = GetControl("La_STRNUM") as Label;
		m_La_INTNUM = GetControl("La_INTNUM") as Label;
		m_La_POLNUM = GetControl("La_POLNUM") as Label;
		
//info
		m_BT_WeaponBG = GetControl("BT_WeaponBG") as Button;
		m_BT_WeaponBG.StopPlayAnim = true;
		// Each equipment button carries its slot as the enum value in Data: weapon, armor, AP and
		// DP.
		m_BT_WeaponBG.Data = Plugin_Item.E_ITEM_EQUIP.EQUIP_WEAPON;

		m_BT_ArmorBG = GetControl("BT_ArmorBG") as Button;
		m_BT_ArmorBG.StopPlayAnim = true;
		m_BT_ArmorBG.Data = Plugin_Item.E_ITEM_EQUIP.EQUIP_ARMOR;

		m_TreasureBG1 = GetControl("BT_TreasureBG1") as Button;
		m_TreasureBG1.StopPlayAnim = true;
		m_TreasureBG1.Data = Plugin_Item.E_ITEM_EQUIP.AP;

		m_TreasureBG2 = GetControl("BT_TreasureBG2") as Button;
		m_TreasureBG2.StopPlayAnim = true;
		m_TreasureBG2.Data = Plugin_Item.E_ITEM_EQUIP.DP;

		m_La_FullLevel = GetControl("La_FullLevel") as Label;

		// Control names here are 1-based with a leading zero (DT_SelectEquip01 to 04, DT_Arrow01
		// to 04), while La_ItemLv_ is 0-based (La_ItemLv_0 to 3).
		for( int i = 0; i < 4; i++ )
		{
			string szControlName = string.Format("DT_SelectEquip0{0}", (i+1));
			DT_SelectEquip[i] = GetControl(szControlName) as DrawTexture;
			DT_SelectEquip[i].Visible = false;

			szControlName = string.Format("DT_Arrow0{0}", (i+1));
			m_DT_Arrow[i] = GetControl(szControlName) as DrawTexture;
			m_DT_Arrow[i].Visible = false;

			szControlName = string.Format("La_ItemLv_{0}", i);
			m_La_ItemLv[i] = GetControl(szControlName) as Label;
			m_La_ItemLv[i].Visible = false;
		}
		// Rows 0 to 3 each bind DT_Grade_r_0 to DT_Grade_r_4, and every image starts hidden.
		for( int i = 0; i < 5; i++ )
		{
			string szControlName = string.Format("DT_Grade_0_{0}", i);
			m_DT_Grade_0[i] = GetControl(szControlName) as DrawTexture;
			m_DT_Grade_0[i].Visible = false;

			szControlName = string.Format("DT_Grade_1_{0}", i);
			m_DT_Grade_1[i] = GetControl(szControlName) as DrawTexture;
			m_DT_Grade_1[i].Visible = false;

			szControlName = string.Format("DT_Grade_2_{0}", i);
			m_DT_Grade_2[i] = GetControl(szControlName) as DrawTexture;
			m_DT_Grade_2[i].Visible = false;

			szControlName = string.Format("DT_Grade_3_{0}", i);
			m_DT_Grade_3[i] = GetControl(szControlName) as DrawTexture;
			m_DT_Grade_3[i].Visible = false;
		}

		for( int i = 0; i < 2;i++)
		{
			string szControlName = string.Format("Button_StatInfo0{0}", i+1);
			Button_StatInfo[i] = GetControl(szControlName) as Button;
		}
//skill
		m_DT_Magic_Icn = GetControl("DT_Magic_Icn") as DrawTexture;
		m_La_Magic_Name = GetControl("La_Magic_Name") as Label;
		
		m_DT_Passive_Icn = GetControl("DT_Passive_Icn") as DrawTexture;;
		m_La_Passive_Name = GetControl("La_Passive_Name") as Label;

		m_La_From_Name = GetControl("La_From_Name") as Label;

		m_Button_Magic_Info = GetControl("Button_Magic_Info") as Button;
		// These three info buttons are null-checked before use. When present, the magic and
		// passive buttons carry the skill category in Data.
		if(m_Button_Magic_Info != null ) 
		{
			m_Button_Magic_Info.Data = DLG_GenFromInfo.eSkillCategory.MAGIC;
		}
		
		m_Button_Passive_Info = GetControl("Button_Passive_Info") as Button;
		if(m_Button_Passive_Info != null ) 
		{
			m_Button_Passive_Info.Data = DLG_GenFromInfo.eSkillCategory.BUFF;
		}

		m_Button_From_Info = GetControl("Button_From_Info") as Button;
		if(m_Button_From_Info != null ) 
		{
		}

/////////////////////////////////////////////////////////////////////////////////////////////탭2 부속 장수

		//info
		for(int i = 0; i < 4; i++)
		{
			string szControlName = string.Format("BT_Subgeneral{0}",i+1);
			m_BT_Subgeneral[i] = GetControl(szControlName) as Button; 
			// Slot buttons carry 1-based numbers (1 to 4) in Data. SetSubGeneralInfo later
			// overwrites slot 0's Data with the general kind.
			m_BT_Subgeneral[i].Data = i+1;
			m_BT_Subgeneral[i].StopPlayAnim = true;

			szControlName = string.Format("La_SubG{0}",i+1);
			m_La_SubG[i] = GetControl(szControlName) as Label;

			szControlName = string.Format("DT_relationship{0}",i+1);
			m_DT_relationship[i] = GetControl(szControlName) as DrawTexture;

			szControlName = string.Format("DT_SubUp{0}",i+1);
			m_DT_SubUp[i] = GetControl(szControlName) as DrawTexture;

		}
		//condition
		m_DT_MainGeneral = GetControl("DT_MainGeneral") as DrawTexture;
		m_La_OfficeStaffTxt = GetControl("La_OfficeStaffTxt") as Label;
		
		m_NLB_Relationship = GetControl("NLB_Relationship") as NewListBox;

		m_DT_Subgeneral6 = GetControl("DT_Subgeneral6") as DrawTexture;
		
		m_DT_relationship0 = GetControl("DT_relationship0") as DrawTexture;

		m_La_MainG = GetControl("La_MainG") as Label;
		m_La_Subgeneral_Num = GetControl("La_Subgeneral_Num") as Label;

		m_DT_SubGeneralBG = GetControl("DT_SubGeneralBG") as DrawTexture;
		SetSubGeneralBG();
///////////////////////////////////////////////////////////////////////////////
		SetShowLayer( 4, false );
		SetShowLayer( 5, false );
		SetShowLayer( 6, false );
		SetShowLayer( 7, false );
		SetShowLayer( 8, false );
	}

	/// <summary>
	/// Loads territory_general_bg through ResourceCache. On failure it only logs a warning, and the
	/// background keeps its earlier texture.
	/// </summary>
	void SetBackGround()
	{
		string		kBGPath;
		Texture2D	kTexture2D;
		
		kBGPath		= "Texture/Territory/";
		kTexture2D	= ResourceCache.LoadFromResources( kBGPath + "territory_general_bg" ) as Texture2D;
		
		if( null != kTexture2D ) m_DT_PubBG.SetTexture( kTexture2D );
		else Debug.LogWarning("Texture/Territory/territory_general_bg.png load fail~~!!!");
	}
	
	/// <summary>
	/// Entry point after the form is set up. It records the kind and fills the first tab at once;
	/// the second tab is filled only when it is selected.
	/// </summary>
	public void Init_Data(int a_nGeneralKind)
	{
		m_nG_Kind = a_nGeneralKind;

		Set_Select_General();
	}


    public override void Show()
    {
        base.Show();
        // Asks for the open sound from the UI_SFX container; the callback given plays the clip
        // once it has been downloaded.
        TsAudioManager.Container.RequestAudioClip("UI_SFX", "DOMESTIC", "GENERAL_INFO_OPEN", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
    }
    
	//Data
	public void On_Close( IUIObject obj ) 
	{
        // Clears the static SubGeneral.IsActive flag before reporting BT_Close and closing the
        // form.
        SubGeneral.IsActive = false;

		NrTSingleton<EventConditionHandler>.Instance.FormButtonClick.OnTrigger( G_ID.WINDOW_GENERAL , "BT_Close", null );
        Close();
	}

    public override void OnClose()
    {
        base.OnClose();
        // Plays the close sound after the base close logic has run.
        TsAudioManager.Instance.AudioContainer.RequestAudioClip("UI_SFX", "DOMESTIC", "GENERAL_INFO_CLOSE", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
    }

	/// <summary>
	/// Wired only to slot 0 by SetSubGeneralInfo. It loads the sub-general selection form, switches
	/// it to open mode if the cast succeeded, and reports BT_Subgeneral1.
	/// </summary>
	public void On_Subgeneral( IUIObject obj )
	{
		Tutorial_SubGeneral_Select_Dlg dlg = NrTSingleton<FormsManager>.Instance.LoadForm(G_ID.Tutorial_SUBGENERAL_SELECT_DLG) as Tutorial_SubGeneral_Select_Dlg;

		if( dlg != null ) dlg.SetOpenMode();

		NrTSingleton<EventConditionHandler>.Instance.FormButtonClick.OnTrigger( G_ID.WINDOW_GENERAL , "BT_Subgeneral1", null );
	}

	public override void Update()
	{
		base.Update();

	}

	void SetSubGeneralBG() {
	}

/////////////////////////////////////////////////////////////////////////////////////////////////

	void OnClickToolbar(IUIObject obj)
	{
		UIPanelTab p = (UIPanelTab)obj;

		// Clicking the tab that is already current does nothing. This keeps the second tab from
		// being rebuilt and its trigger from firing again.
		if( p.panel.index == p.panelManager.CurrentPanel.index ) return;

		switch( p.panel.index )
		{
		// Tab 0 needs no work here, because Init_Data has already filled it.
		case 0:
			break;
		case 1:
			SetSubGeneralTap();

			m_DT_ConditionBG.Visible = false;
			m_BT_MainGeneral.Visible = false;
			// Reports the tab switch as control "Tab1" with argument 1.
			NrTSingleton<EventConditionHandler>.Instance.FormButtonClick.OnTrigger( G_ID.WINDOW_GENERAL , "Tab1", 1 );
			break;
		}
	}

    #region 장수 탭 셋팅
	/// <summary>
	/// Builds the first tab at a fixed level 1. For each figure: the name text from key 378 takes
	/// GLV = 1 and the name, the battle point text from key 156 takes the constant 5710, and star,
	/// level and evolution lookups use the value 12.
	/// </summary>
	public void Set_Select_General()
	{
		m_BT_Upgrade.Visible = false;
		
		NrTSingleton<NrCharKindInfoManager>.Instance.Set_Portrait(ref m_DT_GImage, m_nG_Kind, eCHAR_IMG_TYPE.A, (int)TsLayer.EFFECT_MIDDLE, true );
		
		string szGName = string.Empty;
		NrTSingleton<CTextParser>.Instance.ReplaceParam( ref szGName
						,NrTSingleton<TableText>.Instance.GetTextByInterface("378")
						,"GLV", 1
						,"GName", NrTSingleton<NrCharKindInfoManager>.Instance.Get_Char_Name(m_nG_Kind));
		m_La_GName.SetText( szGName );
		m_La_Gsubname.SetText( NrTSingleton<NrCharKindInfoManager>.Instance.Get_Char_Sub_Name(m_nG_Kind) );
		
		string szUnitPower = string.Empty;
		NrTSingleton<CTextParser>.Instance.ReplaceParam( ref szUnitPower
						,NrTSingleton<TableText>.Instance.GetTextByInterface("156")
						,"BTPoint"	, Plugin_Common.Number_Format(5710)
						);
		m_La_BPoint.SetText( szUnitPower );		
		
		for( int i = 0; i < 5; i++)
		{
			m_DT_Grade[i].SetTexture(Common_General.GetGeneralStar(i,12));
		}
		
		eCOUNTRY eGeneralCountry = (eCOUNTRY)NrTSingleton<NrCharKindInfoManager>.Instance.Get_Country(m_nG_Kind);
		
		m_DT_Nation.SetTexture(Common_General.GetNationImageName(eGeneralCountry));
		
		// When the maximum level is 1 there is no next level. The gauge is filled and the label
		// shows interface text 3116 in place of numbers.
		if(NrTSingleton<NrLevelMgr>.Instance.GetMaxLevel(12) == 1)
		{
			m_PB_ExpGage.Value = 1;
			m_La_ExpNUM.SetText( NrTSingleton<TableText>.Instance.GetTextByInterface("3116") );
		}
		else
		{				
			long plus_exp = NrTSingleton<NrLevelMgr>.Instance.GetExp(1, 12);
			long next_exp = NrTSingleton<NrLevelMgr>.Instance.GetNextExp(1, 12);	
			// Math.Min caps the gauge at 1.0. The label reads (-plus_exp) / (next_exp - plus_exp);
			// for example, plus_exp 0 and next_exp 200 give a gauge of 0 and the text "0 / 200".
			m_PB_ExpGage.Value = Math.Min(1.0f, (float)(-plus_exp) / (next_exp - plus_exp));
			
			string szLevel = string.Empty;
			NrTSingleton<CTextParser>.Instance.ReplaceParam( ref szLevel
							, NrTSingleton<TableText>.Instance.GetTextByInterface("166")//"{nowexp} / {nextexp}" 
							,"nowexp"	, Plugin_Common.Number_Format(-plus_exp)
							,"nextexp"	, Plugin_Common.Number_Format(next_exp-plus_exp)
							);
			m_La_ExpNUM.SetText( szLevel );
		}
		
		string szleveldigit = string.Empty;
		// Template 414 receives nowlv = 1 and the maximum level for 12, giving text such as "LV 1
		// / 40" when that maximum is 40.
		NrTSingleton<CTextParser>.Instance.ReplaceParam( ref szleveldigit
						, NrTSingleton<TableText>.Instance.GetTextByInterface("414")//LV {nowlv} / {maxlv}
						,"nowlv"	, 1
						,"maxlv"	, NrTSingleton<NrLevelMgr>.Instance.GetMaxLevel(12)
						);
		m_La_FullLevel.SetText( szleveldigit );
		
	
		// The stat, evolution and skill sections are filled in this order, after the header
		// fields.
		set_general_stats();

		SetEvolutionInfo();
		
		SetGeneralSkillInfo();
	}
	
	/// <summary>
	/// Each stat label shows the table value for this kind at level 1, converted with ToString.
	/// </summary>
	void set_general_stats()
	{
		m_La_CMDNUM.SetText( NrTSingleton<NrTableGeneralInfoManager>.Instance.GetCMD(m_nG_Kind,1).ToString());
		m_La_STRNUM.SetText( NrTSingleton<NrTableGeneralInfoManager>.Instance.GetSTR(m_nG_Kind,1).ToString());
		m_La_INTNUM.SetText( NrTSingleton<NrTableGeneralInfoManager>.Instance.GetINT(m_nG_Kind,1).ToString());
		m_La_POLNUM.SetText( NrTSingleton<NrTableGeneralInfoManager>.Instance.GetPOL(m_nG_Kind,1).ToString());
	}

	/// <summary>
	/// The soul gauge depends on GetGeneralUnitsDigit(12). Below 5 it shows progress toward the
	/// next evolution; at 5 or more the gauge is full and the soul label keeps its previous text.
	/// </summary>
	void SetEvolutionInfo()
	{
		m_BT_Upgrade.Visible = false;
		
		long Need_SoulPoint = NrTSingleton<NrTableEvolutionManager>.Instance.GetNeedEvolutionExp(12);
		long Need_NextSoulPoint = Need_SoulPoint;
		
		if(Common_General.GetGeneralUnitsDigit(12) < 5)
		{
			Need_NextSoulPoint = NrTSingleton<NrTableEvolutionManager>.Instance.GetNeedEvolutionNextExp(12);
		}
		
		
		if(Common_General.GetGeneralUnitsDigit(12) < 5)
		{
			// Math.Min caps the gauge at 1.0, and the same digit check guards the next-requirement
			// lookup above.
			m_PB_SoulGage.Value = Math.Min(1.0f, (float)(-Need_SoulPoint) / (Need_NextSoulPoint - Need_SoulPoint));
		}
		else
		{
			m_PB_SoulGage.Value = 1.0f;
		}
		
		string SoulPoint = string.Empty;
		// The text uses 1 - Need_SoulPoint as the current value, although the gauge above uses
		// -Need_SoulPoint.
		NrTSingleton<CTextParser>.Instance.ReplaceParam( ref SoulPoint
						, NrTSingleton<TableText>.Instance.GetTextByInterface("166")//"{nowexp} / {nextexp}" 
						,"nowexp"	, Plugin_Common.Number_Format(1-Need_SoulPoint)
						,"nextexp"	, Plugin_Common.Number_Format(Need_NextSoulPoint-Need_SoulPoint)
						);
		
		if(Common_General.GetGeneralUnitsDigit(12) < 5)
		{
			m_La_SoulNUM.SetText(SoulPoint);
		}
	}
	
	/// <summary>
	/// Fills the magic, buff and origin sections in order. Each one returns early on missing data,
	/// so a missing entry leaves that section's controls as they were.
	/// </summary>
	void SetGeneralSkillInfo()
	{
		
		GetMagicInfo();
		GetBuffInfo();
		GetLocalInfo();
		
		
		m_La_From_Name = GetControl("La_From_Name") as Label;
	}
	
	void GetMagicInfo()
	{
		// Only the first magic in the list is shown. A null or empty list leaves the magic icon
		// and name untouched.
		List<MagicKindInfoTable> lstInfo = NrTSingleton<NrCharKindInfoManager>.Instance.GetGeneralMagics(m_nG_Kind);
		if(lstInfo == null || lstInfo.Count <= 0) return;
		
		MagicKindInfoTable magic = lstInfo[0];
		
		string Text = string.Empty;
		NrTSingleton<CTextParser>.Instance.ReplaceParam( ref Text
						, NrTSingleton<TableText>.Instance.GetTextByInterface("155")//"{GLV} Lv 매직"
						,"GLV", 1 + " " + NrTSingleton<TableText>.Instance.GetTextByMagic(magic.langIndexName)
						);

		m_DT_Magic_Icn.SetTexture(NrTSingleton<MagicKindInfoManager>.Instance.GetBattleMagicBuffIconTexture(magic.iconPath, magic.iconIndex));
		m_La_Magic_Name.SetText(Text);		
	}
	
	void GetBuffInfo()
	{
		// A null buff leaves the passive icon and name as they were.
		PassiveKindInfoTable buff = NrTSingleton<NrCharKindInfoManager>.Instance.GetGeneralBuffInfo(m_nG_Kind);
		if(buff == null) return;
		
		string Text = string.Empty;
		NrTSingleton<CTextParser>.Instance.ReplaceParam( ref Text
						, NrTSingleton<TableText>.Instance.GetTextByInterface("155")//"{GLV} Lv 버프"
						,"GLV", 1 + " " + NrTSingleton<TableText>.Instance.GetTextByMagic(buff.langKeyTitle.ToString())
						);
		
		// The buff's iconStyle string is passed straight to SetTexture as the passive icon.
		m_DT_Passive_Icn.SetTexture(buff.iconStyle);
		m_La_Passive_Name.SetText(Text);
	}
	
	void GetLocalInfo()
	{
		PassiveKindInfoTable localinfo = NrTSingleton<NrCharKindInfoManager>.Instance.GetGeneralLocalInfo(m_nG_Kind);
		if(localinfo == null) return;
		
		// The origin text is looked up in the "Magic" text group by the title key's string form.
		string a_LocalInfo = NrTSingleton<TableText>.Instance.GetText("Magic", localinfo.langKeyTitle.ToString());
		
		m_La_From_Name.SetText(a_LocalInfo);
	}
    #endregion
	
	
    #region 부속장수
	/// <summary>
	/// Shows only layer 4 among layers 2 to 9. It hides the equip, upgrade and select buttons, then
	/// rebuilds the sub-general content.
	/// </summary>
	public void SetSubGeneralTap()
	{
		SetShowLayer(2, false);
		SetShowLayer(3, false);
		SetShowLayer(4, true );
		SetShowLayer(5, false);
		SetShowLayer(6, false);
		SetShowLayer(7, false);
		SetShowLayer(8, false);
		SetShowLayer(9, false);

		m_BT_Equip.Visible = false;
		m_BT_Upgrade.Visible = false;
		m_BT_select.Visible = false;
		
		SetSubGeneralInfo();
	}
	
    /// <summary>
    /// First resets all four slots to a locked, disabled state with their default captions. It then
    /// sets the portrait and name. A slot count of -1 from GetSubGeneralSlotNum(12) stops here,
    /// leaving every slot locked.
    /// </summary>
    public void SetSubGeneralInfo()
    {

		SetSubGeneralRelationShip();

		for( int i = 0; i < 4; i++ )
        {
            m_BT_Subgeneral[i].SetEnabled(false); 
            m_BT_Subgeneral[i].SetTexture("Win_I_SlotLock");
            m_DT_relationship[i].Visible = false;
            m_La_SubG[i].Visible = true;
			m_La_SubG[i].SetText( GetSubGeneralSlotTextKey(i) );
            m_DT_SubUp[i].Visible = false;
            // These two images are hidden again on each pass. They can only be shown later, for
            // the fourth slot when the ability value is 2 or more.
            m_DT_relationship0.Visible = false;
            m_DT_Subgeneral6.Visible = false;
        }

        //선택된 장수의 Image
		NrTSingleton<NrCharKindInfoManager>.Instance.Set_Portrait(ref m_DT_MainGeneral, this.m_nG_Kind, eCHAR_IMG_TYPE.A, (int)TsLayer.EFFECT_MIDDLE,true);
        m_La_MainG.SetText( NrTSingleton<NrCharKindInfoManager>.Instance.Get_Char_Name(m_nG_Kind) );
 
        int nslotinfo = NrTSingleton<NrCharKindInfoManager>.Instance.GetSubGeneralSlotNum( 12 );

        if( nslotinfo == -1 )
            return ;

        eGeneralAbility generalAbility = Common_General.GetGeneralAbility(12);
        
        // The fourth slot button is shown only for the REBELLION ability. Otherwise both its
        // button and its caption are hidden.
        if( generalAbility != eGeneralAbility.REBELLION )
        {
            m_BT_Subgeneral[3].Visible = false;
            m_La_SubG[3].Visible = false;
        }    
        else
        {
            m_BT_Subgeneral[3].Visible = true;
        }

        StringBuilder szNewText = new StringBuilder();

        float fSubGeneralStat           = 0;
        bool bFull = false;
        int unlocked_general_count      = 0;

        //정보 보여주기
        string slot_text =  string.Empty;
		// Template 3092 receives nownum and maxnum. With unlocked_general_count at 0 and nslotinfo
		// 3, the text reads 0 of 3, and the second branch below picks colour key 1002.
		NrTSingleton<CTextParser>.Instance.ReplaceParam( ref slot_text
						,NrTSingleton<TableText>.Instance.GetTextByInterface("3092")
						,"nownum"	,unlocked_general_count
						,"maxnum"	,nslotinfo
						);
						
		// Colour key 1107 is used when the count has reached the slot total, 1002 when none are
		// unlocked, and 1105 for anything between.
		if(nslotinfo <= unlocked_general_count)
		{
			bFull = true;
			slot_text = string.Format("{0}{1}", NrTSingleton<CTextParser>.Instance.GetTextColor("1107"),slot_text);
		}
		else if(unlocked_general_count == 0)
		{
			slot_text = string.Format("{0}{1}", NrTSingleton<CTextParser>.Instance.GetTextColor("1002"),slot_text);
		}
		else
		{
			slot_text = string.Format("{0}{1}", NrTSingleton<CTextParser>.Instance.GetTextColor("1105"),slot_text);
		}

        m_La_Subgeneral_Num.SetText( slot_text );

        for( int i = 0; i < 4; i++ )
        {

			// When the ability's integer value is at least 2, reaching the fourth slot also
			// reveals the extra line and the sixth-slot image.
			if((int)generalAbility>=2 && i==3)
			{
				i=3;
				m_DT_relationship0.Visible = true;
				m_DT_Subgeneral6.Visible = true;
			}
				
            m_BT_Subgeneral[i].SetEnabled(true); 
            // Only slot 0 gets a click handler. Its Data becomes the general kind, replacing the
            // slot number set in SetComponent.
            m_BT_Subgeneral[0].Click = new EZValueChangedDelegate(this.On_Subgeneral);
            m_BT_Subgeneral[0].Data = m_nG_Kind;

            // A full count relocks the slot and hides its caption. Otherwise the slot shows the
            // unknown-general image, and the fourth caption stays hidden unless the ability is
            // REBELLION.
            if(bFull)
            {

                m_La_SubG[i].Visible = false;
                m_BT_Subgeneral[i].SetTexture("Win_I_SlotLock");
                m_BT_Subgeneral[i].SetEnabled(false); 
            }
            else
            {
                m_La_SubG[i].Visible = true;
                m_BT_Subgeneral[i].SetTexture("Win_I_UnknownGeneral");
                if(generalAbility != eGeneralAbility.REBELLION && i == 3)
                    m_La_SubG[i].Visible = false;
            }

            //주는 Stat Text 제작
            if(fSubGeneralStat > 0 && i >= 3)
            {
                // Stat text is added only for the fourth slot and only when a positive stat value
                // is held. GetAddStatString takes the 1-based slot number.
                string szSubGeneralStat =  string.Format("{0} {1}",Common_General.GetAddStatString(i+1),fSubGeneralStat);
                szNewText.Append(szSubGeneralStat);
            }
        }

        //객관직
        m_La_OfficeStaffTxt.SetText(szNewText.ToString());

    }

    /// <summary>
    /// Rebuilds the relationship list: one row per relationship key, with the key's text in column
    /// 0 and a coloured list of sub-general names in column 1.
    /// </summary>
    void SetSubGeneralRelationShip()
    {
        m_NLB_Relationship.Clear();

        int[] nGeneralRelationKeys = NrTSingleton<NrTableGeneralRelationInfoManager>.Instance.Get_GeneralRelationShipKeys(m_nG_Kind);
        
        if(nGeneralRelationKeys.Length < 0)
        {
            return;
        }

        // One NewListItem with the list box's column count is created before the loop. Each pass
        // sets its two columns and adds it.
        NewListItem item = new NewListItem( m_NLB_Relationship.ColumnNum,true );
		
        for( int i = 0; i < nGeneralRelationKeys.Length; i++ )
        {


			//특성명 
			item.SetListItemData( 0, NrTSingleton<TableText>.Instance.GetTextByCharInfo(nGeneralRelationKeys[i].ToString()) );

            //서브장수관계
            
            StringBuilder szColoredGeneralText = new StringBuilder();
            int[] nSubGeneralKind = NrTSingleton<NrTableGeneralRelationInfoManager>.Instance.Get_SubGeneralKind(m_nG_Kind,nGeneralRelationKeys[i]);
            
            // Owned generals, normal or awakening, are written in white and others in grey. Every
            // name except the last is followed by a white ", ".
            for( int j = 0; j < nSubGeneralKind.Length; j++ )
            {   

                //FFFFFF : 백색 : 보유
                //7F7F7F : 회색 : 미보유
                string szSplitDeco = "[FFFFFF], ";
                string szHaveColor = string.Empty;

				if( NrTSingleton<NrCharacterManager>.Instance.IsHaveGeneral(nSubGeneralKind[j]) )
				{
					szHaveColor = "[FFFFFF]";
				}
                else if ( NrTSingleton<NrCharacterManager>.Instance.IsHaveAwakeningGeneral(nSubGeneralKind[j]) )
                {
                	szHaveColor = "[FFFFFF]";
				}
                else
                {
                	szHaveColor = "[7F7F7F]";
				}
                // Example with two kinds, the first owned and the second not: "[FFFFFF]A[FFFFFF],
                // [7F7F7F]B[FFFFFF]".
                if ( j == nSubGeneralKind.Length -1)
                {
                    szSplitDeco = "[FFFFFF]";
                }
				
				string generalName = string.Format( "{0}{1}{2}", szHaveColor, NrTSingleton<NrCharKindInfoManager>.Instance.Get_Char_Name(nSubGeneralKind[j]), szSplitDeco );

                szColoredGeneralText.Append( generalName );
            }

			string szSubGenerakList = string.Empty;
			NrTSingleton<CTextParser>.Instance.ReplaceParam( ref szSubGenerakList
													,NrTSingleton<TableText>.Instance.GetTextByInterface("386")
													,"general"	,szColoredGeneralText.ToString()
													);
													
			// The joined names are placed into template 386 as "general" before going into column
			// 1.
			item.SetListItemData( 1, szSubGenerakList );
			m_NLB_Relationship.Add( item );
        }
		// Item positions are recalculated once, after all rows have been added.
		m_NLB_Relationship.RepositionItems();
    }

	/// <summary>
	/// Maps a 0-based slot index to its caption: 0 gives key 3088, 1 gives 3089, 2 gives 3090, and
	/// 3 to 5 share 3091. Any other index returns an empty string.
	/// </summary>
	string GetSubGeneralSlotTextKey( int index )
	{
		switch( index + 1 )
		{
		case 1:
			return NrTSingleton<TableText>.Instance.GetTextByInterface("3088");
		case 2:
			return NrTSingleton<TableText>.Instance.GetTextByInterface("3089");
		case 3:
			return NrTSingleton<TableText>.Instance.GetTextByInterface("3090");
		case 4:
		case 5:
		case 6:
			return NrTSingleton<TableText>.Instance.GetTextByInterface("3091");
		default:
			return string.Empty;

		}
	}
	

    /// <summary>
    /// Writes the given kind into slot 0: its portrait, its name with an outline and underline
    /// effect, its relationship line, a fixed stat line and a slot count of 1 of 2.
    /// </summary>
    public void SubGeneralInfo(int a_nKind)
    {
        StringBuilder szNewText = new StringBuilder();
        
        //부여받은 서브장수 이미지
        m_BT_Subgeneral[0].SetTexture( NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait(a_nKind, eCHAR_IMG_TYPE.PORTRAIT_PIC) );

        //부여받은 서브장수 이름
        m_La_SubG[0].SetText(NrTSingleton<NrCharKindInfoManager>.Instance.Get_Char_Name(a_nKind)); //장수이름   
		// The outline and underline effect is applied only to slot 0's caption.
		UIBaseFileManager.SetFontEffectCustom( m_La_SubG[0], SpriteText.Font_Effect.Outline_Underline);	
        
        //부여받은 서브장수 강화버튼 (강화된 슬롯이 있으면)
        m_DT_SubUp[0].Visible = false;

        //관계 이미지와 수치데이터
        if( NrTSingleton<NrTableGeneralRelationInfoManager>.Instance.Is_GeneralRelationShip(m_nG_Kind,a_nKind) )
        {
            m_DT_relationship[0].Visible = true;
            // A tendency of 1 draws the green line and any other value draws the red one. When no
            // relationship exists, the line keeps the hidden state set by SetSubGeneralInfo.
            if(NrTSingleton<NrTableGeneralRelationInfoManager>.Instance.GetGeneralRelationShip_Tendency(m_nG_Kind,a_nKind) == 1)
            {
				m_DT_relationship[0].SetTexture("Win_I_GreenLine01");
            }
            else
            {
                m_DT_relationship[0].SetTexture("Win_I_RedLine01");
            }
        }

        //줄 수 있는 Stat 준비
        float fleft = 0;

        // The stat value shown is fixed at 55, labelled with GetAddStatString(1).
        fleft = 55;

        string szSubGeneralStat = string.Format("{0} {1}",Common_General.GetAddStatString(1),fleft);

        //Text갱신
        szNewText.Append(szSubGeneralStat + "\n");

        m_La_OfficeStaffTxt.SetText(szNewText.ToString());

        string szSlot = string.Empty;
        NrTSingleton<CTextParser>.Instance.ReplaceParam( ref szSlot
                                                      ,NrTSingleton<TableText>.Instance.GetTextByInterface("3092")
                                                      ,"nownum"	,1        
                                                      ,"maxnum"	,2
                                                      );

		// The count text always uses colour key 1105, the colour SetSubGeneralInfo uses for a
		// partly filled count.
		szSlot = string.Format("{0}{1}", NrTSingleton<CTextParser>.Instance.GetTextColor("1105"),szSlot);
        m_La_Subgeneral_Num.SetText(szSlot);

        return ;
    }
    #endregion
}
