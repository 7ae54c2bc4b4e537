/*
 * Gathers consent to three terms. Each toggle mirrors its value into one slot of _checks, and
 * every change recomputes whether OK is enabled. Three view buttons open URLs, taken from
 * pre-patch text entries, in a web view. Cancel clears the consent flag, logs out and returns to
 * the login stage. OK sets the flag, sends the consent with the account serial and then passes the
 * stored SSO key and serial to the login acknowledgement handler. OnInitComponent must run before
 * OnEnter, because UpdateUI reads _checks and _okBtn.
 */
using ValtaNix.AuthManager;
using System;
using UnityForms;
using UnityEngine;

public class DLG_Service_Agreement : Form
{
    /// <summary>
    /// One flag per checkbox, in the same order as _check1 to _check3. The array starts as all
    /// false.
    /// </summary>
    private bool[] _checks;

    UILabel LB_CheckBox_ProviTITLE;
    UILabel Label_ProvisionLavel1;
    UILabel Label_ProvisionLavel2;
    UILabel Label_ProvisionLavel3;
    UITextButton _okBtn;
    UITextButton _cancleBtn;

    UITextButton _useTermsBtn;
    UITextButton _privacyBtn;
    UITextButton _opplicyBtn;

    UIToggle _check1;
    UIToggle _check2;
    UIToggle _check3;

    /// <summary>
    /// Fetches every control by its bind name, sets its text from TableTextBeforePatch and wires
    /// its handler. No toggle state is read here, so OK stays disabled until UpdateUI sees three
    /// ticks.
    /// </summary>
    public override void OnInitComponent()
    {
        // Recreated on each init, so ticks from an earlier session do not carry over.
        _checks = new bool[3] { false, false, false };

        {
            LB_CheckBox_ProviTITLE = this.dataBindContext.Get<UILabel>("LB_CheckBox_ProviTITLE");
            LB_CheckBox_ProviTITLE.text = NrTSingleton<TableTextBeforePatch>.Instance.GetText("3046");
        }

        {
            Label_ProvisionLavel1 = this.dataBindContext.Get<UILabel>("Label_ProvisionLavel1");
            Label_ProvisionLavel1.text = NrTSingleton<TableTextBeforePatch>.Instance.GetText("3047");

        }

        {
            Label_ProvisionLavel2 = this.dataBindContext.Get<UILabel>("Label_ProvisionLavel2");
            Label_ProvisionLavel2.text = NrTSingleton<TableTextBeforePatch>.Instance.GetText("3048");
            
        }

        {
            Label_ProvisionLavel3 = this.dataBindContext.Get<UILabel>("Label_ProvisionLavel3");
            Label_ProvisionLavel3.text = NrTSingleton<TableTextBeforePatch>.Instance.GetText("3049");
        }

        {
            this._okBtn = this.dataBindContext.Get<UITextButton>("BTN_OK");
            this._okBtn.GetComponentInChildren<UILabel>().text = NrTSingleton<TableTextBeforePatch>.Instance.GetText("3051");
            this._okBtn.Click = OnClickOk;
            // Disabled from the start so consent cannot be confirmed before any toggle has
            // changed.
            this._okBtn.isEnabled = false;
        }

        {
            this._cancleBtn = this.dataBindContext.Get<UITextButton>("BTN_NO");
            this._cancleBtn.GetComponentInChildren<UILabel>().text = NrTSingleton<TableTextBeforePatch>.Instance.GetText("3050");
            this._cancleBtn.Click = OnClickCancle;
        }
        {
            this._useTermsBtn = this.dataBindContext.Get<UITextButton>("Button_ViewButton1");
            // All three view buttons use the same label entry and differ only in the URL entry
            // their handlers read.
            this._useTermsBtn.GetComponentInChildren<UILabel>().text = NrTSingleton<TableTextBeforePatch>.Instance.GetText("3052");
            this._useTermsBtn.Click = OnClickUseTerms;
        }
        {
            this._privacyBtn = this.dataBindContext.Get<UITextButton>("Button_ViewButton2");
            this._privacyBtn.GetComponentInChildren<UILabel>().text = NrTSingleton<TableTextBeforePatch>.Instance.GetText("3052");
            this._privacyBtn.Click = OnClickPrivacy;
        }
        {
            this._opplicyBtn = this.dataBindContext.Get<UITextButton>("Button_ViewButton3");
            this._opplicyBtn.GetComponentInChildren<UILabel>().text = NrTSingleton<TableTextBeforePatch>.Instance.GetText("3052");
            this._opplicyBtn.Click = OnClickOpplicy;
        }

        {
            this._check1 = this.dataBindContext.Get<UIToggle>("CheckBox_ProviCheckBox1");
            // Each onChange delegate writes only its own slot and then reruns UpdateUI.
            this._check1.onChange.Add(new EventDelegate(OnCheckUseTerms));
        }
        {
            this._check2 = this.dataBindContext.Get<UIToggle>("CheckBox_CheckBox_ProviCheckBox2");
            this._check2.onChange.Add(new EventDelegate(OnCheckPrivacy));
        }
        {
            this._check3 = this.dataBindContext.Get<UIToggle>("CheckBox_CheckBox_ProviCheckBox3");
            this._check3.onChange.Add(new EventDelegate(OnCheckOpplicy));
        }
    }

    /// <summary>
    /// Recomputes OK from the saved flags each time the form is entered.
    /// </summary>
    public override void OnEnter()
    {      
        UpdateUI();
    }

    /// <summary>
    /// OK is enabled only when every entry in _checks is true. For example, {true,true,true}
    /// enables it, while {true,false,false} disables it.
    /// </summary>
    void UpdateUI()
    {
        bool accept = true;
        // Stops at the first false slot, so {false,true,true} is decided on index 0.
        for(int i=0; i<_checks.Length; ++i)
        {
            if(!_checks[i])
            {
                accept = false;
                break;
            }
        }

        if(accept)
        {
            _okBtn.isEnabled = true;
        }
        else
        {
            _okBtn.isEnabled = false;
        }
    }

    /// <summary>
    /// For example, ticking the first two and clearing the third gives {true,true,false}, so OK is
    /// disabled.
    /// </summary>
    void OnCheckUseTerms()
    {
        _checks[0] = _check1.value;
        UpdateUI();
    }
    void OnCheckPrivacy()
    {
        _checks[1] = _check2.value;
        UpdateUI();
    }
    void OnCheckOpplicy()
    {
        _checks[2] = _check3.value;
        UpdateUI();
    }

    /// <summary>
    /// Reads the URL text, removes every space and opens the result in the web view. For example,
    /// "a b" becomes "ab".
    /// </summary>
    void OnClickUseTerms(UITextButton obj)
    {
        string url = string.Format(NrTSingleton<TableTextBeforePatch>.Instance.GetText("3071"));
        url = url.Replace(" ", string.Empty);
        NrWebViewManager.I.OpenURL(url, true, true);
    }
    void OnClickPrivacy(UITextButton obj)
    {
        string url = string.Format(NrTSingleton<TableTextBeforePatch>.Instance.GetText("3072"));
        url = url.Replace(" ", string.Empty);
        NrWebViewManager.I.OpenURL(url, true, true);
    }
    void OnClickOpplicy(UITextButton obj)
    {
        string url = string.Format(NrTSingleton<TableTextBeforePatch>.Instance.GetText("3073"));
        url = url.Replace(" ", string.Empty);
        NrWebViewManager.I.OpenURL(url, true, true);
    }

    /// <summary>
    /// Order matters here: the flag is cleared and the form closed before logout and the move to
    /// the LOGIN stage.
    /// </summary>
    void OnClickCancle(UITextButton obj)
    {
        AMHandler.IsTermsConsent = false;
        Close();

        YUI.Instance.Logout();
        GameMessage.Private.FacadeHandler.MoveStage(Teldetec.Framework.Stage.Scene.Type.LOGIN);
    }
    /// <summary>
    /// The consent is sent with the account serial before the form closes and the login
    /// acknowledgement is replayed.
    /// </summary>
    void OnClickOk(UITextButton obj)
    {
        AMHandler.IsTermsConsent = true;
        Connector.Instance.User_Terms_Consent_Set(NrTSingleton<NrCharacterManager>.Instance.CharAccountInfo.m_i64SN);
        Close();

        // The array holds the SSO key first and the account serial second.
        GameMessage.MsgHandler.Handle("Rcv_LOGIN_USER_ACK", new object[]
            {
                NrTSingleton<NrCharacterManager>.Instance.CharAccountInfo.m_strSSOKey
                , NrTSingleton<NrCharacterManager>.Instance.CharAccountInfo.m_i64SN
            });
    }
}
