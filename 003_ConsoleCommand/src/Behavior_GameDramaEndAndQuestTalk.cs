/*
 * Waits for the game drama to end, then shows the NPC talk dialog for the quest in m_QuestUnique.
 * Excute runs as a two-phase poll. First, once the character is loaded, it spawns a helper NPC
 * through a MakeSubNPC component. Later, when that component reports MakeComplete, it opens
 * NPCTALK_DLG and sets bLoaded. InitExcute clears cmMakeSubNPC and bLoaded so the sequence can
 * start over.
 */
using UnityEngine;
using UnityForms;

public class Behavior_GameDramaEndAndQuestTalk : EventTriggerItem_Behavior
{
	public string m_QuestUnique;

	MakeSubNPC cmMakeSubNPC;
	/// <summary>
	/// Set once the dialog phase has run; IsPopNext returns it.
	/// </summary>
	bool bLoaded = false;

	public Behavior_GameDramaEndAndQuestTalk() : base()
	{
	}

	public override void InitExcute()
	{
		m_Excute = false;
		cmMakeSubNPC = null;
		bLoaded = false;
	}

	public override void Init()
	{

	}

	public override bool Excute()
	{
		m_Excute = true;
		// Read before this call's work, so the call that sets bLoaded still returns true and only
		// later calls return false.
		bool bResult = (!IsPopNext());

		// Nothing happens while a drama is being watched or after the dialog phase has run.
		if (!NrTSingleton<NrGameDramaManager>.Instance.m_Watching && !bLoaded)
		{
			if (cmMakeSubNPC == null)
			{
				if (EventTriggerGameHelper.IsLoadMyChar())
				{
					if (cmMakeSubNPC == null)
					{
						CQuest cmQuest = NrTSingleton<CQuestManager>.Instance.GetQuestByQuestUnique(m_QuestUnique);
						// An unknown quest leaves cmMakeSubNPC null, so the spawn is tried again
						// on the next call.
						if (cmQuest != null)
						{
							QUEST_CONST.eQUESTSTATE eQuestState = NrTSingleton<NrQuestSystem>.Instance.GetQuestState(m_QuestUnique);
							string strDialog = NpcTalkUI_DLG.QuestDlgIndex(cmQuest, eQuestState);
							QUEST_NPC_POS_INFO cmQuest_Npc = NrTSingleton<NrBaseTableManager>.Instance.GetQuestNPCPosInfo(strDialog);
							if (cmQuest_Npc == null)
							{
								// Returns false at once when there is no NPC position entry for
								// the dialog index.
								return false;
							}

							NrCharBase cmCharBase = NrTSingleton<NrCharacterManager>.Instance.GetCharByCharKind(cmQuest.GetQuestEndNpcCharKind());
							// Falls back to GetChar(1) when no character of the quest's end-NPC
							// kind exists.
							if (cmCharBase == null)
							{
								cmCharBase = NrTSingleton<NrCharacterManager>.Instance.GetChar(1);
							}

							// Reuses an existing goMakeSubChar object; a newly created one is
							// registered with TsSceneSwitcher for the Field scene type.
							GameObject go = GameObject.Find("goMakeSubChar");
							if (go == null)
							{
								go = new GameObject("goMakeSubChar");
								TsSceneSwitcher.Instance.Collect(TsSceneSwitcher.ESceneType.Field, go);
							}
							cmMakeSubNPC = go.AddComponent<MakeSubNPC>();
							if (cmMakeSubNPC.SetMakeChar(cmCharBase, cmQuest_Npc.CHAR_CODE))
							{
								cmMakeSubNPC.MakeChar();
							}

							NrTSingleton<NrQuestSystem>.Instance.IsTrrigerMakeTalkChar = true;
						}
					}
				}
			}
			else if (cmMakeSubNPC.MakeComplete)
			{
				CQuest cmQuest = NrTSingleton<CQuestManager>.Instance.GetQuestByQuestUnique(m_QuestUnique);
				if (cmQuest != null)
				{
					CHARKIND_INFO cmKind_Info = NrTSingleton<NrCharKindInfoManager>.Instance.GetCHARKIND_INFO(cmQuest.GetQuestNpcCharKind());
					if (cmKind_Info != null)
					{
						NpcTalkUI_DLG dlg = (NpcTalkUI_DLG)NrTSingleton<FormsManager>.Instance.LoadForm(G_ID.NPCTALK_DLG);
						dlg.SubNPCList = cmMakeSubNPC;
						dlg.SetQuestTalk(cmKind_Info.CHARKIND, cmQuest);
						dlg.Show();
					}
				}

				// Set even when the quest or its kind info is missing, so the dialog step runs at
				// most once per sequence.
				bLoaded = true;
			}
		}

		return bResult;
	}

	public override bool IsPopNext()
	{
		return bLoaded;
	}

	public override string GetComment()
	{
		return "게임 드라마 종료 후 " + m_QuestUnique + " 퀘스트 대화창을 연다.";
	}

	public override float ExcuteTiemSecond()
	{
		return 0.0f;
	}

	public override Behavior._BEHAVIORTYPE GetBehaviorType()
	{
		return Behavior._BEHAVIORTYPE.ETC;
	}

	public override bool IsVaildValue()
	{
		if (string.IsNullOrEmpty(m_QuestUnique) == true)
		{
			return false;
		}

		return true;
	}
}
