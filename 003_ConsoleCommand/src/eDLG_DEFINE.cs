/// <summary>
/// The territory window's names for the windows it opens, cast to G_ID: each is the id the window's
/// layout is registered under (FormContainer).
/// </summary>
public enum eDLG_DEFINE
{
	F_FORGE = (int)G_ID.FORGE_DLG,
	F_FORGE_REINFORCE = (int)G_ID.FORGE_REINFORCE_DLG,
	F_TRADE = (int)G_ID.TRADE_DLG,
	F_TRADE_EXCHANGESHOP = (int)G_ID.TRADE_EXCHANGESHOP_DLG,
	F_TRADE_CASH_STORE = (int)G_ID.TRADE_CASHSTORE_DLG,
	F_DAILY_REWARD = (int)G_ID.DAILY_REWARD_DLG,
	F_STAFF_OFFICE = (int)G_ID.DLG_STAFF_OFFICE,
	F_MSGBOX_EXPAN = (int)G_ID.MSGBOX_TEXPANSION_DLG,
	F_SOL_EVC = (int)G_ID.SOL_EVACUATE_DLG,
	F_MGMG_PAY = (int)G_ID.DLG_MsgBox_MGMG_Pay,
}
