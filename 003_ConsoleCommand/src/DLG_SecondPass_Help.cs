/*
 * Shows a centred, non-draggable help form over a dark backdrop, and its single OK button closes
 * it.
 */
using UnityForms;

public class DLG_SecondPass_Help : EzForm
{
    Button m_btOK;

    public DLG_SecondPass_Help()
    {
    }

    public override void InitializeComponent()
    {
        EzForm form = this;
        NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll(eUIOsType.eConvert_UI, ref form, "DLG_SecondPass_help_mobile", G_ID.DLG_SecondPass_Help, false);
        this.Draggable = false;
        this.SetScreenCenter();
        this.ShowBlackBG();
    }

    public override void SetComponent()
    {
        this.m_btOK = (Button)this.GetControl("Button_ok");
        this.m_btOK.Click += new EZValueChangedDelegate(this.OnClickOK);
    }

    private void OnClickOK(IUIObject obj)
    {
        this.Close();
    }
}
