/*
 * Shows the skip button form during a game drama, pinned near the bottom-right corner of the GUI
 * camera. Hovering raises the form to full opacity with a different text color. Clicking closes
 * the drama title and talk dialogs, disables the running non-game event triggers, and closes the
 * form.
 */
using UnityEngine;


public class UI_GameDramaSkip : UnityForms.EzForm
{
    const float MOUSE_OUT_ALPHA = 0.5f;
    private UnityForms.Button btnSkipDrama;
	
	private float CamearaWidth;

    public UI_GameDramaSkip() : base()
    {
    }

    public override void InitializeComponent()
    {
		UIBaseFileManager TempUIBaseFileManager = NrTSingleton<UIBaseFileManager>.Instance;
		UnityForms.EzForm TempEzForm = (UnityForms.EzForm)this;
		TopMost = true;
		TempUIBaseFileManager.LoadFileAll( eUIOsType._WINDOW, ref TempEzForm, "GameDrama/DLG_GameDramaSkip", (G_ID)G_ID.GAMEDRAMA_SKIP, true );
    }
	
	
	public override void SetComponent()
    {
        btnSkipDrama = GetControl("Button_Text") as UnityForms.Button;
        btnSkipDrama.SetButtonTextureKey("Win_T_Transparant");
        // Starts in the mouse-out look: half opacity and the mouse-out text color.
        OutMouse(null);
        btnSkipDrama.Click += new EZValueChangedDelegate(Event_SkipDrama);
        btnSkipDrama.AddMouseOverDelegate(OverMouse);
        btnSkipDrama.AddMouseOutDelegate(OutMouse);

        Draggable = false;
		
		 AlwaysUpdate = true;

		Show();
	}

    public void OverMouse(IUIObject a_oObject)
    {
        btnSkipDrama.ColorText = NrTSingleton<CTextParser>.Instance.GetTextColor("1108");
        _SetAlpha(1f);
    }

    public void OutMouse(IUIObject a_oObject)
    {
        btnSkipDrama.ColorText = NrTSingleton<CTextParser>.Instance.GetTextColor("1107");
        _SetAlpha(MOUSE_OUT_ALPHA);
    }

    private void _SetAlpha(float Alpha)
    {
        base.SetAlpha(Alpha);
    }
    
    public override void InitData()
    {
		base.InitData();
		Draggable = false;
		AlwaysUpdate = false;
        SetPosition();
    }

    //스킵 버튼 위치 설정
	private void SetPosition()
	{
		CamearaWidth = GUICamera.width;
		// Example: camera width 1280 and form width 200 give X = 1280 - 256 = 1024.
		float X = GUICamera.width - ( GetSize().x + 56f);  //56픽셀은 패러랙스 효과때문에 더함.
		float Y = GUICamera.height - (this.GetSize().y + 28); //28픽셀은 패러랙스 효과때문에 더함.
		SetLocation(X, Y);
	}

	public override void Update()
	{
		// CamearaWidth caches the width last used, so the form is only repositioned after the
		// screen width changes.
		if ( CamearaWidth != GUICamera.width )
			SetPosition();
	}
	
	protected override void BeforeOnGUI()
	{
		base.BeforeOnGUI();
	}

    //스킵 클릭
    private void Event_SkipDrama(IUIObject sender)
    {
        NrTSingleton<UnityForms.FormsManager>.Instance.CloseForm(G_ID.GAMEDRAMATITLE_DLG);
        NrTSingleton<UnityForms.FormsManager>.Instance.CloseForm(G_ID.GAMEDRAMATALK_DLG);
        EventTrigger[] Triggers = FindObjectsOfType(typeof(EventTrigger)) as EventTrigger[];
        foreach (EventTrigger Trigger in Triggers)
        {
            // Triggers in GAME mode are left running; only the other enabled triggers are stopped.
            if(Trigger != null && Trigger.m_Mode != EventTrigger._MODE.GAME && Trigger.enabled )
                Trigger.enabled = false;
        }
        Close();
    }
}
