/*
 * Dialog that shows the speaker's name, an optional description and the spoken line at the bottom
 * of the screen during a game drama. SetPosition stretches the form and its background to the GUI
 * camera width, docks it to the bottom edge and centres each label horizontally. Update reruns
 * SetPosition whenever the camera width changes, and SetName chooses the layer by whether a
 * description is given.
 */
using UnityEngine;

public class UI_GameDramaTalk : UnityForms.EzForm
{
    /// <summary>
    /// Layer numbers for ShowLayer: 1 when there is no description, 2 when there is one.
    /// </summary>
    private enum _Layer
    {
        NOEXPLAIN = 1,
        EXPLAIN = 2,
    }

    private UnityForms.Label lblTalkExplain;
    private UnityForms.Label lblTalkName_layer1;
    private UnityForms.Label lblTalkName_layer2;
    private UnityForms.Label lblTalk;
    private UnityForms.Box boxBG;

    private float CamearaWidth;

    public UI_GameDramaTalk() : base()
    {

    }

    public override void InitializeComponent()
    {
        UIBaseFileManager TempUIBaseFileManager = NrTSingleton<UIBaseFileManager>.Instance;
		UnityForms.EzForm TempEzForm = (UnityForms.EzForm)this;
		TopMost = true;
		TempUIBaseFileManager.LoadFileAll( eUIOsType._WINDOW, ref TempEzForm, "GameDrama/DLG_GameDramaTalk", (G_ID)G_ID.GAMEDRAMATALK_DLG, true );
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

        Show();
    }

    public override void InitData()
    {
        base.InitData();

        Draggable = false;
        AlwaysUpdate = true;
        SetPosition();
    }

    private void SetPosition()
    {
        CamearaWidth = GUICamera.width;

        // The width follows the camera while the height stays as laid out.
        SetSize(GUICamera.width, GetSize().y);

        float X = GetLocation().x;
		// Y puts the form's bottom edge on the screen's bottom edge.
		float Y = GUICamera.height - this.GetSize().y;
		SetLocation(X, Y);

        boxBG.SetSize(GUICamera.width, boxBG.GetSize().y);

        // Example: form width 1280 and a 300-wide label give X = 490.
        X = (GetSize().x - lblTalkName_layer1.GetSize().x) / 2f;
        lblTalkName_layer1.SetLocation(X, lblTalkName_layer1.GetLocationY());

        X = (GetSize().x - lblTalkName_layer2.GetSize().x) / 2f;
        lblTalkName_layer2.SetLocation(X, lblTalkName_layer2.GetLocationY());

        X = (GetSize().x - lblTalkExplain.GetSize().x) / 2f;
        lblTalkExplain.SetLocation(X, lblTalkExplain.GetLocationY());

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

    public void SetName(string name, string explain)
    {
        // The name goes into both name labels; the layer chosen below decides which one shows.
        if (lblTalkName_layer1 != null)
            lblTalkName_layer1.SetText(name);

        if (lblTalkName_layer2 != null)
            lblTalkName_layer2.SetText(name);

        if (lblTalkExplain != null)
            lblTalkExplain.SetText(explain);

        if (string.IsNullOrEmpty(explain))
            ShowLayer((int)_Layer.NOEXPLAIN);
        else
            ShowLayer((int)_Layer.EXPLAIN);
    }

    public void SetTalk(string talk)
    {
        lblTalk.SetText(talk);
    }

    public string GetCurrentTalk()
    {
        return lblTalk.GetText();
    }

    public void ShowBG(bool show)
    {
        // Hide takes the opposite of show, so true shows the background.
        boxBG.Hide(!show);
    }
}
