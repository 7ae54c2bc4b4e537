using UnityForms;
using PROTOCOL;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;

/// <summary>
/// The NPC talk window: plays a quest's dialogue line by line (the Quest_Dialog lines of the
/// dialogue that fits the quest's state) and, after the last line, accepts the quest or turns it
/// in. Each line shown is reported to the event triggers waiting on quest talk.
/// </summary>
public class NpcTalkUI_DLG : EzForm
{
	/// <summary>
	/// The NPCs standing around the talking character for this talk, when a trigger made them.
	/// </summary>
	public MakeSubNPC SubNPCList;

	/// <summary>
	/// The talking NPC's char unique; 0 when the talk has no NPC in the field.
	/// </summary>
	public short m_16CurCharUnique;

	private UnityForms.Label m_laName;
	private ScrollLabel m_slTalk;
	private UnityForms.DrawTexture m_dtPortrait;
	private UnityForms.Button m_buNext;
	private UnityForms.Button m_buClose;

	private int m_i32CharKind;
	private CQuest m_kQuest;
	private QUEST_CONST.eQUESTSTATE m_eQuestState = QUEST_CONST.eQUESTSTATE.QUESTSTATE_NONE;
	private string m_strDlgIndex = string.Empty;
	/// <summary>
	/// Line being shown, from 1; the dialogue's lines are numbered from 1.
	/// </summary>
	private int m_i32DlgOrder;
	private int m_i32DlgMaxCount;

	public override void InitializeComponent()
	{
		EzForm form = this;
		NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll(eUIOsType.NGUI, ref form, "NpcTalk/DLG_NpcTalk_Mobile", G_ID.NPCTALK_DLG, true);

		SetScreenCenter();
	}

	public override void SetComponent()
	{
		m_laName = GetControl("Label_Name") as UnityForms.Label;
		m_slTalk = GetControl("ScrollLabel_Talk") as ScrollLabel;
		m_dtPortrait = GetControl("DrawTexture_Portrait") as UnityForms.DrawTexture;
		m_buNext = GetControl("Button_Next") as UnityForms.Button;
		m_buNext.Click = (EZValueChangedDelegate)System.Delegate.Combine(m_buNext.Click, new EZValueChangedDelegate(On_Next_Button));
		m_buClose = GetControl("Button_Close") as UnityForms.Button;
		m_buClose.Click = (EZValueChangedDelegate)System.Delegate.Combine(m_buClose.Click, new EZValueChangedDelegate(On_Close_Button));
	}

	/// <summary>
	/// The dialogue a quest plays in a state: the quest unique with 1 while it can be accepted, 2
	/// while it is under way and 3 when it can be turned in. Empty in any other state.
	/// </summary>
	public static string QuestDlgIndex(CQuest kQuest, QUEST_CONST.eQUESTSTATE eQuestState)
	{
		if (kQuest == null)
		{
			return string.Empty;
		}
		int i32Step;
		switch (eQuestState)
		{
		case QUEST_CONST.eQUESTSTATE.QUESTSTATE_ACCEPTABLE:
			i32Step = 1;
			break;
		case QUEST_CONST.eQUESTSTATE.QUESTSTATE_ONGOING:
			i32Step = 2;
			break;
		case QUEST_CONST.eQUESTSTATE.QUESTSTATE_COMPLETE:
			i32Step = 3;
			break;
		default:
			return string.Empty;
		}
		return string.Format("{0}_{1}", kQuest.GetQuestUnique(), i32Step);
	}

	/// <summary>
	/// Talk of an NPC about a quest, in the quest's present state.
	/// </summary>
	public void SetQuestTalk(int i32CharKind, CQuest kQuest)
	{
		QUEST_CONST.eQUESTSTATE eState = NrTSingleton<NrQuestSystem>.Instance.GetQuestState(kQuest.GetQuestUnique());
		SetTalk(i32CharKind, kQuest, eState, QuestDlgIndex(kQuest, eState));
	}

	/// <summary>
	/// The talk the quest system held back (a drama was playing): its NPC, quest and dialogue.
	/// </summary>
	public void SetDlgInfo(NrQuestDlgCurrentInfo kInfo)
	{
		m_16CurCharUnique = kInfo.i16CharUnique;
		int i32CharKind = NrTSingleton<NrCharKindInfoManager>.Instance.GetCharKindByCode(kInfo.strCharCode);
		CQuest kQuest = kInfo.state.kQuest;
		QUEST_CONST.eQUESTSTATE eState = (kQuest == null) ? QUEST_CONST.eQUESTSTATE.QUESTSTATE_NONE : NrTSingleton<NrQuestSystem>.Instance.GetQuestState(kQuest.GetQuestUnique());
		SetTalk(i32CharKind, kQuest, eState, kInfo.strDlgIndex);
	}

	/// <summary>
	/// The player spoke to an NPC in the field: the NPC talks of the first of its quests that can
	/// be turned in, else the first that can be accepted, else the first under way. An NPC with
	/// none of these only shows its name.
	/// </summary>
	public void SetNpcID(int i32CharKind, short i16CharUnique)
	{
		m_16CurCharUnique = i16CharUnique;
		CQuest kQuest = FindNpcQuest(i32CharKind, QUEST_CONST.eQUESTSTATE.QUESTSTATE_COMPLETE);
		if (kQuest == null)
		{
			kQuest = FindNpcQuest(i32CharKind, QUEST_CONST.eQUESTSTATE.QUESTSTATE_ACCEPTABLE);
		}
		if (kQuest == null)
		{
			kQuest = FindNpcQuest(i32CharKind, QUEST_CONST.eQUESTSTATE.QUESTSTATE_ONGOING);
		}
		if (kQuest != null)
		{
			SetQuestTalk(i32CharKind, kQuest);
			return;
		}
		SetTalk(i32CharKind, null, QUEST_CONST.eQUESTSTATE.QUESTSTATE_NONE, string.Empty);
	}

	/// <summary>
	/// A quest of this NPC in the given state: the quests it gives (the NPC quest match table) and
	/// the quests turned in to it.
	/// </summary>
	private CQuest FindNpcQuest(int i32CharKind, QUEST_CONST.eQUESTSTATE eState)
	{
		NrQuestSystem kQuestSystem = NrTSingleton<NrQuestSystem>.Instance;
		NPC_QUEST_LIST kList = NrTSingleton<CQuestManager>.Instance.GetNpcQuestMatchInfo(i32CharKind);
		if (kList != null)
		{
			foreach (QUEST_NPC_INFO kNpcQuest in kList.NpcQuestList)
			{
				if (kQuestSystem.GetQuestState(kNpcQuest.strQuestUnique) == eState)
				{
					return NrTSingleton<CQuestManager>.Instance.GetQuestByQuestUnique(kNpcQuest.strQuestUnique);
				}
			}
		}
		foreach (CQuest kQuest in NrTSingleton<CQuestManager>.Instance.GetQuestList().Values)
		{
			if (kQuest.GetQuestEndNpcCharKind() == i32CharKind && kQuestSystem.GetQuestState(kQuest.GetQuestUnique()) == eState)
			{
				return kQuest;
			}
		}
		return null;
	}

	private void SetTalk(int i32CharKind, CQuest kQuest, QUEST_CONST.eQUESTSTATE eState, string strDlgIndex)
	{
		m_i32CharKind = i32CharKind;
		m_kQuest = kQuest;
		m_eQuestState = eState;
		m_strDlgIndex = strDlgIndex;
		m_i32DlgMaxCount = NrTSingleton<CQuestManager>.Instance.GetQuestDlgMaxCount(strDlgIndex);
		m_i32DlgOrder = 1;
		ShowLine();
	}

	/// <summary>
	/// Shows the present line with its speaker (the NPC when the line names none) and tells the
	/// event triggers which line of which dialogue was spoken.
	/// </summary>
	private void ShowLine()
	{
		int i32SpeakerKind = m_i32CharKind;
		string strTalk = string.Empty;
		QUEST_DLG_INFO kLine = NrTSingleton<CQuestManager>.Instance.GetQuestDlgInfo(m_strDlgIndex, m_i32DlgOrder);
		if (kLine != null)
		{
			int i32LineKind = NrTSingleton<NrCharKindInfoManager>.Instance.GetCharKindByCode(kLine.QuestDlgCharCode);
			if (i32LineKind > 0)
			{
				i32SpeakerKind = i32LineKind;
			}
			strTalk = NrTSingleton<CQuestManager>.Instance.GetDlgText(m_strDlgIndex, m_i32DlgOrder);
		}

		CHARKIND_INFO kCharInfo = NrTSingleton<NrCharKindInfoManager>.Instance.GetCHARKIND_INFO(i32SpeakerKind);
		m_laName.Text = (kCharInfo == null) ? string.Empty : kCharInfo.GetName();
		m_dtPortrait.SetTexture(NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait(i32SpeakerKind));
		m_slTalk.SetScrollLabel(strTalk);

		if (m_kQuest != null && kLine != null)
		{
			OnTalkEvent();
		}
	}

	private void OnTalkEvent()
	{
		EventConditionHandler kHandler = NrTSingleton<EventConditionHandler>.Instance;
		string strQuestUnique = m_kQuest.GetQuestUnique();
		switch (m_eQuestState)
		{
		case QUEST_CONST.eQUESTSTATE.QUESTSTATE_ACCEPTABLE:
			kHandler.QuestTalkAccept.Value.Set(m_strDlgIndex, m_i32DlgOrder, strQuestUnique);
			kHandler.QuestTalkAccept.OnTrigger();
			break;
		case QUEST_CONST.eQUESTSTATE.QUESTSTATE_ONGOING:
			kHandler.QuestTalkActive.Value.Set(m_strDlgIndex, m_i32DlgOrder, strQuestUnique);
			kHandler.QuestTalkActive.OnTrigger();
			break;
		case QUEST_CONST.eQUESTSTATE.QUESTSTATE_COMPLETE:
			kHandler.QuestTalkComplete.Value.Set(m_strDlgIndex, m_i32DlgOrder, strQuestUnique);
			kHandler.QuestTalkComplete.OnTrigger();
			break;
		}
	}

	/// <summary>
	/// Next line; past the last one the talk ends.
	/// </summary>
	private void On_Next_Button(IUIObject a_cUIObject)
	{
		if (m_i32DlgOrder < m_i32DlgMaxCount)
		{
			m_i32DlgOrder++;
			ShowLine();
			return;
		}
		EndTalk();
	}

	private void On_Close_Button(IUIObject a_cUIObject)
	{
		Clear();
		Close();
	}

	/// <summary>
	/// After the last line an acceptable quest is accepted (grade 1) and a finished one turned
	/// in; a quest under way only closes the window.
	/// </summary>
	private void EndTalk()
	{
		if (m_kQuest != null)
		{
			if (m_eQuestState == QUEST_CONST.eQUESTSTATE.QUESTSTATE_ACCEPTABLE)
			{
				GS_QUEST_ACCECPT_REQ kAccept = new GS_QUEST_ACCECPT_REQ();
				TKString.StringChar(m_kQuest.GetQuestUnique(), ref kAccept.strQuestUnique);
				kAccept.i32Grade = 1;
				SendPacket.GetInstance().SendObject((int)ePACKET_ID.GS_QUEST_ACCECPT_REQ, kAccept);
			}
			else if (m_eQuestState == QUEST_CONST.eQUESTSTATE.QUESTSTATE_COMPLETE)
			{
				GS_QUEST_COMPLETE_REQ kComplete = new GS_QUEST_COMPLETE_REQ();
				TKString.StringChar(m_kQuest.GetQuestUnique(), ref kComplete.strQuestUnique);
				SendPacket.GetInstance().SendObject((int)ePACKET_ID.GS_QUEST_COMPLETE_REQ, kComplete);
			}
		}
		Clear();
		Close();
	}

	/// <summary>
	/// Forgets the talk, its NPC and the NPCs made around it.
	/// </summary>
	public void Clear()
	{
		m_kQuest = null;
		m_eQuestState = QUEST_CONST.eQUESTSTATE.QUESTSTATE_NONE;
		m_strDlgIndex = string.Empty;
		m_i32DlgOrder = 0;
		m_i32DlgMaxCount = 0;
		m_i32CharKind = 0;
		m_16CurCharUnique = 0;
		SubNPCList = null;
	}
}
