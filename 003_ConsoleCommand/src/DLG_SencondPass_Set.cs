/*
 * Runs a second-password form in one of two modes. The set mode shows an info panel with a button
 * that hands control to DLG_SencondPass_Confirm and closes this form. The confirm mode shows a
 * masked field, filled only through a child number pad. Its OK buttons send a check request
 * holding a device code, the entered code and the request type. SetComponent must run before
 * SetState because SetState writes to the fetched controls. Each SetState call first blanks every
 * group through InitControl, then reveals one group and shows the form.
 */
using PROTOCOL.WORLD;
using System;
using UnityEngine;
using UnityForms;

public class DLG_SencondPass_Set : EzForm
{
    /// <summary>
    /// SetState(int) casts to these values and dlg_state compares against them, so their order
    /// matters: set is 0 and confirm is 1.
    /// </summary>
    public enum eDLG_STATE
    {
        eDLG_STATE_SECONDPASS_SET,
        eDLG_STATE_SECONDPASS_CONFIRM
    }

    /// <summary>
    /// The value is cast to int and sent as the packet's request type, and SetLayer uses it to
    /// choose the effect layer.
    /// </summary>
    public enum eSecondPassRequre_Type
    {
        eReqLogin,
        eReqCharDelete
    }
    Label m_laTitle;
    Button m_btHelpSecondPass;

    //보안정보입력 세부
    DrawTexture m_dtinfoBG1;
    DrawTexture m_dtinfolock;
    DrawTexture m_dtinfolockBG;
    Label m_laInfo;
    Button m_btSetSecondPass;
    //2보안비밀번호 설정
    DrawTexture m_dtPassSetBG1;   
    DrawTexture m_dtPassSetlock;
    DrawTexture m_dtPassSetlockBG;
    DrawTexture m_dtPassSetBG2;
    Label m_laPassword;
    DrawTexture m_dtPasswordBG;
    Button m_btNumber;

    TextField m_tfPassWord;
    Label m_laInfo2;

    Button m_btPassWordReset;
    Button m_btConnect;
    Button m_btok2;
    Button m_btCancel;

    /// <summary>
    /// Holds the current eDLG_STATE as an int so OnClickSetSecondPass can forward it to the confirm
    /// dialog.
    /// </summary>
    int dlg_state;
    /// <summary>
    /// Set by every SetState call and read only when OnClickConnect builds the packet.
    /// </summary>
    eSecondPassRequre_Type m_secPassRequire_Type;

    public DLG_SencondPass_Set()
    {
    }

    public override void InitializeComponent()
    {
        EzForm form = this;
        NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll(eUIOsType.eConvert_UI, ref form, "DLG_SecondPass_set_mobile", G_ID.DLG_SecondPass_Set, false);
        this.Draggable = false;
        this.SetScreenCenter();
        this.ShowBlackBG();
    }

    public override void SetComponent()
    {
        this.m_laTitle = (Label)this.GetControl("Label_title");
        this.m_btHelpSecondPass = (Button)this.GetControl("Button_2pass");
        this.m_btHelpSecondPass.Click += new EZValueChangedDelegate(this.OnClickHelpSecondPass);
        this.m_dtinfoBG1 = (DrawTexture)this.GetControl("DrawTexture_bg2");
        this.m_dtinfolock = (DrawTexture)this.GetControl("DrawTexture_lock1");
        this.m_dtinfolockBG = (DrawTexture)this.GetControl("DrawTexture_line1");
        this.m_laInfo = (Label)this.GetControl("Label_help_font1");
        this.m_btSetSecondPass = (Button)this.GetControl("Button_password");
        this.m_btSetSecondPass.Click += new EZValueChangedDelegate(this.OnClickSetSecondPass);

        this.m_dtPassSetBG1 = (DrawTexture)this.GetControl("DrawTexture_bg3");
        this.m_dtPassSetBG2 = (DrawTexture)this.GetControl("DrawTexture_bg4");
        this.m_dtPassSetlock = (DrawTexture)this.GetControl("DrawTexture_lock2");
        this.m_dtPassSetlockBG = (DrawTexture)this.GetControl("DrawTexture_lock_bg");
        this.m_laInfo2 = (Label)this.GetControl("Label_help_font2");
        this.m_laPassword = (Label)this.GetControl("Label_2password");
        this.m_dtPasswordBG = (DrawTexture)this.GetControl("DrawTexture_2password_bg");
        this.m_btNumber = (Button)this.GetControl("Button_number");
        this.m_btNumber.Click += new EZValueChangedDelegate(this.InputNum);

        this.m_tfPassWord = (TextField)this.GetControl("TextField_2password");

        (this.m_tfPassWord as UITextField).maxLength= 4;
        this.m_tfPassWord.Password = true;
        // Destroying the field's collider leaves InputNumberDlg_OnApply as the way text reaches
        // it, through the number pad opened by m_btNumber.
        BoxCollider component = this.m_tfPassWord.GetComponent<BoxCollider>();
        if(component != null)
        {
            UnityEngine.Object.Destroy(component);
        }
        this.m_btPassWordReset = (Button)this.GetControl("Button_re_2password");
        // The reset button shares the set button's handler, so it also opens the confirm dialog
        // and closes this form.
        this.m_btPassWordReset.Click += new EZValueChangedDelegate(this.OnClickSetSecondPass);
        this.m_btConnect = (Button)this.GetControl("Button_ok");
        this.m_btConnect.Click += new EZValueChangedDelegate(this.OnClickConnect);

        this.m_btok2 = (Button)this.GetControl("Button_ok2");
        // The second OK button shares OnClickConnect, so both send the same check request.
        this.m_btok2.Click += new EZValueChangedDelegate(this.OnClickConnect);
        this.m_btCancel = (Button)this.GetControl("Button_re_2password2");
        this.m_btCancel.Click += new EZValueChangedDelegate(this.OnClickCansel);

        // SetState never changes the layer, so a caller that needs the eReqCharDelete layer has to
        // call SetLayer itself.
        this.SetLayer(eSecondPassRequre_Type.eReqLogin);
        this.InitControl();
    }

    /// <summary>
    /// Hides both panel groups and empties their texts so each SetState starts blank. m_laInfo and
    /// m_laInfo2 are emptied but not hidden, and m_btok2 and m_btCancel are not touched.
    /// </summary>
    void InitControl()
    {
        this.m_laTitle.Text = string.Empty;
        this.m_laInfo.Text = string.Empty;
        this.m_btSetSecondPass.Visible = false;
        this.m_dtinfoBG1.Visible = false;
        this.m_dtinfolock.Visible = false;
        this.m_dtinfolockBG.Visible = false;
        this.m_dtPassSetBG1.Visible = false;
        this.m_dtPassSetBG2.Visible = false;
        this.m_dtPassSetlock.Visible = false;
        this.m_dtPassSetlockBG.Visible = false;
        this.m_laInfo2.Text = string.Empty;
        this.m_laPassword.Text = string.Empty;
        this.m_dtPasswordBG.Visible = false;
        this.m_btNumber.Visible = false;
        this.m_tfPassWord.Text = string.Empty;
        this.m_btPassWordReset.Visible = false;
        this.m_btConnect.Visible = false;
    }
    /// <summary>
    /// For example, SetState(eDLG_STATE_SECONDPASS_CONFIRM, eReqCharDelete) stores 1 and the delete
    /// type, reveals the password group and shows the form. A state value other than 0 or 1 shows
    /// the form with every group still blank.
    /// </summary>
    public void SetState(eDLG_STATE _SecondPassState, eSecondPassRequre_Type _RequireType)
    {
        InitControl();
        this.dlg_state = (int)_SecondPassState;
        m_secPassRequire_Type = _RequireType;
        // Comparing with 0 is the same as checking for eDLG_STATE_SECONDPASS_SET.
        if (dlg_state== 0)
        {
            this.m_laTitle.Text = NrTSingleton<TableText>.Instance.GetText("Interface", "2239");
            this.m_btSetSecondPass.Visible = true;
            this.m_dtinfoBG1.Visible = true;
            this.m_dtinfolock.Visible = true;
            this.m_dtinfolockBG.Visible = true;
            this.m_laInfo.Visible = true;
            this.m_laInfo.Text = NrTSingleton<TableText>.Instance.GetText("Interface", "2416");

        }
        else if (dlg_state == (int)eDLG_STATE.eDLG_STATE_SECONDPASS_CONFIRM)
        {
            this.m_dtPassSetBG1.Visible = true;
            this.m_dtPassSetBG2.Visible = true;
            this.m_dtPassSetlock.Visible = true;
            this.m_dtPassSetlockBG.Visible = true;
            this.m_dtPasswordBG.Visible = true;
            this.m_btNumber.Visible = true;
            this.m_btPassWordReset.Visible = true;
            this.m_btConnect.Visible = true;
            this.m_laInfo2.Visible = true;
            this.m_laTitle.Text = NrTSingleton<TableText>.Instance.GetText("Interface", "2353");
            this.m_laPassword.Text = NrTSingleton<TableText>.Instance.GetText("Interface", "2222");
            this.m_laInfo2.Text = NrTSingleton<TableText>.Instance.GetText("Interface", "2417");
        }
        // Show runs in every branch, including a state that matched neither case.
        this.Show();
    }
    /// <summary>
    /// Always pairs the state with eReqLogin; ShowPassConfirm uses this overload.
    /// </summary>
    public void SetState(int state )
    {
         SetState((eDLG_STATE)state, eSecondPassRequre_Type.eReqLogin);
    }


    /// <summary>
    /// With an empty field it shows the error string for code 100 in a message box and returns
    /// before any packet is built. Otherwise it sends the request and leaves the form open.
    /// </summary>
    void OnClickConnect(IUIObject obj)
    {
        // 서버에 연결 요청한다.
        if (string.IsNullOrEmpty(m_tfPassWord.Text))
        {
            string str = NrTSingleton<NrCharacterManager>.Instance.CharAccountInfo.SecondPassErrorString(100);
            string caption = NrTSingleton<TableText>.Instance.GetText("Interface", "2238");
            MsgBoxUI.Create(caption, str);
            return;
        }
        WS_CHAR_SECONDPASS_CHECK_REQ packet = new WS_CHAR_SECONDPASS_CHECK_REQ();
        string hardWareCode = string.Empty;
        // The editor takes a hardware code from NrUtil, while device builds take the mobile device
        // id from the platform operator.
        if (TsPlatform.IsEditor)
        {
            hardWareCode = NrUtil.GetHardwareUniqueCode();
        }
        else if (!TsPlatform.IsEditor )
        {
            hardWareCode = TsPlatform.Operator.GetMobileDeviceId();

        }

        // Both strings are copied by ref into the packet's character fields.
        TKString.StringChar(hardWareCode, ref packet.m_szHardWareCode);
        TKString.StringChar(this.m_tfPassWord.Text, ref packet.szSecondCode);
        packet.i32SecPassRequireType = (int)m_secPassRequire_Type;
        PROTOCOL.SendPacket.GetInstance().SendObject((int)PROTOCOL.GAME.ID.ePACKET_ID.WS_CHAR_SECONDPASS_CHECK_REQ, packet);
        // 2차비밀번호 확인
    }

    void OnClickHelpSecondPass(IUIObject obj)
    {
        SetChildForm(G_ID.DLG_SecondPass_Help); // 2차비밀번호 정보
    }
    void OnClickSetSecondPass(IUIObject obj)
    {
        // The form is loaded before this one closes, and Close runs even when the load returns
        // null.
        DLG_SencondPass_Confirm wdCPass = (DLG_SencondPass_Confirm)NrTSingleton<FormsManager>.Instance.LoadForm(G_ID.DLG_SencondPass_Confirm);
        if (wdCPass != null)
        {
            wdCPass.SetState(this.dlg_state);
        }
        this.Close();
    }
    void OnClickCansel(IUIObject obj)
    {
        this.Close();
    }
    /// <summary>
    /// Opens the number pad as a child form with shuffled buttons. Apply copies its text into the
    /// masked field, and cancel leaves the field unchanged.
    /// </summary>
    void InputNum(IUIObject obj)
    {
        InputPassDlg inputDlg = SetChildForm(G_ID.DLG_INPUTPASS) as InputPassDlg;

        if (inputDlg != null)
        {
            inputDlg.SetCallback(InputNumberDlg_OnApply, null, InputNumberDlg_OnCancel, null);
            inputDlg.ButtonRandomArrange();
            inputDlg.SetTextMode(6, true);

        }
    }

    public void InputNumberDlg_OnApply(InputPassDlg dlg, object boject)
    {
        m_tfPassWord.Text = dlg.GetNumText();
    }
    public void InputNumberDlg_OnCancel(InputPassDlg dlg, object boject)
    {
    }
    /// <summary>
    /// Has a message-box callback signature, and switches this form to the confirm state with the
    /// login request type.
    /// </summary>
    public void ShowPassConfirm(MsgBoxUI a_cthis, object a_oObject)
    {
        this.SetState((int)eDLG_STATE.eDLG_STATE_SECONDPASS_CONFIRM);
    }

    /// <summary>
    /// Both types show the base layer. Login adds EFFECT_POPUP and character delete adds
    /// EFFECT_ALWAYS, and any other value shows nothing new.
    /// </summary>
    public void SetLayer( eSecondPassRequre_Type _LayerType)
    {
        switch( _LayerType)
        {
            case eSecondPassRequre_Type.eReqLogin:
                ShowLayer((int)UIDefine.LAYER_ID.BASE_LAYER,(int)UIDefine.LAYER_ID.EFFECT_POPUP);
                break;
            case eSecondPassRequre_Type.eReqCharDelete:
                ShowLayer((int)UIDefine.LAYER_ID.BASE_LAYER,(int)UIDefine.LAYER_ID.EFFECT_ALWAYS);
                break;
        }
    }

}
