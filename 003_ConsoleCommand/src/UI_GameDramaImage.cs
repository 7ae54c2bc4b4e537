/*
 * A full-screen form that shows one texture through fade-in, hold and fade-out phases, then closes
 * itself. SetImage stores the placement and timing and starts FADEIN. Each Update sets the image's
 * position, fitted or stretched, then calls the current Draw delegate. When that delegate returns
 * false, Update moves to the next phase and restarts the phase clock. Fitted placement is computed
 * in a 1680x945 base frame and scaled to the GameDramaGUICamera view.
 */
using UnityEngine;
using UnityForms;

public class UI_GameDramaImage : EzForm
{
	/// <summary>
	/// Base frame size; layout offsets are in these units before being scaled by the camera view.
	/// </summary>
	private const float BASIC_REOLUTION_WIDTH = 1680f;
	private const float BASIC_REOLUTION_HEIGHT = 945f;

    public enum Layout_Width
    {
        LEFT,
        CENTER,
        RIGHT
    }

    public enum Layout_Height
    {
        TOP,
        CENTER,
        BOTTOM
    }

    public EventTriggerItem_Behavior m_ActionItem = null;

    private Texture _Image;
    private float _X;
    private float _Y;
    private float _FadeInTime;
    private float _PaintTime;
    private float _FadeOutTime;
    private bool _Stretch;
    private DrawState _DrawState;
    /// <summary>
    /// The current phase step; it returns true while the phase goes on and false when it is over.
    /// </summary>
    private Draw CurrentDraw = null;
    /// <summary>
    /// Built at the start of each fade and cleared at its end, so the next fade builds its own
    /// curve from the new start time.
    /// </summary>
    private AnimationCurve _Alphalinear;

    public enum DrawState
    {
        FADEIN,
        PAINT,
        FADEOUT,
    }

    private delegate bool Draw();

    private float _ImageAlpha = 0f;
    private float _StartDrawTime;
    public Layout_Width _WidthLayout = Layout_Width.CENTER;
    public Layout_Height _HeightLayout = Layout_Height.CENTER;

    DrawTexture _dtImage = null;

    public override void InitializeComponent()
    {
        EzForm form = this;
        NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll(eUIOsType.e720p_UHD, ref form, "GameDrama/DLG_GameDramaImage", G_ID.DLG_IMAGE, true);
    }

    public override void SetComponent()
    {
        _dtImage = GetControl("DrawTexture_Image") as DrawTexture;

        Draggable = false;
        Show();
    }

    public override void InitData()
    {
        base.InitData();

        SetLocation(0f, 0f);
        // The form covers the whole GUI camera area.
        SetSize(GUICamera.width, GUICamera.height);
		this.Draggable = false;
    }

    /// <summary>
    /// The texture's width and height are read here and again in SetFitPosition every frame, so
    /// Image must not be null. The phase clock starts at this call.
    /// </summary>
    public void SetImage(Texture Image, float X, float Y, Layout_Width WidthLayout, Layout_Height HeightLayout, float PaintTime, float FadeInTime, float FadeOutTime, bool Stretch, EventTriggerItem_Behavior ActionItem = null)
    {
        _Image = Image;

		if( _dtImage != null )
		{
			_dtImage.SetTexture( Image );
			_dtImage.SetLocation( 0, 0 );
			_dtImage.SetSize( _Image.width, _Image.height );
		}

        _Stretch = Stretch;
        _X = X;
        _Y = Y;
        _WidthLayout = WidthLayout;
        _HeightLayout = HeightLayout;
        _PaintTime = PaintTime;
        _FadeInTime = FadeInTime;
        _FadeOutTime = FadeOutTime;
        m_ActionItem = ActionItem;

        _Alphalinear = null;
        _StartDrawTime = Time.time;

        _DrawState = DrawState.FADEIN;
		CurrentDraw = new Draw(FadeIn);
    }

    public override void Update()
    {
        if (_Stretch == false)
        {
            SetFitPosition();          
        }
        else
        {
            SetStretchPosition();      
        }
        
        
        if (CurrentDraw != null)
        {
            if (CurrentDraw() == false)
            {
               
                
                // Phases run FADEIN, then PAINT, then FADEOUT, and the form closes after FADEOUT.
                switch (_DrawState)
                {
                  case DrawState.FADEIN:
                        CurrentDraw = new Draw(Paint);
                        _DrawState = DrawState.PAINT;
                        break;
                    case DrawState.PAINT:
                        CurrentDraw = new Draw(FadeOut);
                        _DrawState = DrawState.FADEOUT;
                        break;
                    case DrawState.FADEOUT:
                        _DrawState = DrawState.FADEIN;
                        NrTSingleton<FormsManager>.Instance.CloseForm(G_ID.DLG_IMAGE);
                        CurrentDraw = null;
                        break;

                }

                // Each new phase measures its length from this moment.
                _StartDrawTime = Time.time;
            }
        }
    }

    /// <summary>
    /// Stretch fills the GUI camera area and ignores X, Y and both layouts.
    /// </summary>
    public void SetStretchPosition()
    {
		_dtImage.SetSize( GUICamera.width, GUICamera.height );
    }

    /// <summary>
    /// Example: a view width of 840 gives WidthRate 0.5. A 200-wide image set to CENTER with _X 10
    /// gets an offset of 840-100-10 = 730, so it is drawn at x 365 and 100 wide. Without a
    /// GameDramaGUICamera both rates stay 1.
    /// </summary>
    public void SetFitPosition()
    {
		float xOffSet = 0f;
		float yOffSet = 0f;
		float WidthRate = 1f;
		float HeightRate = 1f;
		GameDramaGUICamera GDCamera = FindObjectOfType( typeof( GameDramaGUICamera ) ) as GameDramaGUICamera;
		if( GDCamera != null )
		{
			WidthRate = GDCamera.GameDramaViewWidth / BASIC_REOLUTION_WIDTH;
			HeightRate = GDCamera.GameDramaViewHeight / BASIC_REOLUTION_HEIGHT;
		}

		// 이미지 출력 위치 계산.
		float fImgOffsetX = _X;
		switch( _WidthLayout )
		{
		    // 840 is half of 1680, so CENTER puts the middle of the image at the middle of the
		    // frame. Texture width is an int, so _Image.width / 2 drops the half: 201 gives 100.
		    // For RIGHT, _X is the gap from the right edge.
		    case Layout_Width.CENTER :   fImgOffsetX = (840 - (_Image.width / 2)) - _X;		break;
			case Layout_Width.RIGHT :    fImgOffsetX = (BASIC_REOLUTION_WIDTH - _Image.width) - _X;	break;
			case Layout_Width.LEFT :     fImgOffsetX = _X;								break;

			default:	break;
		} // switch()

		float fImgOffsetY = _Y;
		switch( _HeightLayout )
		{
    		// 472.5 is half of 945; for BOTTOM, _Y is the gap from the bottom edge.
    		case Layout_Height.CENTER :  fImgOffsetY = (472.5f - ( _Image.height / 2)) - _Y;	break;
			case Layout_Height.BOTTOM :	 fImgOffsetY = (BASIC_REOLUTION_HEIGHT - _Image.height) - _Y;	break;
			case Layout_Height.TOP :	 fImgOffsetY = _Y;									break;

			default:	break;
		} // switch()

		// 출력 위치 계산.
		float xPos = (fImgOffsetX * WidthRate) + xOffSet;
		float yPos = (fImgOffsetY * HeightRate) + yOffSet;

		// Image 출력 크기 
		float xSclae = _Image.width * WidthRate;
		float yScale = _Image.height * HeightRate;

		if( _dtImage != null )
		{
			_dtImage.SetLocation( xPos, yPos );
			_dtImage.SetSize( xSclae, yScale );
		}
    }

    protected override void BeforeOnGUI()
    {
        base.BeforeOnGUI();
    }

    /// <summary>
    /// A negative _PaintTime holds the image with no time limit; zero ends the hold on its first
    /// call.
    /// </summary>
    private bool Paint()
    {
        if (_PaintTime < 0f)
        { return true; }

        if (Mathf.Abs(_StartDrawTime - Time.time) >= _PaintTime)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Alpha rises linearly from 0 at the phase start to 1 after _FadeInTime. At the end it is set
    /// to exactly 1, so the last frame does not stop short of full alpha.
    /// </summary>
    private bool FadeIn()
    {
        if (_Alphalinear == null)
        {
            _Alphalinear = AnimationCurve.Linear(_StartDrawTime, 0f, _StartDrawTime + _FadeInTime, 1f);
        }

        _ImageAlpha = _Alphalinear.Evaluate(Time.time);

		_dtImage.SetAlpha( _ImageAlpha );

        if (Mathf.Abs(_StartDrawTime - Time.time) >= _FadeInTime)
        {
			_dtImage.SetAlpha( 1f );
            _Alphalinear = null;
            return false;
        }

        return true;
    }

    /// <summary>
    /// Mirrors FadeIn from 1 down to 0, and ends by setting exactly 0.
    /// </summary>
    private bool FadeOut()
    {
        if (_Alphalinear == null)
        {
            _Alphalinear = AnimationCurve.Linear(_StartDrawTime, 1f, _StartDrawTime + _FadeOutTime, 0f);
        }

        _ImageAlpha = _Alphalinear.Evaluate(Time.time);

		_dtImage.SetAlpha( _ImageAlpha );

        if (Mathf.Abs(_StartDrawTime - Time.time) >= _FadeOutTime)
        {
			_dtImage.SetAlpha( 0f );
            _Alphalinear = null;
            return false;
        }

        return true;
    }
}
