/*
 * Opens the NPC talk dialog for one quest and keeps the behavior alive until that dialog closes.
 * The dialog is opened either by Excute on its first call or by MakeCompelte, which also attaches
 * the sub-NPC list. Both set _MakeChar, so the dialog opens only once. After that, IsPopNext
 * reports done when the form no longer exists, and InitExcute clears both flags for a rerun.
 */
using UnityEngine;

public class Behavior_QuestTalk : EventTriggerItem_Behavior
{
	public string m_QuestUnique = string.Empty;
	/// <summary>
	/// True once a talk dialog has been opened or attempted, so Excute does not open a second one.
	/// </summary>
	bool		_MakeChar;

	public void MakeCompelte(MakeSubNPC SubNPC)
	{
		_MakeChar = true;

		CQuest pQuest = NrTSingleton<CQuestManager>.Instance.GetQuestByQuestUnique(m_QuestUnique);

		if (null == pQuest)
			return;

		CHARKIND_INFO pChar = NrTSingleton<NrCharKindInfoManager>.Instance.GetCHARKIND_INFO(pQuest.GetQuestNpcCharKind());

		if (null != pChar)
		{
			NpcTalkUI_DLG pDlg = (NpcTalkUI_DLG)NrTSingleton<UnityForms.FormsManager>.Instance.LoadForm(G_ID.NPCTALK_DLG);
			pDlg.SubNPCList = SubNPC;

			NrCharBase NpcChar = NrTSingleton<NrCharacterManager>.Instance.GetCharByCharUnique(SubNPC.CenterCharacter.GetCharUnique());
			// The current character unique is set only when the centre character is of NPC kind.
			if(NpcChar != null && NpcChar.Get_Kind_Type() == NrCharDefine.eCharKindType.CHAR_NPC)
				pDlg.m_16CurCharUnique = SubNPC.CenterCharacter.GetCharUnique();

			pDlg.SetQuestTalk(pChar.CHARKIND, pQuest);
			pDlg.Show();
		}
	}

	public override void Init()
	{
		NrTSingleton<NrAutoPath>.Instance.ResetData();
		NrTSingleton<NrQuestSystem>.Instance.SetAutoPathInfo(null);
	}

	public override void InitExcute()
	{
		m_Excute = false;
		_MakeChar = false;
	}

	public override bool Excute()
	{
		m_Excute = true;

		if(false == _MakeChar)
		{
			_MakeChar = true;

			CQuest pQuest = NrTSingleton<CQuestManager>.Instance.GetQuestByQuestUnique(m_QuestUnique);

			// _MakeChar is already true at this point, so a missing quest ends this call with
			// false and every later call falls through to IsPopNext.
			if (null == pQuest)
				return false;

			CHARKIND_INFO pChar = NrTSingleton<NrCharKindInfoManager>.Instance.GetCHARKIND_INFO(pQuest.GetQuestNpcCharKind());

			if (null != pChar)
			{
				NpcTalkUI_DLG pDlg = (NpcTalkUI_DLG)NrTSingleton<UnityForms.FormsManager>.Instance.LoadForm(G_ID.NPCTALK_DLG);
				pDlg.SetQuestTalk(pChar.CHARKIND, pQuest);
				pDlg.Show();
			}

			return true;
		}

		return !IsPopNext();
	}

	public override bool IsPopNext()
	{
		NpcTalkUI_DLG pDlg = (NpcTalkUI_DLG)NrTSingleton<UnityForms.FormsManager>.Instance.GetForm(G_ID.NPCTALK_DLG);

		if(_MakeChar && null == pDlg)
			return true;

		return false;
	}

	public override string GetComment()
	{
		return m_QuestUnique + " 퀘스트 대화를 한다.";
	}

	public override float ExcuteTiemSecond()
	{
		return 0;
	}

	public override Behavior._BEHAVIORTYPE GetBehaviorType()
	{
		return _BEHAVIORTYPE.ETC;
	}

	public override bool IsVaildValue()
	{
		if( string.IsNullOrEmpty(m_QuestUnique) )		return false;

		return true;
	}

}
