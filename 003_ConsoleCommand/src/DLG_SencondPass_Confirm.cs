/*
 * Runs a modal form that leads the user through setting or deleting a second password, checked by
 * a code sent to a phone. SetComponent must run first, because it looks up every control by name
 * and wires the click handlers that the other methods use. SetState then resets the controls and
 * calls SetGuideState, which reads the shared m_eInputStep and enables the button and highlight
 * for the current step. Number-pad child dialogs return digits through callbacks that move
 * m_eInputStep forward. ReceiveAccredit and SetSecondPass build and send the two requests.
 * StartTime, SetPcertification, SetAccreditInfo and OnReAccreditInfo move the step from outside,
 * while Update counts down the code timer and makes the current step's button blink.
 */
using UnityEngine;
using System;
using System.Text;
using UnityForms;

#region 2차 비밀번호

public class DLG_SencondPass_Confirm : EzForm
{
    #region Instance
    /// <summary>
    /// Loads the form layout for G_ID.DLG_SECONDPASS_CONFIRM into this form, fixes it at the screen
    /// centre and dims what lies behind it.
    /// </summary>
    public override void InitializeComponent()
    {
        UIBaseFileManager instance = NrTSingleton<UIBaseFileManager>.Instance;
        EzForm form = this;
        instance.LoadFileAll(eUIOsType.DLG_OS, ref form, "DLG_SecondPass_Confirm_mobile", G_ID.DLG_SECONDPASS_CONFIRM, true);

        base.Draggable = false;

        base.SetScreenCenter();

        base.ShowBlackBG();
    }

    public override void SetComponent()
    {
        // Every control is fetched by name and cast with "as", so a renamed or missing layout
        // control gives null here and a NullReferenceException on its first use.
        m_dtSecondPass_focus = GetControl("DrawTexture_focus1") as DrawTexture;
        m_dtSecondPass_LockBG = GetControl("DrawTexture_mask1") as DrawTexture;
        m_dtSecondPass_LockBG.SetTextureUVs(new Vector2(942, 465), new Vector2(81, 95));

        m_btSecondPassNum = GetControl("Button_number1") as Button;
        m_btSecondPassNum.Click += new EZValueChangedDelegate(InputNum);

        m_tfSecondPass = GetControl("TextField_2password_1") as TextField;
        m_tfSecondPass.maxLength = 4;
        m_tfSecondPass.Password = true;
        m_lahelpfont = GetControl("Label_help_font") as Label;

        // Destroying the field's BoxCollider removes the collider Unity uses for hit tests, so
        // digits reach this field only through the number button and its pad dialog.
        BoxCollider box = (BoxCollider)m_tfSecondPass.GetComponent<BoxCollider>();

        if (box != null)
        {
            UnityEngine.Object.Destroy(box);
        }

        m_dtSecondPassConfirm_focus = GetControl("DrawTexture_focus2") as DrawTexture;

        m_btSecondPassConfirmNum = GetControl("Button_number2") as Button;
        m_btSecondPassConfirmNum.Click += new EZValueChangedDelegate(InputNum2);

        m_tfSecondPassConfirm = GetControl("TextField_2password_2") as TextField;
        m_tfSecondPassConfirm.maxLength = 4;
        m_tfSecondPassConfirm.Password = true;

        box = (BoxCollider)m_tfSecondPassConfirm.GetComponent<BoxCollider>();

        if (box != null)
        {
            UnityEngine.Object.Destroy(box);
        }

        m_btSecondPassOK = GetControl("Button_ok1") as Button;
        m_btSecondPassOK.Click += new EZValueChangedDelegate(SetSecondPass);

        m_btSecondPassBACK = GetControl("Button_cancel1") as Button;
        m_btSecondPassBACK.Click += new EZValueChangedDelegate(BackStage);

        m_dtPBG = GetControl("DrawTexture_bg3") as DrawTexture;

        m_laPPhone = GetControl("Label_phon") as Label;
        m_laPcertification = GetControl("Label_certification1") as Label;

        m_dtPphone_num1 = GetControl("DrawTexture_phon_num1") as DrawTexture;
        m_dtPcertificationBG = GetControl("DrawTexture_certificationbg1") as DrawTexture;

        // The phone and e-mail certification buttons share the ReceiveAccredit handler, and both
        // certification text fields share On_Text_Field_Input.
        m_btPcertificationnum = GetControl("Button_certification_num1") as Button;
        m_btPcertificationnum.Click += new EZValueChangedDelegate(ReceiveAccredit);

        m_tfPcertification = GetControl("TextField_certification1") as TextField;
        m_tfPcertification.AddValueChangedDelegate(On_Text_Field_Input);

        m_tfPPhoneNum1 = GetControl("Box_num1") as Box;
        m_btPPhoneNum = GetControl("Button_phon_num") as Button;
        m_btPPhoneNum.Click += new EZValueChangedDelegate(InputPhoneNum);

        m_laPTimeInfo1 = GetControl("Label_font_time1") as Label;
        m_laPTimeInfoBg = GetControl("Label_font_timebg") as DrawTexture;

        m_dtPPhoneNum_focus = GetControl("DrawTexture_focus3") as DrawTexture;
        m_dtPInputAccredit_focus = GetControl("DrawTexture_focus4") as DrawTexture;
        m_dtPReqAccredit_focus = GetControl("DrawTexture_focus6") as DrawTexture;

        m_btPDisable = GetControl("Button_disable1") as Button;

        m_dtEBG1 = GetControl("DrawTexture_bg4") as DrawTexture;
        m_dtEInputAccredit_focus = GetControl("DrawTexture_focus5") as DrawTexture;
        m_dtEReqAccredit_focus = GetControl("DrawTexture_focus7") as DrawTexture;

        m_dtEcertificationBG = GetControl("DrawTexture_certificationbg2") as DrawTexture;

        m_btEcertification = GetControl("Button_certification_num2") as Button;
        m_btEcertification.Click += new EZValueChangedDelegate(ReceiveAccredit);

        m_tfEcertification = GetControl("TextField_certification2") as TextField;
        m_tfEcertification.AddValueChangedDelegate(On_Text_Field_Input);

        m_laEHelpText = GetControl("Label_help_font2") as Label;
        m_laEcertification = GetControl("Label_certification2") as Label;
        m_laETimeInfo2 = GetControl("Label_font_time2") as Label;
        mdtETimeInfoBg = GetControl("Label_font_timebg2") as DrawTexture;
        m_btEDisable = GetControl("Button_disable2") as Button;
    }

    /// <summary>
    /// Puts every control back to blank or hidden, covering the phone panel and the e-mail panel.
    /// SetState calls it and then shows only the phone panel.
    /// </summary>
    public void InitContol()
    {
        m_tfSecondPass.Text = string.Empty;
        m_tfSecondPassConfirm.Text = string.Empty;

        m_dtSecondPass_focus.Visible = false;
        m_dtSecondPassConfirm_focus.Visible = false;

        m_lahelpfont.Text = " ";

        m_dtPBG.Visible = false;
        m_laPPhone.Text = " ";
        m_laPcertification.Text = " ";
        m_dtPphone_num1.Visible = false;
        m_dtPcertificationBG.Visible = false;
        m_btPcertificationnum.Visible = false;
        m_dtPPhoneNum_focus.Visible = false;
        m_dtPInputAccredit_focus.Visible = false;
        m_dtPReqAccredit_focus.Visible = false;
        m_btPPhoneNum.Visible = false;
        m_tfPcertification.Visible = false;
        m_tfPPhoneNum1.Text = string.Empty;
        m_laPTimeInfo1.Text = string.Empty;
        m_laPTimeInfoBg.Visible = false;
        m_btPDisable.Visible = false;

        m_dtEBG1.Visible = false;
        m_dtEInputAccredit_focus.Visible = false;
        m_dtEReqAccredit_focus.Visible = false;
        m_dtEcertificationBG.Visible = false;
        m_btEcertification.Visible = false;
        m_tfEcertification.Visible = false;
        m_laEHelpText.Text = " ";
        m_laETimeInfo2.Text = " ";
        m_laEcertification.Text = " ";
        mdtETimeInfoBg.Visible = false;
        m_btEDisable.Visible = false;
    }

    // 1. 2차 비밀번호 설정 및 수정
    // 2. 2차 비밀번호 삭제
    public void SetState(int state)
    {
        // Kept for BackStage: any value other than 2 reopens the set/change dialog with this same
        // value when the user goes back.
        BackDlgState = state;

        if (BackDlgState == 2) // 삭제
        {
            m_btSecondPassBACK.Text = NrTSingleton<TableText>.Instance.GetTextByInterface("415");
        }

        // Restarts the blink clock so the first toggle in Update counts from the moment the state
        // is set.
        m_twinkleStartTime = Time.realtimeSinceStartup;
        InitContol();

        m_dtPBG.Visible = true;

        m_lahelpfont.Text = NrTSingleton<TableText>.Instance.GetText("Interface", "2403");

        m_laPPhone.Text = NrTSingleton<TableText>.Instance.GetText("Interface", "2221");
        m_laPcertification.Text = " ";

        m_dtPphone_num1.Visible = true;
        m_btPPhoneNum.Visible = true;
        // The phone and certification buttons start disabled. Only SetGuideState, SetAccreditInfo
        // or InputNumberDlg_OnApply2 enable them once the user reaches their steps.
        m_btPPhoneNum.SetEnabled(false);

        m_dtPcertificationBG.Visible = true;
        m_btPcertificationnum.Visible = true;
        m_btPcertificationnum.SetEnabled(false);
        m_tfPcertification.Visible = false;
        m_tfPcertification.Text = string.Empty;
        m_tfPPhoneNum1.Text = string.Empty;
        m_laPTimeInfo1.Text = string.Empty;
        m_laPTimeInfoBg.Visible = true;
        m_btPDisable.Visible = true;

        m_laPcertification.Text = NrTSingleton<TableText>.Instance.GetText("Interface", "2356");

        // 중계국 리스트 설정
        Agency_item[0] = new ListItem();
        Agency_item[0].SetColumnStr(0, "SKT");
        Agency_item[0].Key = 1;
        Agency_item[1] = new ListItem();
        Agency_item[1].SetColumnStr(0, "KT");
        Agency_item[1].Key = 2;
        Agency_item[2] = new ListItem();
        Agency_item[2].SetColumnStr(0, "LG");
        Agency_item[2].Key = 3;

        // All pass buttons are disabled here, and the SetGuideState call below enables only the
        // one that matches m_eInputStep. SetState does not reset m_eInputStep, so a form reused
        // after an earlier run keeps its old step.
        m_btSecondPassConfirmNum.SetEnabled(false);
        m_btSecondPassNum.SetEnabled(false);
        m_btSecondPassOK.SetEnabled(false);

        SetGuideState();
    }


    // 2차 비밀번호 설정
    void SetSecondPass(IUIObject obj)
    {
        // Handler for the OK button. It compares both password fields to a single space, shows
        // message 2137 if either matches, and shows 2128 if they differ. Only then does it send
        // the request.
        if (m_tfSecondPass.Text == " " || m_tfSecondPassConfirm.Text == " ")
        {
            string stText = NrTSingleton<TableText>.Instance.GetText("Notify", "2137");
            string stTitle = NrTSingleton<TableText>.Instance.GetText("Interface", "2238");
            MsgBoxUI.Create(stTitle, stText);
            return;
        }

        if (m_tfSecondPass.Text != m_tfSecondPassConfirm.Text)
        {
            string stText = NrTSingleton<TableText>.Instance.GetText("Notify", "2128");
            string stTitle = NrTSingleton<TableText>.Instance.GetText("Interface", "2238");
            MsgBoxUI.Create(stTitle, stText);
            return;
        }

        string hardwarecode = NrUtil.GetHardwareUniqueCode();

        // In the editor the hardware code from NrUtil is kept. On a device it is replaced by the
        // platform's mobile device id.
        if (TsPlatform.IsEditor)
        {
            hardwarecode = NrUtil.GetHardwareUniqueCode();
        }
        else if(TsPlatform.IsEditor == false)
        {
            hardwarecode = TsPlatform.Operator.GetMobileDeviceId();
        }

        string stAccredit = string.Empty;

        // Trailing whitespace is trimmed from the typed certification code before
        // TKString.StringChar copies each string into its fixed packet field.
        stAccredit = m_tfPcertification.Text.TrimEnd();

        PROTOCOL.WORLD.WS_SECONDPASS_SET_REQ kSendPakcet = new PROTOCOL.WORLD.WS_SECONDPASS_SET_REQ();

        TKString.StringChar(stAccredit, ref kSendPakcet.m_szAccreditCode);
        TKString.StringChar(hardwarecode, ref kSendPakcet.m_szHardWareCode);
        TKString.StringChar(m_tfSecondPass.Text, ref kSendPakcet.m_szSecondPass);

        // 인증번호를 보내기,
        PROTOCOL.SendPacket.GetInstance().SendObject((int)PROTOCOL.GAME.ID.ePACKET_ID.WS_SECONDPASS_SET_REQ, kSendPakcet);
    }

    //  이전 2차 비밀번호 단계로
    void BackStage(IUIObject obj)
    {
        // In delete mode (state 2) the form just closes. Otherwise it first reopens the set/change
        // dialog and hands it the same state.
        if (BackDlgState != 2)
        {
            DLG_SencondPass_Set Dlg_SecondPass_Set = NrTSingleton<FormsManager>.Instance.LoadForm(G_ID.DLG_SECONDPASS_SET_CHANGE) as DLG_SencondPass_Set;
            if (Dlg_SecondPass_Set != null)
            {
                Dlg_SecondPass_Set.SetState(BackDlgState);
            }
        }

        Close();
    }

    /// <summary>
    /// Handler for the certification-request buttons. It needs both password fields filled, equal
    /// and exactly 6 characters long, and it needs a phone number. If any check fails it shows a
    /// message box and sends nothing.
    /// </summary>
    void ReceiveAccredit(IUIObject obj)
    {


        if (m_tfSecondPass.Text == string.Empty || m_tfSecondPassConfirm.Text == string.Empty)
        {
            string stText = NrTSingleton<TableText>.Instance.GetText("Notify", "2137");
            string stTitle = NrTSingleton<TableText>.Instance.GetText("Interface", "2238");
            MsgBoxUI.Create(stTitle, stText);

            return;
        }

        if (m_tfSecondPass.Text != m_tfSecondPassConfirm.Text || m_tfSecondPass.Text.Length != 6 || m_tfSecondPassConfirm.Text.Length != 6)
        {
            string stText = NrTSingleton<TableText>.Instance.GetText("Notify", "2128");
            string stTitle = NrTSingleton<TableText>.Instance.GetText("Interface", "2238");
            MsgBoxUI.Create(stTitle, stText);

            return;
        }

        if (stPhoneNum == string.Empty)
        {
            string stText = NrTSingleton<TableText>.Instance.GetText("Notify", "2128");
            string stTitle = NrTSingleton<TableText>.Instance.GetText("Interface", "2238");
            MsgBoxUI.Create(stTitle, stText);

            return;
        }

        // m_AgencyCode is assigned only in SetAccreditInfo, so it stays 0 on a first run unless
        // that method has been called.
        PROTOCOL.WORLD.WS_SECONDPASS_ACCREDIT_REQ sendPakcet = new PROTOCOL.WORLD.WS_SECONDPASS_ACCREDIT_REQ();

        sendPakcet.m_AgencyCode = m_AgencyCode;
        // The phone number is trimmed before it is copied. The second code is copied only when the
        // two fields match, which the check above already guarantees.
        StringBuilder Pho = new StringBuilder(1024);
        Pho.Append(stPhoneNum.TrimEnd());
        TKString.StringChar(Pho.ToString(), ref sendPakcet.m_szPhone);
        if (m_tfSecondPass.Text == m_tfSecondPassConfirm.Text)
        {
            TKString.StringChar(m_tfSecondPass.Text, ref sendPakcet.m_szSecondCode);
        }

        PROTOCOL.SendPacket.GetInstance().SendObject((int)PROTOCOL.GAME.ID.ePACKET_ID.WS_SECONDPASS_ACCREDIT_REQ, sendPakcet);
    }

    /// <summary>
    /// Opens the password pad as a child form with its digit buttons shuffled. The digits come back
    /// through InputNumberDlg_OnApply.
    /// </summary>
    void InputNum(IUIObject obj)
    {
        InputPassDlg dlg = SetChildForm(G_ID.DLG_INPUTPASS) as InputPassDlg;
        dlg.SetCallback(InputNumberDlg_OnApply, null, InputNumberDlg_OnCancel, null);
        dlg.ButtonRandomArrange();
        dlg.SetTextMode(NUMBER_PAD_MODE.NUMBER_LIMIT_TEXT, true);
    }

    /// <summary>
    /// Opens the plain number pad in phone-number mode. The result comes back through
    /// InputNumberDlg_OnPhoneApply.
    /// </summary>
    void InputPhoneNum(IUIObject obj)
    {
        InputNumberDlg dlg = SetChildForm(G_ID.DLG_INPUT_NUMBER) as InputNumberDlg;
        dlg.SetCallback(InputNumberDlg_OnPhoneApply, null, InputNumberDlg_OnCancel, null);
        dlg.SetTextMode(NUMBER_PAD_MODE.PHONE_NUMBER, false);
    }

    /// <summary>
    /// Turns down any entry that is not exactly 6 characters with a system message and leaves the
    /// step as it is. A valid entry fills the first field and moves on to the confirm step.
    /// </summary>
    public void InputNumberDlg_OnApply(InputPassDlg dlg, object boject)
    {
        if (dlg.GetNumText().Length != 6)
        {
            string errorMessage = NrTSingleton<TableText>.Instance.GetText("Notify", "2238");
            Main_UI_SystemMessage.ADDMessage(errorMessage, SYSTEM_MESSAGE_TYPE.BLUE_MAGENTA_6);
            return;
        }

        m_tfSecondPass.Text = dlg.GetNumText();
        m_eInputStep = eINPUTSTEP.eINPUTSTEP_SECONDPASSCONFIRM;

        SetGuideState();
    }

    /// <summary>
    /// The cancel callbacks do nothing, so cancelling a pad leaves the fields and the step as they
    /// were.
    /// </summary>
    public void InputNumberDlg_OnCancel(InputPassDlg dlg, object boject)
    {

    }

    public void InputNumberDlg_OnCancel(InputNumberDlg dlg, object boject)
    {

    }


    /// <summary>
    /// Opens the same shuffled password pad for the confirm field. Its result goes to
    /// InputNumberDlg_OnApply2.
    /// </summary>
    void InputNum2(IUIObject obj)
    {
        InputPassDlg dlg = SetChildForm(G_ID.DLG_INPUTPASS) as InputPassDlg;
        dlg.SetCallback(InputNumberDlg_OnApply2, null, InputNumberDlg_OnCancel2, null);
        dlg.ButtonRandomArrange();
        dlg.SetTextMode(NUMBER_PAD_MODE.NUMBER_LIMIT_TEXT, true);
    }

    /// <summary>
    /// Stores the raw digits in stPhoneNum, which ReceiveAccredit sends later, and shows a
    /// formatted copy in the box. An empty result stops here and leaves the step as it is.
    /// </summary>
    void InputNumberDlg_OnPhoneApply(InputNumberDlg dlg, object boject)
    {
        stPhoneNum = dlg.GetNumText();
        m_tfPPhoneNum1.Text = stPhoneNum;

        if (m_tfPPhoneNum1.Text == string.Empty)
            return;

        // Only 10- or 11-digit numbers get dashes. For example, 12345678901 becomes 123-45678901
        // after the first insert, and the second insert at length 12 minus 4, position 8, gives
        // 123-4567-8901.
        if (m_tfPPhoneNum1.Text.Length == 10 || m_tfPPhoneNum1.Text.Length == 11) {
            string ph = stPhoneNum.Insert(3, "-");
            m_tfPPhoneNum1.Text = ph.Insert(ph.Length - 4, "-");
        }
        m_eInputStep = eINPUTSTEP.eINPUTSTEP_REQACCREDIT;
        SetGuideState();
    }

    /// <summary>
    /// Needs exactly 6 characters that also equal the first password. On a mismatch it shows
    /// message 2128 and keeps the step.
    /// </summary>
    public void InputNumberDlg_OnApply2(InputPassDlg dlg, object boject)
    {
        if (dlg.GetNumText().Length != 6)
        {
            string errorMessage = NrTSingleton<TableText>.Instance.GetText("Notify", "2238");
            Main_UI_SystemMessage.ADDMessage(errorMessage, SYSTEM_MESSAGE_TYPE.BLUE_MAGENTA_6);

            return;
        }
        if (dlg.GetNumText() != m_tfSecondPass.Text)
        {
            string errorMessage = NrTSingleton<TableText>.Instance.GetText("Notify", "2128");
            Main_UI_SystemMessage.ADDMessage(errorMessage, SYSTEM_MESSAGE_TYPE.BLUE_MAGENTA_6);

            return;
        }

        m_tfSecondPassConfirm.Text = dlg.GetNumText();

        // stPhoneNum starts as an empty string and is assigned only from the phone pad, so this
        // branch is taken unless that pad stored null. It moves straight to the
        // certification-request step and also enables the phone button.
        if (stPhoneNum != null)
        {
            m_eInputStep = eINPUTSTEP.eINPUTSTEP_REQACCREDIT;
            m_btPDisable.Visible = false;
            m_btPPhoneNum.SetEnabled(true);
            m_dtPPhoneNum_focus.Visible = true;
        }
        else
        {
            m_eInputStep = eINPUTSTEP.eINPUTSTEP_HANDPHONE;
        }



        SetGuideState();
    }

    public void InputNumberDlg_OnCancel2(InputPassDlg dlg, object boject)
    {

    }

    /// <summary>
    /// Runs every frame. While bAccredit is set, it shows the time left on the certification code.
    /// Once bAccredit is clear, it sets m_LeftTime to 0 and blanks the label.
    /// </summary>
    public override void Update()
    {
        if (bAccredit == true)
        {
            if (m_LeftTime > 0)
            {
                // Time left is MAX_TIME minus the real seconds since StartTime. For example, 30.5
                // s in gives 149.5, and the label shows ConvertTime(149).
                float time = m_LeftTime - (Time.realtimeSinceStartup - m_StartTime);
                m_laPTimeInfo1.Text = Plugin_Common.ConvertTime((int)time);

                // When the time runs out the flag is cleared, and the next frame's else-branch
                // blanks the label.
                if (time <= 0)
                {
                    bAccredit = false;
                }
            }
        }
        else
        {
            m_LeftTime = 0;
            m_laPTimeInfo1.Text = string.Empty;
        }


        // iTimeTemp counts whole seconds since the last toggle. With m_bttwinkleTime at 5,
        // dividing gives 0 for 0 to 4 seconds. The test is therefore true as soon as 1 second has
        // passed, so the highlighted button toggles about once a second.
        int iTimeTemp = (int)(Time.realtimeSinceStartup - m_twinkleStartTime);

        if (iTimeTemp / m_bttwinkleTime == 0 && iTimeTemp != 0)
        {
            SetGuideStateButton();
            m_twinkleStartTime = Time.realtimeSinceStartup;
        }
    }

    void DropDownListSelect(IUIObject obj)
    {

    }

    /// <summary>
    /// Shows notice 2129, then starts a fresh MAX_TIME countdown from now for Update to display. It
    /// then moves to the step where the certification field is shown.
    /// </summary>
    public void StartTime()
    {
        string stText = NrTSingleton<TableText>.Instance.GetText("Notify", "2129");
        string stTitle = NrTSingleton<TableText>.Instance.GetText("Interface", "2238");

        MsgBoxUI.Create(stTitle, stText);

        if (bAccredit == false)
        {
            bAccredit = true;
        }

        m_StartTime = Time.realtimeSinceStartup;
        m_LeftTime = MAX_TIME;

        if (bAccredit == true)
        {
            m_eInputStep = eINPUTSTEP.eINPUTSTEP_ACCREDIT;
            SetGuideState();
        }
    }
    #endregion Main_Control
    #region GuideProcess
    /// <summary>
    /// Sets all four guided buttons back to full opacity, so only the current step's button can be
    /// dimmed.
    /// </summary>
    void InitGuideStateButton()
    {
        float fAlpha = 1.0f;

        m_btSecondPassNum.SetAlpha(fAlpha);
        m_btSecondPassConfirmNum.SetAlpha(fAlpha);
        m_btPPhoneNum.SetAlpha(fAlpha);
        m_btPcertificationnum.SetAlpha(fAlpha);
    }
    void SetGuideStateButton()
    {
        // Flips m_btwinkle, so calls alternate between alpha 1.0 and 0.5 on the current step's
        // button.
        m_btwinkle = m_btwinkle == true ? m_btwinkle = false : m_btwinkle = true;

        float fAlpha = m_btwinkle == true ? 1.0f : 0.5f;

        InitGuideStateButton();

        // Only one of the steps from SECONDPASS to REQACCREDIT has a blinking button, and only
        // while that button is visible. ACCREDIT and TOTALINPUT leave all four at full opacity.
        if (m_eInputStep == eINPUTSTEP.eINPUTSTEP_SECONDPASS)
        {
            if (m_btSecondPassNum.Visible == true)
            {
                m_btSecondPassNum.SetAlpha(fAlpha);
            }
        }
        else if (m_eInputStep == eINPUTSTEP.eINPUTSTEP_SECONDPASSCONFIRM)
        {
            if (m_btSecondPassConfirmNum.Visible == true)
            {
                m_btSecondPassConfirmNum.SetAlpha(fAlpha);
            }
        }
        else if (m_eInputStep == eINPUTSTEP.eINPUTSTEP_HANDPHONE)
        {
            if (m_btPPhoneNum.Visible == true)
            {
                m_btPPhoneNum.SetAlpha(fAlpha);
            }
        }
        else if (m_eInputStep == eINPUTSTEP.eINPUTSTEP_REQACCREDIT)
        {
            if (m_btPcertificationnum.Visible == true)
            {
                m_btPcertificationnum.SetAlpha(fAlpha);
            }
        }
        else if (m_eInputStep == eINPUTSTEP.eINPUTSTEP_TOTALINPUT)
        {
        }
    }
    /// <summary>
    /// Hides every focus highlight, then shows the one for m_eInputStep and enables its button.
    /// Buttons enabled at earlier steps stay enabled, since only the ACCREDIT branch disables one.
    /// </summary>
    void SetGuideState()
    {
        m_dtSecondPass_focus.Visible = false;
        m_dtSecondPassConfirm_focus.Visible = false;
        m_dtPPhoneNum_focus.Visible = false;
        m_dtPInputAccredit_focus.Visible = false;
        m_dtPReqAccredit_focus.Visible = false;
        m_dtEInputAccredit_focus.Visible = false;
        m_dtEReqAccredit_focus.Visible = false;

        if (m_eInputStep == eINPUTSTEP.eINPUTSTEP_SECONDPASS)
        {
            m_dtSecondPass_focus.Visible = true;
            m_btSecondPassNum.SetEnabled(true);
        }
        else if (m_eInputStep == eINPUTSTEP.eINPUTSTEP_SECONDPASSCONFIRM)
        {
            m_dtSecondPassConfirm_focus.Visible = true;
            m_btSecondPassConfirmNum.SetEnabled(true);
        }
        else if (m_eInputStep == eINPUTSTEP.eINPUTSTEP_HANDPHONE)
        {
            m_btPDisable.Visible = false;
            m_btPPhoneNum.SetEnabled(true);
            m_dtPPhoneNum_focus.Visible = true;
        }
        else if (m_eInputStep == eINPUTSTEP.eINPUTSTEP_REQACCREDIT)
        {
            m_btPcertificationnum.SetEnabled(true);
            m_dtPReqAccredit_focus.Visible = true;
        }
        else if (m_eInputStep == eINPUTSTEP.eINPUTSTEP_ACCREDIT)
        {
            // While the code is being typed, the request button is disabled and the certification
            // field is shown. Input there calls On_Text_Field_Input.
            m_btPcertificationnum.SetEnabled(false);
            m_dtPInputAccredit_focus.Visible = true;
            m_tfPcertification.Visible = true;
        }
        else if (m_eInputStep == eINPUTSTEP.eINPUTSTEP_TOTALINPUT)
        {
            // TOTALINPUT is the only step that enables the OK button that calls SetSecondPass.
            m_btSecondPassOK.SetEnabled(true);
            m_btSecondPassOK.Visible = true;
        }
    }
    /// <summary>
    /// Goes back to the code-entry step, showing the certification field again without restarting
    /// the timer.
    /// </summary>
    public void OnReAccreditInfo()
    {
        m_eInputStep = eINPUTSTEP.eINPUTSTEP_ACCREDIT;

        SetGuideState();
    }

    /// <summary>
    /// Fills the form from values it is given. Status 3 resets it as set mode (1) and status 4 as
    /// delete mode (2). Any other status keeps the current state. It then jumps straight to
    /// TOTALINPUT with all step buttons enabled.
    /// </summary>
    public void SetAccreditInfo(int status, string secondpass, int agencycode, string phonenumber)
    {
        if (status == 3)
        {
            SetState(1);
        }
        else if (status == 4)
        {
            SetState(2);
        }

        if (m_tfSecondPass != null)
        {
            m_tfSecondPass.Text = secondpass;
        }

        if (m_tfSecondPassConfirm != null)
        {
            m_tfSecondPassConfirm.Text = secondpass;
        }

        m_AgencyCode = agencycode;

        // phonenumber must be non-null and at least 3 characters, or Insert throws. It is always
        // formatted as 3 digits, a dash, the middle, a dash, then the last 4, whatever its length.
        if (m_tfPPhoneNum1 != null)
        {
            string ph = phonenumber.Insert(3, "-");
            m_tfPPhoneNum1.Text = ph.Insert(ph.Length - 4, "-");
        }
        m_eInputStep = eINPUTSTEP.eINPUTSTEP_TOTALINPUT;

        m_btSecondPassNum.SetEnabled(true);
        m_btSecondPassConfirmNum.SetEnabled(true);
        m_btPPhoneNum.SetEnabled(true);
        m_btPcertificationnum.SetEnabled(true);
        m_btPDisable.Visible = false;
        SetGuideState();
    }

    /// <summary>
    /// Fills the certification field with a code passed in, then jumps to TOTALINPUT so the OK
    /// button becomes available.
    /// </summary>
    public void SetPcertification(string Pcertification)
    {
        m_tfPcertification.Text = Pcertification;
        m_btPcertificationnum.SetEnabled(true);
        m_dtPReqAccredit_focus.Visible = true;
        m_eInputStep = eINPUTSTEP.eINPUTSTEP_TOTALINPUT;
        SetGuideState();
    }

    /// <summary>
    /// Any change to a certification field during the ACCREDIT step counts as complete input and
    /// enables OK. At other steps it is ignored.
    /// </summary>
    void On_Text_Field_Input(IUIObject a_cObject)
    {
        if(m_eInputStep == eINPUTSTEP.eINPUTSTEP_ACCREDIT)
        {
            m_eInputStep = eINPUTSTEP.eINPUTSTEP_TOTALINPUT;
            SetGuideState();
        }
    }
    #endregion GuideProcess

    // Max Agencies Count 
    const int MAX_AGENCY_NAME_COUNT = 3;

    /// <summary>
    /// Length of the certification countdown, used by StartTime and Update.
    /// </summary>
    const float MAX_TIME = 180; // 3분

    // 2차 비밀번호 지우기, 설정
    DrawTexture m_dtSecondPass_focus;       // 2차 비밀번호 포커스
    TextField m_tfSecondPass;               // 2차 비밀번호 설정 입력 칸
    Button m_btSecondPassNum;               // 2차 비밀번호 설정 숫자 키
    DrawTexture m_dtSecondPass_LockBG;      

    // 확인
    DrawTexture m_dtSecondPassConfirm_focus;
    TextField m_tfSecondPassConfirm;        // 2차 비밀번호 확인 입력 칸
    Button m_btSecondPassConfirmNum;        // 2차 비밀번호 확인 숫자 키

    // 도움말
    Label m_lahelpfont;                     // 2차 비밀번호 도움말

    Button m_btSecondPassOK;                // 2차 비밀번호 확인 버튼
    Button m_btSecondPassBACK;              // 2차 비밀번호 취소 버튼

    /// <summary>
    /// Has MAX_AGENCY_NAME_COUNT slots, which SetState fills with keys 1 to 3.
    /// </summary>
    ListItem[] Agency_item = new ListItem[3];       // 중계국 선택 리스트 





    // 2차 비밀번호 인증 Dlg
    DrawTexture m_dtPBG;                    // 폰인증 창
    Label m_laPPhone;
    Label m_laPcertification;
    DrawTexture m_dtPphone_num1;
    DrawTexture m_dtPcertificationBG;
    Button m_btPcertificationnum;
    TextField m_tfPcertification;

    Box m_tfPPhoneNum1;                       // 입력된 핸드폰 번호

    Label m_laPTimeInfo1;                      // 폰인증의 남은 시간

    DrawTexture m_laPTimeInfoBg;               // 폰인증의 남은 시간 칸
    Button m_btPPhoneNum;
    DrawTexture m_dtPPhoneNum_focus;
    DrawTexture m_dtPInputAccredit_focus;
    DrawTexture m_dtPReqAccredit_focus;

    Label m_laEHelpText;

    Button m_btPDisable;

    // E mail
    DrawTexture m_dtEBG1;                      // 이메일인증 창
    DrawTexture m_dtEInputAccredit_focus;
    DrawTexture m_dtEReqAccredit_focus;
    DrawTexture m_dtEcertificationBG;
    Button m_btEcertification;
    TextField m_tfEcertification;

    Label m_laEcertification;

    Label m_laETimeInfo2;                      // 이메일인증 남은 시간

    DrawTexture mdtETimeInfoBg;                // 이메일인증 남은 시간
    Button m_btEDisable;


    /// <summary>
    /// The raw phone digits from the phone pad, without dashes. ReceiveAccredit turns down the
    /// request while this is empty.
    /// </summary>
    string stPhoneNum = string.Empty;

    bool m_bAccredit = false;       //현재 중계국 인증중

    public bool bAccredit
    {
        get { return m_bAccredit; }
        set { m_bAccredit = value; }

    }

  
    /// <summary>
    /// Sent as the agency in the certification request. Only SetAccreditInfo assigns it.
    /// </summary>
    private int m_AgencyCode;

    /// <summary>
    /// The steps in the order the handlers usually advance them: first password, confirm, phone,
    /// request code, enter code, all input done.
    /// </summary>
    private enum eINPUTSTEP
    {
        eINPUTSTEP_SECONDPASS = 0,
        eINPUTSTEP_SECONDPASSCONFIRM,
        eINPUTSTEP_HANDPHONE,
        eINPUTSTEP_REQACCREDIT,
        eINPUTSTEP_ACCREDIT,
        eINPUTSTEP_TOTALINPUT,
    }
    /// <summary>
    /// Shared step state. The input callbacks and outside calls change it, and SetGuideState and
    /// SetGuideStateButton read it to decide what to enable, highlight or blink.
    /// </summary>
    eINPUTSTEP m_eInputStep;

    /// <summary>
    /// m_LeftTime is the countdown length and m_StartTime is the realtimeSinceStartup value when
    /// StartTime ran. Update subtracts the difference to get the seconds left.
    /// </summary>
    float m_LeftTime = MAX_TIME;
    float m_StartTime;

    /// <summary>
    /// m_twinkleStartTime is the moment of the last blink toggle. m_btwinkle is the current blink
    /// phase, and true means full opacity.
    /// </summary>
    float m_twinkleStartTime;
    bool m_btwinkle;

    /// <summary>
    /// Divisor in Update's blink test. With 5, the test passes once 1 to 4 whole seconds have
    /// passed.
    /// </summary>
    int m_bttwinkleTime = 5;

    /// <summary>
    /// The mode given to SetState, where 1 means set or change and 2 means delete. BackStage reads
    /// it.
    /// </summary>
    int BackDlgState = 0;
}
#endregion 2차 비밀번호
