using UnityEngine;
using UnityForms;
using Protocol.Plugin.Define;

/// <summary>
/// What the 001_Protocol classes ask the game side through the form factory (FormsManager.iCreater):
/// each call goes on to the game class its name gives (NrMainSystem_Alert to NrMainSystem.Alert,
/// MyCharInfo_GetTaskGrade to the player's NrMyCharInfo...).
/// </summary>
public static class CreateFormFactoryGame
{
	public static void NrMainSystem_Alert(this ICreateFormFactory factory, string strMessage)
	{
		NrTSingleton<NrMainSystem>.Instance.Alert(strMessage);
	}

	public static void Main_UI_SystemMessage_ADDMessage(this ICreateFormFactory factory, string strMessage)
	{
		Main_UI_SystemMessage.ADDMessage(strMessage);
	}

	public static void DUNGEON_SECTION_Manager_SetLimitData(this ICreateFormFactory factory, LIMITINFO_MAP kData)
	{
		DUNGEON_SECTION_Manager.Get_Instance().SetLimitData(kData);
	}

	/// <summary>
	/// Puts the events the event manager was handed on the screen: the event window, when it is
	/// open, fills its list again. Done (true) once that has run.
	/// </summary>
	public static bool NrEventInfoManager_IsUpdate(this ICreateFormFactory factory)
	{
		Event_Dlg eventDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<Event_Dlg>(G_ID.EVENT_DLG);
		if (eventDlg != null)
			eventDlg.SetData();
		return true;
	}

	public static byte MyCharInfo_GetTaskGrade(this ICreateFormFactory factory)
	{
		return NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.GetTaskGrade();
	}

	public static int MyCharInfo_GetTaskCount(this ICreateFormFactory factory)
	{
		return NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.GetTaskCount();
	}

	public static USER_TASK_INFO MyCharInfo_GetUserTask(this ICreateFormFactory factory, string strKey)
	{
		return NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.GetUserTask(strKey);
	}

	public static int NrCharacterManager_Get_User_Level(this ICreateFormFactory factory)
	{
		return NrTSingleton<NrCharacterManager>.Instance.GetLevel();
	}

	/// <summary>
	/// Whether the player is talking with an NPC.
	/// </summary>
	public static bool GetNPCTalkState(this ICreateFormFactory factory)
	{
		return NrTSingleton<EvraVexLogic>.Instance.GetNPCTalkState();
	}

	/// <summary>
	/// Puts the object and all below it on the layer; gives the object back.
	/// </summary>
	public static GameObject SetAllChildLayer(this ICreateFormFactory factory, GameObject kObject, int nLayer)
	{
		NrUtil.SetAllChildLayer(kObject, nLayer);
		return kObject;
	}
}
