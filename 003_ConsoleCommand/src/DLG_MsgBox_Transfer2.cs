/*
 * Shows a one-button message box; OK forwards the account's SSO key and serial number as a login
 * acknowledgement, then closes it.
 */
using ICSharpCode.SharpZipLib.Zip;
using PROTOCOL;
using UnityEngine;
using UnityForms;

public class DLG_MsgBox_Transfer2 : EzForm
{
    private Button m_BTN_OK;

    /// <summary>
    /// Loads the mobile layout as a fixed, centred, top-most message box.
    /// </summary>
    public override void InitializeComponent()
	{
		UIBaseFileManager instance = NrTSingleton<UIBaseFileManager>.Instance;
		EzForm form = this;
		base.TopMost = true;
		instance.LoadFileAll(eUIOsType.MOBILE, ref form, "MsgBox/DLG_MsgBox_Transfer2_mobile", G_ID.DLG_MSGBOX_TRANSFER_2, true);
		base.SetLocation(0f, 0f, G_UI_LAYER.MSGBOX);
		base.Draggable = false;
		this.SetScreenCenter();
	}

	public override void SetComponent()
	{
		this.m_BTN_OK = (base.GetControl("BTN_OK") as Button);
		this.m_BTN_OK.Click = new EZValueChangedDelegate(this.OnClickBTN_OK);
	}

	private void OnClickBTN_OK(IUIObject obj)
	{
		GameMessage.MsgHandler.Handle("Rcv_LOGIN_USER_ACK", new object[]
		{
			NrTSingleton<NrCharacterManager>.Instance.CharAccountInfo.m_strSSOKey,
			NrTSingleton<NrCharacterManager>.Instance.CharAccountInfo.m_i64SN
		});
		this.Close();
	}
}
