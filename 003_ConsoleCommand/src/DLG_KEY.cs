/// <summary>
/// Ids of the always-open menus, cast to G_ID: each is the id the menu's layout is registered under
/// (FormContainer).
/// </summary>
public enum DLG_KEY
{
	F_HUD_MENU = (int)G_ID.HUD,
}
