/// <summary>
/// The layers of the shared message box layout (MsgBox/DLG_MsgBox_mobile) beside its base text and
/// buttons (layer 0), as their numbers go to SetShowLayer: the button mode, the edit box, the
/// captcha and the checkbox.
/// </summary>
public enum MSG_BOX_LAYER
{
	MODE_BUTTON = 1,
	MODE_EDITBOX = 2,
	MODE_CAPTCHA = 3,
	MODE_CHECKBOX = 4,
}
