/// <summary>
/// The lettered layers of the character reset menu (System_CharReset_Menu_Dlg), as their numbers
/// go to Form.SetShowLayer, A being Layer_1: D is the reset cooldown line, shown while a cooldown
/// remains.
/// </summary>
public enum eDLG_LAYER_TYPE
{
	D = 4,
}
