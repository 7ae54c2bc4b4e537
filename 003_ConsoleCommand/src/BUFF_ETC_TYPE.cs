/// <summary>
/// Buff functions (CharBuffManager.GetBuffValueSum) of no stat: BUFF_ETC_WARCOUNT raises the number
/// of troops that may be out at once above the MAX_WAR_COUNT constant, the buff 16200 that the
/// other war-count checks (NewGuild_Battle_Call_DLG, Dlg_GuildBuilding_Support) add; the guild
/// warehouse menu's war cap adds it too.
/// </summary>
public enum BUFF_ETC_TYPE
{
	BUFF_ETC_WARCOUNT = 16200,
}
