/*
 * Shows a confirmation box built from the shared mobile message-box layout, centred over a
 * darkened background, with a fixed note and two buttons. SetComponent hides the scroll label and
 * the button, edit box, captcha and checkbox layers, leaving the note with OK and cancel. OK
 * closes the box and opens the store dialog on its cash tab, while cancel only closes it.
 */
using UnityEngine;
using UnityForms;

//------------------------------------------------------------------------
// <purpose>
//   정해진건에 대해 잔액 부족시 실행할 함수
// </summary>
//------------------------------------------------------------------------
public class Trade_Fail_MsgBox : EzForm
{
  Label m_Label_Note;
  ScrollLabel m_ScrollLabel_Note;

  Button m_Button_ok;
  Button m_Button_cancel;
  //---------------------------------------------------------------------------------------------------
  public override void InitializeComponent()
  {
    UIBaseFileManager uiBaseFileManager = NrTSingleton<UIBaseFileManager>.Instance;
    EzForm form = this;
    uiBaseFileManager.LoadFileAll(eUIOsType.MOBILE, ref form, "MsgBox/DLG_MsgBox_mobile", G_ID.MSG_BOX_MOBILE, false);
    
    SetScreenCenter();
    ShowBlackBG();
  }
  //---------------------------------------------------------------------------------------------------
  public override void SetComponent()
  {
    //----------------------------------------------------------
    m_Label_Note = GetControl("Label_Note") as Label;

    // OK Button
    m_Button_ok = GetControl("Button_ok") as Button;
    // Handlers are added with +=, so running SetComponent twice on one instance would attach each
    // handler twice.
    m_Button_ok.Click += new EZValueChangedDelegate(OnClick_OK);
    m_Button_ok.SetText(NrTSingleton<TableText>.Instance.GetTextByInterface("90"));

    m_Button_cancel = GetControl("Button_cancel") as Button;
    m_Button_cancel.Click += new EZValueChangedDelegate(OnClick_Cancel);
    m_Button_cancel.SetText(NrTSingleton<TableText>.Instance.GetTextByInterface("91"));

    m_Label_Note.SetText(NrTSingleton<TableText>.Instance.GetTextByInterface("754"));

    m_ScrollLabel_Note = GetControl("ScrollLabel_Note") as ScrollLabel;
    m_ScrollLabel_Note.Visible = false;

    // Hides the optional mode layers so they do not cover the note and the two buttons.
    this.SetShowLayer((int)MSG_BOX_LAYER.MODE_BUTTON, false);
    this.SetShowLayer((int)MSG_BOX_LAYER.MODE_EDITBOX, false);
    this.SetShowLayer((int)MSG_BOX_LAYER.MODE_CAPTCHA, false);
    this.SetShowLayer((int)MSG_BOX_LAYER.MODE_CHECKBOX, false);
  }
  //---------------------------------------------------------------------------------------------------
  //---------------------------------------------------------------------------------------------------
  void OnClick_OK(IUIObject obj)
  {
    // The box closes first, then the store opens. If the store dialog cannot be opened, nothing
    // more happens.
    Close();

    Store_Dlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<Store_Dlg>(G_ID.STORE_DLG, string.Empty);
    if (dlg != null)
    {
      dlg.Set_UserInfo(Store_Dlg.TB_INDEX.CASHINDEX);
    }
  }
  //---------------------------------------------------------------------------------------------------
  void OnClick_Cancel(IUIObject obj)
  {
    Close();
  }
  //---------------------------------------------------------------------------------------------------
}
