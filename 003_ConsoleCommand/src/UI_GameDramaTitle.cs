/*
 * Shows the drama title centred on the GUI camera on screen layer _SCREENSCREEN3000, recentring it
 * whenever the camera width changes.
 */
using UnityEngine;

public class UI_GameDramaTitle : UnityForms.EzForm
{
    UnityForms.Label lblTitle;

    private float CamearaWidth;

    public UI_GameDramaTitle() : base()
    {
    }

    public override void InitializeComponent()
    {
		UIBaseFileManager TempUIBaseFileManager = NrTSingleton<UIBaseFileManager>.Instance;
		UnityForms.EzForm TempEzForm = (UnityForms.EzForm)this;
		TopMost = true;
		TempUIBaseFileManager.LoadFileAll( eUIOsType._WINDOW, ref TempEzForm, "GameDrama/DLG_GameDramaTitle", (G_ID)G_ID.GAMEDRAMATITLE_DLG, true );
    }

    public override void SetComponent()
    {
        lblTitle = GetControl("Drama_Title") as UnityForms.Label;

        SetPosition();

        Show();
    }

    private void SetPosition()
    {
        CamearaWidth = GUICamera.width;

        // Example: a 1280 by 720 camera and a 400 by 100 form give X = 440 and Y = 310.
        float X = (GUICamera.width - GetSize().x)/2f;
	    float Y = (GUICamera.height - GetSize().y)/2f;
	    SetLocation(X, Y, G_UI_LAYER._SCREENSCREEN3000);		
    }

	public override void InitData()
	{
		base.InitData();
		Draggable = false;
		AlwaysUpdate = true;
	}

    protected override void BeforeOnGUI()
    {
        base.BeforeOnGUI();
    }

    public void SetTitle(string title)
    {
        if(null != lblTitle)
            lblTitle.SetText(title);
    }

    public string GetCurrentTitle()
    {
        // Returns null when the title label was not found in the layout.
        if(null != lblTitle)
            return lblTitle.text;

        return null;
    }

    public override void Update()
    {
        if (CamearaWidth != GUICamera.width)
            SetPosition();
    }
}
