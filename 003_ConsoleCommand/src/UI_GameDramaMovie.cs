/*
 * A top-most full-screen form that frames a movie texture with backgrounds, a subtitle, speaker
 * name and role labels, and a skip button. SetComponent looks up the controls by name, blanks the
 * texts, dims the skip button and hooks up its events. SetPosition centres a movie panel of at
 * most 960x540 and places every other control relative to it. Update runs SetPosition again when
 * the GUI camera width changes. SetName picks the visible layer from whether a role text is given.
 */
using UnityEngine;
using UnityForms;

public class UI_GameDramaMovie : EzForm
{	
	/// <summary>
	/// Bit values 1 and 2 given to ShowLayer; SetComponent starts with layer 0.
	/// </summary>
	enum _Layer : int
	{
		NOEXPLAIN	= 0x00000001,
		EXPLAIN		= 0x00000001 << 1,
    }

    /// <summary>
    /// Alpha of the skip background while the pointer is not over the button.
    /// </summary>
    const float MOUSE_OUT_ALPHA = 0.5f;

    private Label lblTalkExplain;
    private Label lblTalkName_layer1;
    private Label lblTalkName_layer2;

    private DrawTexture NameBG;
    private Label lblTalk;
    private DrawTexture TalkBG;
    private DrawTexture BG1;
    private DrawTexture BG2;
    private DrawTexture MoviePanel;
    private DrawTexture MoviePanelBG;

    private DrawTexture SkipBG;
    private Button Skip;
    private Label lblSkip;
    private DrawTexture SkipArrow;

    //에디터에서 지정하는 기본 해상도
	private readonly float _MovieWidth = 960f;
	private readonly float _MovieHeight = 540f;
	/// <summary>
	/// GUI camera width at the last SetPosition; Update compares against it.
	/// </summary>
	float CamearaWidth;

	public override void InitializeComponent()
    {
        EzForm form = this;
        TopMost = true;
        NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll(eUIOsType.e720p_UHD, ref form, "GameDrama/DLG_GameDramaMovie", G_ID.DLG_MOVIE, true);        
    }

    public override void SetComponent()
    {
        BG1 = GetControl("DrawTexture_BG1") as DrawTexture;
        BG2 = GetControl("DrawTexture_BG2") as DrawTexture;
        MoviePanel = GetControl("DrawTexture_DramaSize") as DrawTexture;
        MoviePanelBG = GetControl("DrawTexture_BG3") as DrawTexture;

        lblTalk = GetControl("Label_subtitle") as Label;
        TalkBG = GetControl("DrawTexture_SubtitleBG") as DrawTexture;

        lblTalkExplain = GetControl("Label_CharacterJob") as Label;

        lblTalkName_layer1 = GetControl("Label_CharacterName1") as Label;
        lblTalkName_layer2 = GetControl("Label_CharacterName2") as Label;

        NameBG = GetControl("DrawTexture_NameBG") as DrawTexture;

        SkipBG = GetControl("DrawTexture_DramaPAssBG") as DrawTexture;

        Skip = GetControl("Button_DramaPass") as Button;
        lblSkip = GetControl("Label_DramaPass") as Label;
        SkipArrow = GetControl("DrawTexture_DramaPassArrow") as DrawTexture;

		if( lblTalk != null )
		{
			lblTalk.SetText( string.Empty );
		} // if()

		SetName( string.Empty, string.Empty );
        // Starts the skip button in its dimmed state; the argument is not read.
        OutMouse(null);

        Skip.Click += Event_SkipDrama;
        Skip.AddMouseOverDelegate( OverMouse );
        Skip.AddMouseOutDelegate( OutMouse );

		Draggable = false;

		// InitData sets this back to false.
		AlwaysUpdate = true;

        Show();
		ShowLayer( 0 );
    }

    public void OverMouse(IUIObject a_oObject)
    {
        // Switches the skip label to a second text colour from CTextParser and shows its
        // background at full alpha.
        lblSkip.ColorText = NrTSingleton<CTextParser>.Instance.GetTextColor("1108");
        _SetAlpha(1f);
    }

    public void OutMouse(IUIObject a_oObject)
    {
        lblSkip.ColorText = NrTSingleton<CTextParser>.Instance.GetTextColor("1107");
        _SetAlpha(MOUSE_OUT_ALPHA);
    }

    private void _SetAlpha(float Alpha)
    {
        SkipBG.SetAlpha(Alpha);
    }

    public override void InitData()
    {
        base.InitData();

        Draggable = false;
		AlwaysUpdate = false;

        SetPosition();       
    }

    private void SetPosition()
    {
        // The panel is capped at the base size: a 1280x720 screen gives 960x540, while an 800x480
        // screen keeps 800x480.
        float movieWidth		= (GUICamera.width > _MovieWidth) ? _MovieWidth : GUICamera.width;
        float movieHeight		= (GUICamera.height > _MovieHeight) ? _MovieHeight : GUICamera.height;

        SetSize(GUICamera.width, GUICamera.height);
        // Both backgrounds are 770 wider and 522 taller than the screen, and BG2 is placed where
        // BG1 is.
        BG1.SetSize(GUICamera.width + 770f, GUICamera.height + 522f);
        BG2.SetSize(GUICamera.width + 770f, GUICamera.height + 522f);

        BG2.SetLocation(BG1.GetLocation().x, BG1.GetLocationY());

		int halfOfScreenWidth	= (int)(GUICamera.width / 2);

		// At 1280x720, the half width is 640, so the panel sits at x 640-480 = 160 and y 360-270 =
		// 90.
		int moviePanelX         = halfOfScreenWidth - (int)(movieWidth / 2);
		int moviePanelY			= (int)((GUICamera.height / 2) - (movieHeight / 2));

        MoviePanel.SetLocation( moviePanelX, moviePanelY ); 
		MoviePanel.SetSize( movieWidth, movieHeight );

        MoviePanelBG.SetLocation( moviePanelX, moviePanelY );
        MoviePanelBG.SetSize( movieWidth, movieHeight );


        // The subtitle background is as wide as the panel and sits along its bottom edge: with the
        // example above and a height h, its y is 630-h.
        TalkBG.SetLocation( moviePanelX, moviePanelY + movieHeight - TalkBG.GetSize().y ); 
		TalkBG.SetSize( movieWidth, TalkBG.GetSize().y );

		// The name, role and subtitle labels and NameBG are each centred on the screen by their
		// own width. They are placed vertically by fixed offsets from the top of the subtitle
		// background.
		int subtitlePosX = halfOfScreenWidth - (int)(lblTalk.GetSize().x / 2);

        lblTalk.SetLocation(subtitlePosX, TalkBG.GetLocationY() + 28);

		int personalNamePosX	 = halfOfScreenWidth - (int)(lblTalkName_layer1.GetSize().x / 2);

        lblTalkName_layer1.SetLocation(personalNamePosX, TalkBG.GetLocationY() - 11);

		int personalName2PosX	 = halfOfScreenWidth - (int)(lblTalkName_layer2.GetSize().x / 2);

        lblTalkName_layer2.SetLocation(personalName2PosX, TalkBG.GetLocationY() - 21);

		int specialStringExPosX	 = halfOfScreenWidth - (int)(lblTalkExplain.GetSize().x / 2);

        lblTalkExplain.SetLocation(specialStringExPosX, TalkBG.GetLocationY() - 3);

		int nameBgPosX			= halfOfScreenWidth - (int)(NameBG.GetSize().x / 2);

        NameBG.SetLocation(nameBgPosX, TalkBG.GetLocationY() - 44);
        // The skip background is anchored 129 left of the panel's right edge and 33 above its
        // bottom; the label, button and arrow are offset from it.
        SkipBG.SetLocation            (MoviePanel.GetLocation().x + MoviePanel.GetSize().x - 129, MoviePanel.GetLocationY() + MoviePanel.GetSize().y - 33);
        lblSkip.SetLocation           (SkipBG.GetLocation().x + 13, SkipBG.GetLocationY() + 1);
        Skip.SetLocation              (SkipBG.GetLocation().x, SkipBG.GetLocationY());
        SkipArrow.SetLocation         (SkipBG.GetLocation().x + 7, SkipBG.GetLocationY() + 7);

		CamearaWidth = GUICamera.width;
    }

    public override void Update()
    {        
        // Only a change in width triggers a new layout.
        if(CamearaWidth != GUICamera.width)
        {
            SetPosition();
            
        }
    }

    protected override void BeforeOnGUI()
    {
        base.BeforeOnGUI();
    }

    public void SetTexture(Texture texture)
    {
        if (MoviePanel != null)
        {
            MoviePanel.SetTexture(texture);
        }
    }

    private void Event_SkipDrama(IUIObject sender)
    {
        // Stops the first MoviePlay found; if there is none, nothing happens.
        MoviePlay play = FindObjectOfType( typeof(MoviePlay) ) as MoviePlay;
        if (play != null)
        {
            play.Stop();
        }
    }

    /// <summary>
    /// The same name goes into both name labels. NameBG is hidden only when both name and role are
    /// empty, and the NOEXPLAIN layer is shown whenever the role is empty.
    /// </summary>
    public void SetName(string name, string explain)
    {
		if( lblTalkName_layer1 != null )
		{
			lblTalkName_layer1.SetText( name );
		} // if()
		if( lblTalkName_layer2 != null )
		{
			lblTalkName_layer2.SetText( name );
		} // if()
		if( lblTalkExplain != null )
		{
			lblTalkExplain.SetText( explain );
		} // if()

		if( (string.IsNullOrEmpty( name ) == true) && (string.IsNullOrEmpty( explain ) == true) )
		{
			NameBG.Visible = false;
		} // if()
		else
		{
			NameBG.Visible = true;
		} // if()
		if( string.IsNullOrEmpty( explain) == true )
		{
			ShowLayer( (int)_Layer.NOEXPLAIN );
		} // if()
		else
		{
			ShowLayer( (int)_Layer.EXPLAIN );
		} // if()
    }

    public void SetTalk(string talk)
    {
        lblTalk.SetText(talk);
    }

    public string GetCurrentTalk()
    {
        return lblTalk.GetText();
    }
}
