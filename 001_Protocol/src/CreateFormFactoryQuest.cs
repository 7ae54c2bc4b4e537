using UnityForms;

/// <summary>
/// What the quest tables ask the game side through the form factory (FormsManager.iCreater): the
/// NPCs' kinds and limits, and the player's quests as the quest system keeps them.
/// </summary>
public static class CreateFormFactoryQuest
{
	public static object GetCharKindInfo(this ICreateFormFactory factory, string strCharCode)
	{
		return NrTSingleton<NrCharKindInfoManager>.Instance.GetCharKindInfo(strCharCode);
	}

	/// <summary>
	/// The NPC's active code in the NPC limit table; 0 when the table does not list it.
	/// </summary>
	public static byte LimitNpcActiveCode(this ICreateFormFactory factory, string strCharCode)
	{
		LIMITINFO_NPC limitInfo = NrTSingleton<NrBaseTableManager>.Instance.GetLimitInfoNPC(strCharCode);
		return (limitInfo == null) ? (byte)0 : limitInfo.ActiveCode;
	}

	public static bool IsCompleteQuest(this ICreateFormFactory factory, string strQuestUnique)
	{
		return NrTSingleton<NrQuestSystem>.Instance.IsCompletedQuest(strQuestUnique);
	}

	public static CQuest GetSubCharQuest(this ICreateFormFactory factory)
	{
		return NrTSingleton<NrQuestSystem>.Instance.GetSubCharQuest();
	}

	public static USER_QUEST_COMPLETE_INFO GetCompleteQuestInfo(this ICreateFormFactory factory, int i32GroupUnique)
	{
		return NrTSingleton<NrQuestSystem>.Instance.GetCompleteQuestInfo(i32GroupUnique);
	}

	public static QUEST_CONST.eQUESTSTATE GetQuestState(this ICreateFormFactory factory, string strQuestUnique)
	{
		return NrTSingleton<NrQuestSystem>.Instance.GetQuestState(strQuestUnique);
	}
}
