/// <summary>
/// The depth a window is placed at (EzForm.SetLocation): the higher the value, the nearer the
/// window stands to the viewer, e.g. ePANEL38 in front of a panel at 37.
/// </summary>
public enum G_UI_LAYER
{
	NONE = 0,
	UI = 10,
	FORM = 20,
	DLG = 30,
	ePANEL38 = 38,
	LAYER2 = 40,
	LAYER_2 = 41,
	UI_LAYER_MIDDLE = 50,
	CHAR_PORTRAIT = 60,
	MSGBOX = 70,
	UILAYER_NOTICE = 80,
	COMMON_NOTICE_ALERT = 90,
	TUTORIAL = 100,
	EFFECT_FADE = 110,
	UI_LAYER_TOP = 120,
	TOPMOST = 130,
	FORM_350 = 350,
	_SCREENSCREEN3000 = 3000,
	_SCREENSCREEN3100 = 3100,
}
