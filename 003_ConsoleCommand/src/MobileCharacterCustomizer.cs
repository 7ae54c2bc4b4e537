/*
 * Drives the mobile character-creation dialog. InitializeComponent loads the layout from a UI
 * file. SetComponent then looks up the named controls into the public fields, sets up the name
 * field, gives the four portraits their images and pins the dark border textures to the screen
 * edges. SetSelectChar runs once per selection: it fills the buff labels, recolors the four type
 * labels so only the chosen one uses the highlight color, dims the other slot backgrounds and
 * moves the selection marker onto the matching toggle. The three bool flags are not read here;
 * NrSubStageCreateAvatar_Mobile reads and writes them to spread creation across Update frames.
 */
using UnityEngine;


using UnityForms;






public class MobileCharacterCustomizer : EzForm

{
	
	/// <summary>
	/// Raised by the stage's create handler. The stage's Update clears it after the create packet
	/// is sent, or when the overlap flag blocks creation.
	/// </summary>
	public bool createNow = false;
	/// <summary>
	/// Set true and back to false within one Update pass, around the call that sends the create
	/// packet.
	/// </summary>
	public bool creationInProcess = false;
	/// <summary>
	/// Set on the first Update that sees createNow. The create request itself is made on the
	/// following Update, when this is already true.
	/// </summary>
	public bool renderedPreviousFrameForCreation = false;
	
	/// <summary>
	/// Registered as the name field's focus delegate in SetComponent; the empty body means focusing
	/// the field does nothing here.
	/// </summary>
	public void EventNameTextfield_click(IUIObject obj)
	{
	}
	
	//	사용자가 입력한거 받기
	public string getEnterName()
	{
		// Returns the raw text. The stage only tests Length for emptiness, so a name of only
		// spaces passes that test.
		return this.name_Textfield.GetText();
	}
	
    /// <summary>
    /// The form is passed by ref to the file manager, which fills it from the DLG_CreateChar_mobile
    /// layout under CREATE_CHAR_MOBILE_DLG. SetComponent's GetControl lookups depend on controls
    /// with those names being in that layout.
    /// </summary>
    public override void InitializeComponent()
    {
		EzForm form = this;
		NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll(eUIOsType.MOBILE, ref form, "SelectChar/DLG_CreateChar_mobile", G_ID.CREATE_CHAR_MOBILE_DLG, true);
 		Draggable = false;
	}
	
	public override void SetComponent()
    {
		//	== 이름 설정 =========
        name_Textfield = GetControl("name_Textfield") as UnityForms.TextField;
		name_Textfield.AddFocusDelegate(EventNameTextfield_click);		
		name_Textfield.DefaultTextAlignment = SpriteText.Alignment_Type.LEFT;
		// Limits the nickname to 11 characters before any server-side check.
		name_Textfield.maxLength = 11;
		name_Textfield.SetDefaultText(NrTSingleton<TableText>.Instance.GetText("Interface", "2893"));

        namecheck_button = GetControl("namecheck_button") as UnityForms.Button;		// 확인
        // The field names differ from the layout names: create_button is "Button_Button0" and
        // re_button is "Button_Button1".
        create_button = GetControl("Button_Button0") as UnityForms.Button;		// 생성
        Toggle_button1 = GetControl("Toggle_button1") as UnityForms.Toggle;
        Toggle_button2 = GetControl("Toggle_button2") as UnityForms.Toggle;
        Toggle_button3 = GetControl("Toggle_button3") as UnityForms.Toggle;
        Toggle_button4 = GetControl("Toggle_button4") as UnityForms.Toggle;

        // Label_Label6 and Label_Label7 to Label_Label9 are the four type labels that
        // SetSelectedCharTypeText rewrites on every selection.
        Label_Label6 = GetControl("Label_Label6") as UnityForms.Label;
        re_button = GetControl("Button_Button1") as UnityForms.Button;
        DrawTexture_slotBG0 = GetControl("DrawTexture_slotBG0") as UnityForms.DrawTexture;
        DrawTexture_slotBG1 = GetControl("DrawTexture_slotBG1") as UnityForms.DrawTexture;
        DrawTexture_slotBG2 = GetControl("DrawTexture_slotBG2") as UnityForms.DrawTexture;
        DrawTexture_slotBG3 = GetControl("DrawTexture_slotBG3") as UnityForms.DrawTexture;

        // The CharBG fields point at the layout's "DrawTexture_Char0..3" controls, not at the
        // slotBG controls.
        DrawTexture_CharBG0 = GetControl("DrawTexture_Char0") as UnityForms.DrawTexture;
        DrawTexture_CharBG1 = GetControl("DrawTexture_Char1") as UnityForms.DrawTexture;
        DrawTexture_CharBG2 = GetControl("DrawTexture_Char2") as UnityForms.DrawTexture;
        DrawTexture_CharBG3 = GetControl("DrawTexture_Char3") as UnityForms.DrawTexture;

        Label_Label7 = GetControl("Label_Label7") as UnityForms.Label;
        Label_Label8 = GetControl("Label_Label8") as UnityForms.Label;
        Label_Label9 = GetControl("Label_Label9") as UnityForms.Label;

        DrawTexture_Selected = GetControl("DrawTexture_togleSelect") as UnityForms.DrawTexture;

        m_dtBuffImg  = GetControl("DrawTexture_Buff") as UnityForms.DrawTexture;
        // Written by SetMonarchBuffInfo each time SetSelectChar runs.
        m_lbBuffName = GetControl("Label_ex01") as UnityForms.Label;
        m_lbBuffExplain = GetControl("Label_ex02") as UnityForms.Label;

        // The portrait order here (indexes 0 to 3) matches the indexes that SetSelectChar and the
        // stage's setA to setD handlers use.
        DrawTexture_CharBG0.SetTexture(NrTSingleton<NrCommonInterface>.Instance.GetMonarchImg(eCHAR_IMG_TYPE.SMALL_CARD, Protocol.Plugin.Define.eCHAR_BODYSTYLE.HONAM_SAMJANG));
        DrawTexture_CharBG1.SetTexture(NrTSingleton<NrCommonInterface>.Instance.GetMonarchImg(eCHAR_IMG_TYPE.SMALL_CARD, Protocol.Plugin.Define.eCHAR_BODYSTYLE.HERO_GUIDO));
        DrawTexture_CharBG2.SetTexture(NrTSingleton<NrCommonInterface>.Instance.GetMonarchImg(eCHAR_IMG_TYPE.SMALL_CARD, Protocol.Plugin.Define.eCHAR_BODYSTYLE.TANEUM_CHINDO));
        DrawTexture_CharBG3.SetTexture(NrTSingleton<NrCommonInterface>.Instance.GetMonarchImg(eCHAR_IMG_TYPE.SMALL_CARD, Protocol.Plugin.Define.eCHAR_BODYSTYLE.MIIN_GOBEAK));

		DrawTexture_Black1 = GetControl("DrawTexture_bg") as UnityForms.DrawTexture;
		DrawTexture_Black2 = GetControl("DrawTexture_DrawTexture1") as UnityForms.DrawTexture;
		DrawTexture_Black3 = GetControl("DrawTexture_DrawTexture2") as UnityForms.DrawTexture;
		DrawTexture_Black4 = GetControl("DrawTexture_Line1") as UnityForms.DrawTexture;
		
		// Centers a 480x320 layout. For an 800x480 screen the layer goes to (160, 80).
		SetLayerPosition(-1, (GUICamera.width - 480f) / 2f, (GUICamera.height - 320f) / 2f);
   		DrawTexture_Black1.SetLocation(103, 85);
		// Right-aligns the texture so it sticks out 2 pixels past the screen edge. For example, an
		// 800-wide screen and a 100-wide texture give x = 702.
		DrawTexture_Black2.SetLocation(GUICamera.width - DrawTexture_Black2.width + 2, 85);
		DrawTexture_Black3.SetLocation(103, GUICamera.height - DrawTexture_Black3.height + 2);
		// The corner piece takes its x from Black2's width and its y from Black3's height, so it
		// lines up with both of those strips.
		DrawTexture_Black4.SetLocation(GUICamera.width - DrawTexture_Black2.width + 2, GUICamera.height - DrawTexture_Black3.height + 2);

		// In LDPI mode the file's layer positions are kept; every other mode shifts layers 1 and
		// 3.
		if( TsPlatform.HDMode != TsPlatform.eHDMode.LDPI )
		{
			MoveControlLayer( 0, 60.0f, 1);
			MoveControlLayer( 0, 62.0f, 3);
		}
	}


	/// <summary>
	/// Starts all four labels in the default color and then rebuilds only the label at index with
	/// the highlight color. Any index outside 0 to 3 leaves all four in the default color. Labels 6
	/// to 9 map to text keys 312, 314, 313 and 315, in that order.
	/// </summary>
	void SetSelectedCharTypeText(int index)
	{
		string strText0 = NrTSingleton<CTextParser>.Instance.GetTextColor("1109");
		string strSelectedText = NrTSingleton<CTextParser>.Instance.GetTextColor("1302");

		string strBodyText0 = string.Format( "{0}{1}",strText0,NrTSingleton<TableText>.Instance.GetText("Interface", "312"));
		string strBodyText1 = string.Format( "{0}{1}", strText0, NrTSingleton<TableText>.Instance.GetText("Interface", "314"));
		string strBodyText2 = string.Format( "{0}{1}", strText0, NrTSingleton<TableText>.Instance.GetText("Interface", "313"));
		string strBodyText3 = string.Format( "{0}{1}", strText0, NrTSingleton<TableText>.Instance.GetText("Interface", "315"));

		if(index == 0)
		{
			strBodyText0 = string.Format( "{0}{1}", strSelectedText, NrTSingleton<TableText>.Instance.GetText("Interface", "312"));
		}
		else if( index == 1 )
		{
			strBodyText1 = string.Format("{0}{1}", strSelectedText, NrTSingleton<TableText>.Instance.GetText("Interface", "314"));
		}
		else if( index == 2 )
		{
			strBodyText2 = string.Format("{0}{1}", strSelectedText, NrTSingleton<TableText>.Instance.GetText("Interface", "313"));
		}
		else if( index == 3 )
		{
			strBodyText3 = string.Format("{0}{1}", strSelectedText, NrTSingleton<TableText>.Instance.GetText("Interface", "315"));
		}

		Label_Label6.SetText(strBodyText0);
		Label_Label7.SetText(strBodyText1);
		Label_Label8.SetText(strBodyText2);
		Label_Label9.SetText(strBodyText3);
	}
	
	/// <summary>
	/// Casts the index straight to Nr3DCharDef.eBodyStyle, so the buff text comes from whichever
	/// body style has that numeric value. Index 2, for example, reads the entry for enum value 2.
	/// </summary>
	public void SetSelectChar(int index)
	{
		SetMonarchBuffInfo((Nr3DCharDef.eBodyStyle)index);
		SetSelectedCharTypeText( index );

		if(index ==0)
		{
			DrawTexture_slotBG0.SetAlpha(1.0f);
			DrawTexture_slotBG1.SetAlpha(0.2f);
			DrawTexture_slotBG2.SetAlpha(0.2f);
			DrawTexture_slotBG3.SetAlpha(0.2f);
			SetDtSelectedLocation(Toggle_button1);
		}
		else if(index == 1)
		{
			DrawTexture_slotBG0.SetAlpha(0.2f);
			DrawTexture_slotBG1.SetAlpha(1.0f);
			DrawTexture_slotBG2.SetAlpha(0.2f);
			DrawTexture_slotBG3.SetAlpha(0.2f);
			SetDtSelectedLocation(Toggle_button2);
		}
		else if(index == 2)
		{
			DrawTexture_slotBG0.SetAlpha(0.2f);
			DrawTexture_slotBG1.SetAlpha(0.2f);
			DrawTexture_slotBG2.SetAlpha(1.0f);
			DrawTexture_slotBG3.SetAlpha(0.2f);
			SetDtSelectedLocation(Toggle_button3);
		}
		else if(index == 3)
		{
			DrawTexture_slotBG0.SetAlpha(0.2f);
			DrawTexture_slotBG1.SetAlpha(0.2f);
			DrawTexture_slotBG2.SetAlpha(0.2f);
			DrawTexture_slotBG3.SetAlpha(1.0f);
			SetDtSelectedLocation(Toggle_button4);
		}
		else
		{
			// An out-of-range index dims all four slots and leaves the selection marker where it
			// was.
			DrawTexture_slotBG0.SetAlpha(0.2f);			
			DrawTexture_slotBG1.SetAlpha(0.2f);
			DrawTexture_slotBG2.SetAlpha(0.2f);
			DrawTexture_slotBG3.SetAlpha(0.2f);
		}
	}

	/// <summary>
	/// Copies x from GetLocation and y from GetLocationY, so the marker sits exactly on the
	/// toggle's top-left position.
	/// </summary>
	private void SetDtSelectedLocation(AutoSpriteControlBase baseTarget)
	{
		Vector2 LowPosition = Vector2.zero;
		LowPosition.x = baseTarget.GetLocation().x;
		LowPosition.y = baseTarget.GetLocationY();

		DrawTexture_Selected.SetLocation(LowPosition.x, LowPosition.y);
	}

	private void SetMonarchBuffInfo(Nr3DCharDef.eBodyStyle _BodyStyle)
	{
		// Both strings come from static lookups on CDLG_BodySelect keyed by the same body style.
		string strBuffName = CDLG_BodySelect.GetstrMonarchBuffName(_BodyStyle);
		string strBuffexplain = CDLG_BodySelect.GetstrMonarchBuffInfo(_BodyStyle);

		m_lbBuffName.SetText(strBuffName);
		m_lbBuffExplain.SetText(strBuffexplain);
	}

	public UnityForms.TextField name_Textfield;		// 닉네임
	public UnityForms.Button namecheck_button;		// 이름확인
	public UnityForms.Button create_button;			// 생성버튼
	public UnityForms.Button re_button;				// 취소버튼
    public UnityForms.Toggle Toggle_button1;			// 선택
    public UnityForms.Toggle Toggle_button2;			// 선택
    public UnityForms.Toggle Toggle_button3;			// 선택
    public UnityForms.Toggle Toggle_button4;			// 선택
    public UnityForms.Label Label_Label6;
    public UnityForms.DrawTexture DrawTexture_BG;	// 배경
    public UnityForms.DrawTexture DrawTexture_SubBG;	// 배경
	public UnityForms.DrawTexture DrawTexture_slotBG0;		// 슬룻배경
	public UnityForms.DrawTexture DrawTexture_slotBG1;		// 슬룻배경
	public UnityForms.DrawTexture DrawTexture_slotBG2;		// 슬룻배경
	public UnityForms.DrawTexture DrawTexture_slotBG3;		// 슬룻배경

	public UnityForms.DrawTexture DrawTexture_CharBG0;		// 캐릭터
	public UnityForms.DrawTexture DrawTexture_CharBG1;		// 캐릭터
	public UnityForms.DrawTexture DrawTexture_CharBG2;		// 캐릭터
	public UnityForms.DrawTexture DrawTexture_CharBG3;		// 캐릭터
    public UnityForms.DrawTexture DrawTexture_Selected;     // 캐릭터선택 표시
	public UnityForms.Label Label_Label7;
	public UnityForms.Label Label_Label8;
	public UnityForms.Label Label_Label9;

    public UnityForms.DrawTexture m_dtBuffImg;
    public UnityForms.Label m_lbBuffName;
    public UnityForms.Label m_lbBuffExplain;
	/// <summary>
	/// These four borders are the controls "DrawTexture_bg", "DrawTexture_DrawTexture1",
	/// "DrawTexture_DrawTexture2" and "DrawTexture_Line1", placed against the screen edges in
	/// SetComponent.
	/// </summary>
	public UnityForms.DrawTexture DrawTexture_Black1;
	public UnityForms.DrawTexture DrawTexture_Black2;
	public UnityForms.DrawTexture DrawTexture_Black3;
	public UnityForms.DrawTexture DrawTexture_Black4;
}
