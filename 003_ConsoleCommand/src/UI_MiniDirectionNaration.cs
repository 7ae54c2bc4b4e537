/*
 * Narration panel for mini directions: a bottom-docked, screen-wide form with a background box,
 * name labels and a text label, loaded with the platform's layout. SetComponent clears every label
 * and opens layer 1. SetPosition moves the form to screen layer _SCREENSCREEN3100, then sizes and
 * centres it the same way as the drama talk dialog, and Update reruns it when the camera width
 * changes. SetText, GetCurrentTalk and ShowBG work on the text label and background box directly.
 */
using UnityEngine;

public class UI_MiniDirectionNaration : UnityForms.EzForm, IUIData
{
    /// <summary>
    /// Layer numbers passed to ShowLayer; the panel opens on its first layer.
    /// </summary>
    private enum _LAYER
    {
        TYPE_1 = 1,
    }

    UnityForms.Label lblTalkExplain;
    UnityForms.Label lblTalkName_layer1;
    UnityForms.Label lblTalkName_layer2;
    UnityForms.Label lblTalk;
    UnityForms.Box boxBG;

    private float CamearaWidth;

    public UI_MiniDirectionNaration() : base()
    {

    }

    public override void InitializeComponent()
    {
        UIBaseFileManager TempUIBaseFileManager = NrTSingleton<UIBaseFileManager>.Instance;
		UnityForms.EzForm TempEzForm = (UnityForms.EzForm)this;
		TopMost = true;
        if ( !TempUIBaseFileManager.LoadFileAllPlatform ( ref TempEzForm, "MiniDirection/DLG_MiniDirectionNaration", (G_ID)G_ID.MINIDIRECTION_NARATION, true ) )
            Close();
    }

    public override void SetComponent()
    {
        boxBG = GetControl("Talk_BG") as UnityForms.Box;
        lblTalkName_layer1 = GetControl("Talk_Name1") as UnityForms.Label;
        lblTalkName_layer2 = GetControl("Talk_Name2") as UnityForms.Label;
        lblTalkExplain = GetControl("Talk_Name3") as UnityForms.Label;

        lblTalk = GetControl("Talk_Label") as UnityForms.Label;

        if (lblTalkName_layer1 != null)
            lblTalkName_layer1.SetText(string.Empty);

        if (lblTalkName_layer2 != null)
            lblTalkName_layer2.SetText(string.Empty);

        if (lblTalkExplain != null)
            lblTalkExplain.SetText(string.Empty);

        if (lblTalk != null)
            lblTalk.SetText(string.Empty);
        
        ShowLayer((int)_LAYER.TYPE_1);
        Show();
    }

    public override void InitData()
    {
        base.InitData();

        AlwaysUpdate = true;
        SetPosition();
    }

    private void SetPosition()
    {
        CamearaWidth = GUICamera.width;

        //화면 위로 3개의 그림이 가려져서 다시 출력되지 않도록 보정함
        float Y = GUICamera.height;
        // This call keeps the current position and only assigns the screen layer; the SetLocation
        // below sets the real position.
        SetLocation(GetLocation().x, GetLocationY(), G_UI_LAYER._SCREENSCREEN3100); 

        SetSize(GUICamera.width, GetSize().y);

        float X = GetLocation().x;
        // Example: camera height 720 and a 160-high form put the form at Y = 560.
        Y = GUICamera.height - this.GetSize().y;
        SetLocation(X, Y);

        boxBG.SetSize(GUICamera.width, boxBG.GetSize().y);

        X = (GetSize().x - lblTalkName_layer1.GetSize().x) / 2f;
        lblTalkName_layer1.SetLocation(X, lblTalkName_layer1.GetLocationY());

        X = (GetSize().x - lblTalkName_layer2.GetSize().x) / 2f;
        lblTalkName_layer2.SetLocation(X, lblTalkName_layer2.GetLocationY());

        X = (GetSize().x - lblTalkExplain.GetSize().x) / 2f;
        lblTalkExplain.SetLocation(X, lblTalkExplain.GetLocationY());

        // The text label is centred using its width property, the name labels using GetSize.
        X = (GetSize().x - lblTalk.width) / 2f;
        lblTalk.SetLocation(X, lblTalk.GetLocationY());
    }

    public override void Update()
    {
        if ( CamearaWidth != GUICamera.width )
            SetPosition();
    }

    protected override void BeforeOnGUI()
    {
        base.BeforeOnGUI();
    }

    public void SetText(string text)
    {
        lblTalk.SetText(text);
    }

    public void SetTexture( UIBaseInfoLoder Image )
    {
    }

    public string GetCurrentTalk()
    {
        return lblTalk.GetText();
    }

    public void ShowBG(bool show)
    {
        boxBG.Hide(!show);
    }
}
