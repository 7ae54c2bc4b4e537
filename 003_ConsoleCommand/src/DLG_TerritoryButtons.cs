/*
 * A mobile dialog holding two buttons whose click handlers are attached in SetComponent, which
 * also logs both captions. InitData then places the dialog at the top of the screen, inset from
 * the right edge.
 */
using UnityEngine;
using UnityForms;
using TsBundle;
using Protocol;
using Protocol.Plugin.Define;

public class DLG_TerritoryButtons : EzForm
{
    UnityForms.Button m_btnButton1;
    UnityForms.Button m_btnButton2;
    
	public override void InitializeComponent()
	{
		UIBaseFileManager.EUIBASE_FILE_LIST euiBaseFileList = UIBaseFileManager.EUIBASE_FILE_LIST.DLG_TerritoryButtons_mobile;
        G_ID gID = G_ID.TERRITORY_BUTTONS_DLG;
        EzForm ezForm = this as EzForm;

        string assetPath = "Main/DLG_TerritoryButtons_mobile";

        NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll(eUIOsType.MOBILE, ref ezForm, assetPath, gID, false);
    }

    public override void SetComponent()
    {
        m_btnButton1 = GetControl("Button_1") as UnityForms.Button;
        m_btnButton1.Click += OnClickButton1;

        m_btnButton2 = GetControl("Button_2") as UnityForms.Button;
        m_btnButton2.Click += OnClickButton2;

        TsLog.Log("---- m_btnButton1.Text = {0}", m_btnButton1.Text);
        TsLog.Log("---- m_btnButton2.Text = {0}", m_btnButton2.Text);
    }

    public override void InitData()
    {
        base.InitData();

        // The two insets add up to 32 + 56 = 88 units between the dialog's right side and the
        // screen edge.
        SetLocation(GUICamera.width - GetSize().x - 32f - 56f, 0);
    }

    void OnClickButton1(IUIObject obj)
    {

    }

    void OnClickButton2(IUIObject obj)
    {

    }
}
